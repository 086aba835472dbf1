using System.IO;
using System.Xml;
using Meldanix.DocumentComposition.Shared;
using DocumentFormat.OpenXml.Packaging;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// Describes the document parts included going to the Map and whether or not they're a header, footer, or main document.
    /// For now, the main type of search 
    /// should only contain the main document part, but this allows us to be more flexible if we decide to search the other parts in the future.
    /// </summary>
    internal class DocumentPart
    {
        #region constructors

        /// <summary>
        /// dataless ctor
        /// </summary>
        public DocumentPart() { }

        /// <summary>
        /// A part is an openxml part, and its type is the inherited one.
        /// </summary>
        /// <param name="openXmlPart"></param>
        public DocumentPart(OpenXmlPart openXmlPart)
        {
            // Only main document, header and footer parts keep a reference. Any other part leaves
            // OpenXmlPart and XmlDocument null and is not parsed.
            if (openXmlPart is MainDocumentPart mainDocPart)
            {
                partType = PartType.MainDocumentPart;
                OpenXmlPart = mainDocPart;
            }
            else if (openXmlPart is HeaderPart headerPart)
            {
                partType = PartType.HeaderPart;
                OpenXmlPart = headerPart;
            }
            else if (openXmlPart is FooterPart footerPart)
            {
                partType = PartType.FooterPart;
                OpenXmlPart = footerPart;
            }
            else
            {
                partType = PartType.UnknownType;
            }

            // Runs in the constructor, so a part is parsed once and XmlDocument is filled before
            // callers use it. The parameterless constructor leaves both null.
            if (OpenXmlPart != null)
            {
                GetXmlDocument();
            }
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// The type of document part must be one of the available ones, defaults to "unknown"
        /// </summary>
        public PartType partType { get; set; }

        /// <summary>
        /// Represents the open XML document that we have pulled the part from when splitting the word document into 2
        /// </summary>
        public XmlDocument XmlDocument { get; set; }

        /// <summary>
        /// A pillar of OpenXml are the parts - the parts can be anything from an image to a document to an Excel spreadsheet.  this is the openXML part that we have split off of the word document  
        /// </summary>
        public OpenXmlPart OpenXmlPart { get; set; }

        /// <summary>
        /// This is open XML - in order to not have to iterate through the document later or do a query, we put the part's placeholders in a fragment container so we can access all at once without
        /// having to jump through multiple hoops.
        /// </summary>
        public Fragment FragmentContainer { get; set; }


        #endregion properties


        #region private methods

        private void GetXmlDocument()
        {
            string xmlString = string.Empty;
            // The whole part is read into a string, and StreamReader detects the encoding.
            // Disposing the reader also closes the part stream.
            using (StreamReader sr = new StreamReader(OpenXmlPart.GetStream()))
            {
                xmlString = sr.ReadToEnd();
            }

            XmlDocument = new XmlDocument();
            // Parsing goes through the SecureLoadXml helper rather than LoadXml.
            XmlDocument.SecureLoadXml(xmlString);
        }

        #endregion private methods


    }
}
