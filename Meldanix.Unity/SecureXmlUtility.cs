/*
 * Loads an XML string into an XmlDocument through a reader that refuses document type definitions.
 */
using System.IO;
using System.Xml;

namespace Meldanix.Unity
{
    internal static class SecureXmlUtility
    {
        public static void LoadXmlWithoutDtd( XmlDocument document, string xml )
        {
            // With ProhibitDtd set, any DOCTYPE in the input makes the reader throw XmlException.
            var settings = new XmlReaderSettings
            {
                ProhibitDtd = true
            };

            using ( var stringReader = new StringReader( xml ) )
            using ( var reader = XmlReader.Create( stringReader, settings ) ) document.Load( reader );
        }
    }
}
