using Newtonsoft.Json.Serialization;

namespace Newtonsoft.Json.Utilities
{
    /// <summary>
    /// Represents a method that constructs an object.
    /// </summary>
    public delegate object ObjectCreator();
}
