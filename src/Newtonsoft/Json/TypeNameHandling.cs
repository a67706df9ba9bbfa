using System;

namespace Newtonsoft.Json
{
    /// <summary>
    /// Specifies type name handling options for the <see cref="JsonSerializer"/>.
    /// </summary>
    /// <remarks>
    /// <note type="warning">
    /// Json.NET is using the <see cref="Type"/> specified in the JSON object. 
    /// The <see cref="SerializationBinder"/> and <see cref="JsonSerializer.TypeNameHandling"/> settings are intended to be used when serializing and deserializing a known type that contains an unknown implementation of a type.
    /// When serializing and deserializing a known type that contains a user input value, Json.NET could be coaxed into using an unexpected <see cref="Type"/>, e.g. form a <a href="https://software-security.sans.org/blog/2013/08/06/two-interesting-reflection-gadgets/">well known gadget</a>.
    /// </note>
    /// </remarks>
    [Flags]
    public enum TypeNameHandling
    {
        /// <summary>
        /// Do not include the .NET type name when serializing types.
        /// </summary>
        None = 0,
        /// <summary>
        /// Include the .NET type name when serializing into a JSON object structure.
        /// </summary>
        Objects = 1,
        /// <summary>
        /// Include the .NET type name when serializing into a JSON array structure.
        /// </summary>
        Arrays = 2,
        /// <summary>
        /// Always include the .NET type name when serializing.
        /// </summary>
        All = Objects | Arrays,
        /// <summary>
        /// Include the .NET type name when the type of the object being serialized is not the same as its declared type.
        /// </summary>
        Auto = 4
    }
}
