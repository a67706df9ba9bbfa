namespace Newtonsoft.Json.ObservableSupport
{
	/// <summary>
	/// Used to be notificed when the number of an object's children changes
	/// </summary>
	public interface INotifyCollectionChanged
	{
		/// <summary>
		/// Event handle for when an object's children changes
		/// </summary>
		event NotifyCollectionChangedEventHandler CollectionChanged;
	}
}
