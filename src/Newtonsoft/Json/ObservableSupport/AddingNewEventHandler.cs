namespace Newtonsoft.Json.ObservableSupport
{
	/// <summary>
	/// Signals Base class that an object need to be created and added to the list
	/// </summary>
	public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);
}
