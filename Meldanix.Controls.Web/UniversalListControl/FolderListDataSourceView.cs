using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;
using Meldanix.Controls.Web.DataSources;

namespace Meldanix.Controls.Web.UniversalListControl
{
    /// <summary>
    /// FolderListDataSourceView - Extends the base implementation of XmlOBDataSourceView. We are doing this
    /// for performance improvements. Some objects such as Folders with Security Policies do not need to sent
    /// with verbose XML. But other such as Doc Query results (which returns only docs) do. So we override here
    /// how to do this.
    /// </summary>
    public class FolderListDataSourceView : XmlOBDataSourceView, IRequiresVerboseXmlTransformationDataSourceView
    {
        /// <summary>
        /// Path to embedded xslt file.
        /// </summary>
        private static readonly string __EmbeddedXsltFilePath = "Meldanix.Controls.Web.UniversalListControl.Lists.Folder.FolderList.xslt";

        /// <summary>
        /// Constructor for implementing class to return with appropriate type.
        /// </summary>
        /// <param name="owner">Object that owns this instance</param>
        /// <param name="name">Name of view</param>
        internal FolderListDataSourceView(XmlOBDataSource owner, string name)
            : base(owner, name)
        {
        }

        /// <summary>
        /// Transform passed in xml to Verbose Format.
        /// </summary>
        /// <param name="xml">Xml to transform</param>
        /// <returns>Verbose xml</returns>
        public string TransformVerboseXml(string xml)
        {
            // Returns an empty string only if the transform writes nothing; a missing resource
            // gives a null stream and the XSLT reader fails instead.
            string outputXml = string.Empty;

            // create output writer
            using (var result = new StringWriter())
            {
                // get reference to current executing assembly
                var assembly = typeof(SoaDataSourceView).Assembly;

                // get embedded resource stream
                using (var embeddedXsltResourceStream = assembly.GetManifestResourceStream(__EmbeddedXsltFilePath))
                {
                    // create reader for xml
                    using (var passedInXmlReader = new XmlTextReader(xml, XmlNodeType.Document, null))
                    {
                        // DTDs are ignored in both the incoming XML and the stylesheet so a
                        // DOCTYPE neither aborts parsing nor gets processed.
                        passedInXmlReader.DtdProcessing = DtdProcessing.Ignore;

                        // create reader for xslt
                        using (var embeddedXsltReader = new XmlTextReader(embeddedXsltResourceStream))
                        {
                            embeddedXsltReader.DtdProcessing = DtdProcessing.Ignore;

                            // compile xslt
                            var transform = new XslCompiledTransform();
                            // The stylesheet is loaded and compiled on every call; nothing here
                            // caches it.
                            transform.Load(embeddedXsltReader);

                            // write the output
                            using (var xmlWriter = XmlWriter.Create(result, transform.OutputSettings))
                            {
                                transform.Transform(passedInXmlReader, xmlWriter);
                                // The text is read inside the writer's using block, so any output
                                // still buffered in the XmlWriter may be missing from outputXml.
                                outputXml = result.ToString();
                            }
                        }
                    }
                }
            }

            return outputXml;
        }
    }
}
