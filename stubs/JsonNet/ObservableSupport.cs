// Stand-in for Json.NET's event arguments in Newtonsoft.Json.ObservableSupport, which the
// Newtonsoft.Json package lacks: the vendored handler delegates in src/Newtonsoft/Json/
// ObservableSupport name them. Nothing in src makes one or reads a member, so they declare none.
using System;

namespace Newtonsoft.Json.ObservableSupport
{
	public class AddingNewEventArgs : EventArgs
	{
	}

	public class NotifyCollectionChangedEventArgs : EventArgs
	{
	}

	public class PropertyChangingEventArgs : EventArgs
	{
	}
}
