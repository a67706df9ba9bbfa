// Stand-in for Json.NET's IXmlNode (Newtonsoft.Json.Converters), which the Newtonsoft.Json package
// keeps internal: the vendored fragments in src/Newtonsoft/Json/Converters (IXmlElement,
// IXmlDeclaration) derive from it and name it as a parameter type. Nothing in src calls a member
// of it, so it declares none.
namespace Newtonsoft.Json.Converters
{
	public interface IXmlNode
	{
	}
}
