/*
 * An XML node that accepts attribute nodes and resolves namespace prefixes.
 */
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json.Converters
{
    internal interface IXmlElement : IXmlNode
    {
        void SetAttributeNode(IXmlNode attribute);
        string GetPrefixOfNamespace(string namespaceURI);
    }
}
