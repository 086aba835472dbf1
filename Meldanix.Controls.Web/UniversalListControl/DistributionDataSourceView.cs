/*
 * A sortable view for the distribution data that can also rewrite verbose XML. TransformVerboseXml
 * reads an XSLT stylesheet embedded as a manifest resource, applies it to the input string and
 * returns the transformed text. The stylesheet is loaded and compiled again on every call.
 */
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Xml;
using System.Xml.Xsl;
using Meldanix.Controls.Web.DataSources;

namespace Meldanix.Controls.Web.UniversalListControl
{
    public class DistributionDataSourceView : XmlOBDataSourceView, IRequiresVerboseXmlTransformationDataSourceView
    {
        /// <summary>
        /// The resource name is this type's namespace plus a fixed suffix, so moving the class to
        /// another namespace changes the name that is looked up.
        /// </summary>
        private static readonly string __EmbeddedXsltFilePath
            = typeof(DistributionDataSourceView).Namespace + ".Lists.DistributionRecipients.DistributionList.xslt";

        internal DistributionDataSourceView(XmlOBDataSource owner, string name)
            : base(owner, name)
        {
        }

        public override bool CanSort
        {
            get
            {
                return true;
            }
        }

        public string TransformVerboseXml(string xml)
        {
            string result = string.Empty;

            using (StringWriter sw = new StringWriter())
            {
                // The stylesheet is read from the assembly that contains SoaDataSourceView, so the
                // resource must be embedded in that assembly.
                Assembly assembly = typeof(SoaDataSourceView).Assembly;
                using (Stream XSLTFileStream = assembly.GetManifestResourceStream(__EmbeddedXsltFilePath))
                using (StringReader XMLTextStream = new StringReader(xml))
                using (XmlReader XMLReader = XmlReader.Create(XMLTextStream))
                using (XmlReader XSLTReader = XmlReader.Create(XSLTFileStream))
                {
                    XslCompiledTransform transform = new XslCompiledTransform();
                    transform.Load(XSLTReader);
                    // The writer takes its settings, such as output method and encoding
                    // declaration, from the stylesheet's own output settings.
                    using (XmlWriter writer = XmlWriter.Create(sw, transform.OutputSettings))
                    {
                        transform.Transform(XMLReader, writer);
                        result = sw.ToString();
                    }
                }
            }

            return result;
        }
    }
}
