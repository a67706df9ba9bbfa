/*
 * A list wrapping another collection, which it returns untyped as object.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
    internal interface IWrappedCollection : IList
    {
        object UnderlyingCollection { get; }
    }
}
