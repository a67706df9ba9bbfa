/*
 * Two object kinds, base class and subclass, for the JSON examples.
 */
namespace RenleRa.Json.Examples
{
    public enum JNObjectType
    {
        BaseClass,
        SubClass
    }
}
