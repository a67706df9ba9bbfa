/*
 * Chooses how DateTime values become JSON strings: converted to local time, converted to UTC, kept
 * in their own zone, or RoundtripKind.
 */
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json.Converters
{
    /// <summary>
    /// Instructs the <see cref="JsonSerializer"/> how to serialize the collection.
    /// </summary>
    public enum JsonDateTimeSerializationMode
    {
        /// <summary>
        /// Specifies that DateTimes should be converted to JSON using a Local time zone 
        /// before serializing in ISO format (as a JSON string).
        /// </summary>
        Local,

        /// <summary>
        /// Specifies that DateTimes should be converted to JSON using a Coordinated Universal Time zone 
        /// before serializing in ISO format (as a JSON string).
        /// </summary>
        Utc,

        /// <summary>
        /// Specifies that DateTimes should be serialized in ISO format (as a JSON string) in the same 
        /// time zone they already exist in.
        /// </summary>
        Unspecified,

        /// <summary>
        /// Values are implicit: Local is 0, Utc 1, Unspecified 2 and RoundtripKind 3, so reordering
        /// members changes their stored numbers.
        /// </summary>
        RoundtripKind,
    }
}
