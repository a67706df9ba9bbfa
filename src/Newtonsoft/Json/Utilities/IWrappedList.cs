/*
 * A list wrapping another list, which it returns untyped as object.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
    internal interface IWrappedList : IList
    {
        object UnderlyingList { get; }
    }
}
