using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json
{
    /// <summary>
    /// Specifies that a property is required when deserializing JSON.
    /// </summary>
    public enum Required
    {
        /// <summary>
        /// Allow properties without JSON, or to be null.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Allow properties without JSON, but not null.
        /// </summary>
        AllowNull = 1,
        /// <summary>
        /// Allow properties with null values, but not missing.
        /// </summary>
        Always = 2
    }
}
