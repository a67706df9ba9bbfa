namespace Newtonsoft.Json.ObservableSupport
{
	/// <summary>
	/// Signals to nodes that are notified when properties are about to change
	/// </summary>
	public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
