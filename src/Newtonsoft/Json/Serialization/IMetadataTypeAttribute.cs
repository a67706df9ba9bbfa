/*
 * An attribute that names a separate metadata class type.
 */
using System;
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json.Serialization
{
    internal interface IMetadataTypeAttribute
    {
        Type MetadataClassType { get; }
    }
}
