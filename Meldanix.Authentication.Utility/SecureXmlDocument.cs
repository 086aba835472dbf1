/*
 * Extension methods that load an XmlDocument from a stream, URL, text reader or string through an
 * XmlReader whose settings skip any DOCTYPE declaration instead of processing it. The XmlReader
 * built here is disposed after each load. A stream or text reader passed in stays open for the
 * caller to close.
 */
namespace Meldanix.Authentication.Utility
{
    using System.IO;
    using System.Xml;

    public static class SecureXmlDocument
    {
        public static void SecureLoad(this XmlDocument doc, Stream stream)
        {
            using var reader = XmlReader.Create(stream, getXmlReaderSettings());
            doc.Load(reader);
        }

        public static void SecureLoad(this XmlDocument doc, string Url)
        {
            using var reader = XmlReader.Create(Url, getXmlReaderSettings());
            doc.Load(reader);
        }

        public static void SecureLoad(this XmlDocument doc, TextReader txtReader)
        {
            using var reader = XmlReader.Create(txtReader, getXmlReaderSettings());
            doc.Load(reader);
        }

        public static void SecureLoadXml(this XmlDocument doc, string strXml)
        {
            // The string is wrapped in a reader so it passes through the same reader settings as
            // the other overloads.
            using var strReader = new StringReader(strXml);
            using var reader = XmlReader.Create(strReader, getXmlReaderSettings());
            doc.Load(reader);
        }

        private static XmlReaderSettings getXmlReaderSettings()
        {
            return new XmlReaderSettings()
            {
                DtdProcessing = DtdProcessing.Ignore
            };
        }
    }
}
