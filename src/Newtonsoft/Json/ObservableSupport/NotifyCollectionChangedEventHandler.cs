namespace Newtonsoft.Json.ObservableSupport
{
	/// <summary>
	/// Signals to nodes that are notified when children have changed
	/// </summary>
	public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
