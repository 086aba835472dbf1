using System.IO;
using System.Xml;

using Meldanix.Keywords;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow
{
    /// <summary>
    /// Extension methods.
    /// </summary>
    static class ExtensionMethods
    {
        /// <summary>
        /// Loads the specified XML into the XmlDocument.
        /// </summary>
        /// <param name="doc">The XmlDocument to load.</param>
        /// <param name="xml">The xml to load.</param>
        public static void SecureLoadXml(this XmlDocument doc, string xml)
        {
            Guard.VerifyArgumentNotNull(doc, "doc");
            // Whitespace-only input is rejected here, before the parser would fail on it.
            Guard.StringIsNotNullOrWhitespace(xml, "xml");
        
            using(StringReader reader = new StringReader(xml))
            using(XmlReader readerxml = XmlReader.Create(reader, GetXmlReaderSettings()))
            {
                // Loads through a reader so the DTD settings apply; calling doc.LoadXml directly
                // would bypass them.
                doc.Load(readerxml);
            }
        }

        /// <summary>
        /// Retrieves the settings for the XmlReader. The main point of this separate methods
        /// is so that we have a single object place where the settings can be located.
        /// </summary>
        /// <returns> The XmlReader settings. </returns>
        private static XmlReaderSettings GetXmlReaderSettings()
        {
            // DTDs are skipped instead of processed, so a document type declaration neither
            // expands entities nor causes a parse error.
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore };
        }

        /// <summary>
        /// Converts the index to a string.
        /// This will contain either id, id and name or id and non unique name.
        /// </summary>
        /// <param name="indexedById">The indexed by id.</param>
        /// <returns>A string representation of the ICoreIndex.</returns>
        public static string ToIDNameString(this ICoreObjectIndexedById indexedById)
        {
            Guard.VerifyArgumentNotNull(indexedById, "indexedById");

            // If this is an object indexed by name, we should prefer including that
            ICoreObjectIndexedByName iiname = indexedById as ICoreObjectIndexedByName;
            // A unique name is checked first, so an object with both kinds of name shows its
            // unique name. Example: ID 5 named "Inbox" gives "[5] Inbox".
            if (iiname != null)
                return string.Format("[{0}] {1}", indexedById.ID, iiname.Name);

            // Next, try an object with a non-unique name
            ICoreObjectIndexedByNonUniqueName iidname = indexedById as ICoreObjectIndexedByNonUniqueName;
            // An object with no name at all falls through to the bare ID, for example "5".
            if (iidname != null)
                return string.Format("[{0}] {1}", indexedById.ID, iidname.Name);

            //Finally just use the ID
            return string.Format("{0}", indexedById.ID);
        }

        /// <summary>
        /// Converts the object into an IDNamePair
        /// </summary>
        /// <param name="indexedById">The indexed by id.</param>
        /// <returns>The IDNamePair.</returns>
        public static IDNamePair ToIDNamePair(this ICoreObjectIndexedById indexedById)
        {
            Guard.VerifyArgumentNotNull(indexedById, "indexedById");

            // If this is an object indexed by name, we should prefer including that
            ICoreObjectIndexedByName unique = indexedById as ICoreObjectIndexedByName;
            if (unique != null)
                return new IDNamePair(indexedById.ID, unique.Name);

            // Next, try an object with a non-unique name
            ICoreObjectIndexedByNonUniqueName nonUnique = indexedById as ICoreObjectIndexedByNonUniqueName;
            // The ID-only case gets an empty name, so ToIDNameString on the pair gives "[5] " with
            // a trailing space.
            if (nonUnique != null)
                return new IDNamePair(indexedById.ID, nonUnique.Name);
            // Finally just use the ID
            return new IDNamePair(indexedById.ID, string.Empty);
        }

        /// <summary>
        /// Converts the id name pair to a string.
        /// </summary>
        /// <param name="idNamePair">The id name pair.</param>
        /// <returns>A string representation of the id name pair.</returns>
        public static string ToIDNameString(this IDNamePair idNamePair)
        {
            Guard.VerifyArgumentNotNull(idNamePair, "idNamePair");

            return string.Format("[{0}] {1}", idNamePair.ID, idNamePair.Name);
        }
    }
}
