/*
 * A dictionary wrapping another, which it returns untyped as object.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
    internal interface IWrappedDictionary : IDictionary
    {
        object UnderlyingDictionary { get; }
    }
}
