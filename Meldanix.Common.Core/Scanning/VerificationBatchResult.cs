using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scanning
{
    /// <summary>
    /// The saved state of a document preparation (verify or export) step: the results element the
    /// client sent, and a hash over the batch's documents taken when the results were verified, so
    /// a later load can tell whether the documents changed since.
    /// </summary>
    [DataContract]
    public class VerificationBatchResult
    {
        [DataMember]
        private string _batchResultsXml;

        [DataMember]
        private string _documentHash;

        /// <summary>
        /// The results element, as loaded from the client or rebuilt from the stored state.
        /// </summary>
        public Element SanitizedBatchResultsElement { get; private set; }

        /// <summary>
        /// Takes the results element as the state to store.
        /// </summary>
        public void LoadDataFromElement(Element results)
        {
            SanitizedBatchResultsElement = results;
            _batchResultsXml = results != null ? toXml(results) : null;
        }

        /// <summary>
        /// Rebuilds the results element from the stored state (after reading it back).
        /// </summary>
        public void PopulateBatchResultsElement()
        {
            if (string.IsNullOrEmpty(_batchResultsXml))
            {
                SanitizedBatchResultsElement = null;
                return;
            }

            var results = new Element();
            results.ReadXml(_batchResultsXml);
            SanitizedBatchResultsElement = results;
        }

        /// <summary>
        /// Stores the hash of the given document list with the state.
        /// </summary>
        public void GenerateDocumentHash(ElementList documents)
        {
            _documentHash = computeHash(documents);
        }

        /// <summary>
        /// Whether the given document list hashes to the hash stored with the state.
        /// </summary>
        public bool DoesDocumentHashMatch(ElementList documents)
        {
            return _documentHash != null && string.Equals(_documentHash, computeHash(documents), StringComparison.Ordinal);
        }

        private static string computeHash(ElementList documents)
        {
            if (documents == null)
            {
                return null;
            }

            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(toXml(documents))));
            }
        }

        private static string toXml(ISupportCustomXmlFormat value)
        {
            var builder = new StringBuilder();
            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                value.WriteXml(writer);
            }
            return builder.ToString();
        }
    }
}
