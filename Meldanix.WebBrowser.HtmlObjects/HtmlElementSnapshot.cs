using System.Collections.Generic;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// The id and class names of an element, in a form that can be serialized as JSON.
    /// </summary>
    public class HtmlElementSnapshot : JSONObjectBase
    {
        /// <summary>
        /// Html Element ID.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// A collection of the html element's class names.
        /// </summary>
        public List<string> ClassList { get; set; }
    }
}
