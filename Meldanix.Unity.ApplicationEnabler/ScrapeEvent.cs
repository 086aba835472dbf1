/*
 * Wraps a scraped XML document and hands that same instance to every transformer it creates, so
 * all transformers and SetScrapeContext work on one shared document and see each other's edits.
 */
using System.Xml;
namespace Meldanix.Unity.ApplicationEnabler
{
    public class ScrapeEvent
    {
        public XmlDocument XmlDocument { get; }
        internal ScrapeEvent(XmlDocument xml)
        {
            XmlDocument = xml;
        }
        public DocumentHandleTransformer CreateDocumentHandleTransformer()
        {
            return new DocumentHandleTransformer(XmlDocument);
        }
        public KeywordTransformer CreateKeywordTransformer()
        {
            return new KeywordTransformer(XmlDocument);
        }
        public SystemDateTransformer CreateSystemDateTransformer()
        {
            return new SystemDateTransformer(XmlDocument);
        }
        public UnityFormTransformer CreateUnityFormTransformer()
        {
            return new UnityFormTransformer(XmlDocument);
        }
        public WorkViewTransformer CreateWorkViewTransformer()
        {
            return new WorkViewTransformer(XmlDocument);
        }
        public void SetScrapeContext(string newName, string newLocaleName)
        {
            const string xPath = "/SCRAPE/CONTEXT";
            XmlNodeList xmlNodeList = XmlDocument.SelectNodes(xPath);
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                // A CONTEXT element directly under a root SCRAPE changes only when it already has
                // both name and localename attributes; one missing either is left as is, no
                // attribute is ever added, and with no match nothing happens.
                if (xmlNode.Attributes["name"] != null && xmlNode.Attributes["localename"] != null)
                {
                    xmlNode.Attributes["name"].Value = newName;
                    xmlNode.Attributes["localename"].Value = newLocaleName;
                }
            }
        }
    }
}
