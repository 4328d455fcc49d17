/*
 * Carries five settable error description strings; the XML runtimes pass a fresh instance to
 * GetException.
 */
namespace BelveNex.Plugins.Xml.Runtime
{
    public class ErrorArgs
    {
        public string XPath { get; set; }
        public string Title { get; set; }
        public string Group { get; set; }
        public string Url { get; set; }
        public string Role { get; set; }
    }
}
