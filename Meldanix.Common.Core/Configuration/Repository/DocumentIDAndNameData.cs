using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.Configuration.Repository
{
    /// <summary>
    /// A document's ID and name, as the server lists them (for example the icon documents). The
    /// name is null when the document has none.
    /// </summary>
    public class DocumentIDAndNameData
    {
        public DocumentIDAndNameData()
        {
        }

        /// <summary>
        /// Reads the ID and name from an element the server sent (see ToElement).
        /// </summary>
        public DocumentIDAndNameData(Element element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            ID = Convert.ToInt64(element["ID"]);
            Name = element.ContainsProperty("Name") ? element["Name"] as string : null;
        }

        public long ID { get; set; }

        public string Name { get; set; }

        public Element ToElement()
        {
            var element = new Element();
            element.SetProperty("ID", ID);
            if (Name != null)
            {
                element.SetProperty("Name", Name);
            }

            return element;
        }
    }
}
