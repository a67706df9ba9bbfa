namespace Newtonsoft.Json.Schema
{
    /// <summary>
    /// Represents the method that will handle validation events when validating JSON.
    /// </summary>
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
