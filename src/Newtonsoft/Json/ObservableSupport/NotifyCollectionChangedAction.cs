namespace Newtonsoft.Json.ObservableSupport
{
	/// <summary>
	/// The type of action that was taken on a collection
	/// </summary>
	public enum NotifyCollectionChangedAction
	{
		/// <summary>
		/// Indicates that an item was added to the collection
		/// </summary>
		Add,
		/// <summary>
		/// Indicates that an item was removed from the collection
		/// </summary>
		Remove,
		/// <summary>
		/// Indicates that an item in the collection was replaced by another item
		/// </summary>
		Replace,
		/// <summary>
		/// Indicates that an item moved within the collection
		/// </summary>
		Move,
		/// <summary>
		/// Indicates that the entire collection changed, usually to a new collection
		/// </summary>
		Reset
	}
}
