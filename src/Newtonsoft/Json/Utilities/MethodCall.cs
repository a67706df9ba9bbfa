/*
 * Delegates for a no-argument factory and for a call on a target with any arguments.
 */
using Newtonsoft.Json.Serialization;

namespace Newtonsoft.Json.Utilities
{
    internal delegate T Creator<T>();

    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
