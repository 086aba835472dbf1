/*
 * Round-trips repository item data through XML in memory. Write fills a StringBuilder through an
 * XmlWriter, ReaderOn positions a reader on the root element, and each test checks that a value
 * survives the constructor that reads it back.
 */
using System.IO;
using System.Text;
using System.Xml;
using Meldanix.Configuration.Repository;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The configuration repository's (120) item data, written to XML and read back.
    /// </summary>
    public class RepositoryItemDataXmlTests
    {
        /// <summary>
        /// Disposing the writer flushes it, so the text is taken only after the using block ends.
        /// </summary>
        private static string Write(System.Action<XmlWriter> write)
        {
            var text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text))
            {
                write(writer);
            }
            return text.ToString();
        }

        private static XmlReader ReaderOn(string xml)
        {
            XmlReader reader = XmlReader.Create(new StringReader(xml));
            // MoveToContent skips the XML declaration so the reading constructor starts on the
            // item's element.
            reader.MoveToContent();
            return reader;
        }

        [Fact]
        public void AnItemWithoutRelationshipsKeepsItsParentID()
        {
            // Relationship data made from parent id 42 with no relationships added; the read-back
            // must still give 42.
            string xml = Write(new RepositoryRelationshipItemData(42).WriteXml);

            using (XmlReader reader = ReaderOn(xml))
            {
                Assert.Equal(42L, new RepositoryRelationshipItemData(reader).ParentID);
            }
        }

        [Fact]
        public void AnItemWithAStringPropertySetToNullIsWrittenAndReadBack()
        {
            var itemData = new RepositoryItemData();
            // A null string property sits beside a set one. Writing must not fail, and Name must
            // read back as "Invoices" rather than the "none" default.
            itemData.SetProperty("Title", (string)null);
            itemData.SetProperty("Name", "Invoices");

            string xml = Write(itemData.WriteXml);

            using (XmlReader reader = ReaderOn(xml))
            {
                Assert.Equal("Invoices", new RepositoryItemData(reader).GetProperty("Name", "none"));
            }
        }
    }
}
