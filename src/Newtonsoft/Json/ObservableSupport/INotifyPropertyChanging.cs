namespace Newtonsoft.Json.ObservableSupport
{
	/// <summary>
	/// Used to be notificed when a property is about to change
	/// </summary>
	public interface INotifyPropertyChanging
	{
		/// <summary>
		/// Event handle for when a property is about to change
		/// </summary>
		event PropertyChangingEventHandler PropertyChanging;
	}
}
