using System.Collections;
using System.Collections.Generic;
using System.Web.UI;

namespace Meldanix.OnBaseApps.TemplateWriter.Controls
{
    /// <summary>
    /// A collection of HTML attributes.
    /// </summary>
    public interface IHTMLAttributeCollection : IDictionary<string, object>
    {
        /// <summary>
        /// Overrides IDictionary's add method to allow a custom flag for bypassing empty value checks.
        /// Simply adds the element using the add function in IDictionary if byPassEmptyValueCheck is set to true.
        /// If set to false, the method will add the element to the collection if the value is not null or empty.
        /// 
        /// You can overload the contents of this function to implement custom types for these attributes.
        /// 
        /// The TemplateWriter's HTML creator will automatically format these elements with ascii encoding
        /// and the appropriate spacing to all elements in the dictionary.
        /// </summary>
        /// <param name="key">The key of the attribute.</param>
        /// <param name="value">The value of the attribute.</param>
        /// <param name="byPassEmptyValueCheck">
        /// If true, the attribute will be printed regardless of whether or not it's null or empty.
        /// If false, the attribute will not be printed if it has a value of null or empty.
        /// </param>
        void Add(string key, object value, bool byPassEmptyValueCheck = false);
    }
}
