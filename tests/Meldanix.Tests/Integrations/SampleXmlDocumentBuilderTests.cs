/*
 * Compiles a schema whose complex type contains an element of its own type. It then calls
 * SampleXMLDocumentBuilder.BuildSample, found by reflection, on the schema's only global element
 * and parses the result. The test checks that the sample stops after one level of nesting.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// The sample request and response bodies that published web services show for an operation's
    /// schema.
    /// </summary>
    public class SampleXmlDocumentBuilderTests
    {
        [Fact]
        public void ATreeTypeThatHoldsItselfGivesASampleOfOneLevel()
        {
            // Node's optional Child element is itself a Node, so a builder that follows every
            // element would recurse without end.
            const string xsd =
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' xmlns:t='http://example.com/tree'"
                + " targetNamespace='http://example.com/tree' elementFormDefault='qualified'>"
                + "<xs:complexType name='Node'><xs:sequence>"
                + "<xs:element name='Name' type='xs:string'/>"
                + "<xs:element name='Child' type='t:Node' minOccurs='0'/>"
                + "</xs:sequence></xs:complexType>"
                + "<xs:element name='Root' type='t:Node'/></xs:schema>";
            var schemas = new XmlSchemaSet();
            schemas.Add(XmlSchema.Read(new StringReader(xsd), null));
            // Compiling fills GlobalElements, which the test reads below.
            schemas.Compile();

            // The builder type is looked up by name in the assembly of CategoryHandlerBase; the
            // true argument throws if it is not found.
            MethodInfo buildSample = typeof(Meldanix.Integrations.WebServicesPublishing.Core.CategoryHandlerBase).Assembly
                .GetType("Meldanix.Integrations.WebServicesPublishing.Core.SampleXMLDocumentBuilder", true)
                .GetMethod("BuildSample", BindingFlags.Public | BindingFlags.Static);
            var sample = new XmlDocument();
            sample.LoadXml((string)buildSample.Invoke(null, new object[] { schemas.GlobalElements.Values.Cast<XmlSchemaElement>().Single() }));

            var ns = new XmlNamespaceManager(sample.NameTable);
            ns.AddNamespace("t", "http://example.com/tree");
            // A string element's sample text is "String".
            Assert.Equal("String", sample.SelectSingleNode("/t:Root/t:Name", ns).InnerText);
            // Child appears once but empty: the nested Node is not expanded again.
            Assert.Equal(0, sample.SelectSingleNode("/t:Root/t:Child", ns).ChildNodes.Count);
        }
    }
}
