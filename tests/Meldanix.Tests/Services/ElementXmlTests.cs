/*
 * Writes an element that holds a streamed file property out to XML with no declaration, reads that
 * text into a new empty element, and checks that the file and the plain string property both come
 * back.
 */
using System.IO;
using System.Xml;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Services
{
    // An element's XML as one side of the service writes it and the other reads it.
    public class ElementXmlTests
    {
        [Fact]
        public void AStreamedFilePropertyIsReadBackAsTheFileItWrote()
        {
            var file = new StreamedFile("scan.tif", StreamingType.Uploading, 5);
            var element = new Element("doc", "file", file, "name", "scan");
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                element.WriteXml(writer);

            var read = new Element();
            read.ReadXml(text.ToString());

            // Assert.IsType both checks the type and returns the cast value, and comparing Id
            // shows that the file's identity survives, not just its name.
            var readFile = Assert.IsType<StreamedFile>(read["file"]);
            Assert.Equal(file.Id, readFile.Id);
            Assert.Equal("scan.tif", readFile.Name);
            Assert.Equal("scan", read["name"]);
        }
    }
}
