/*
 * Holds the outcome of a document composition request and the exceptions tied to document
 * revisions. DocumentResponse carries the composed document and its bytes, error text, an
 * exception, revision matches and a nullable success flag. MultipleRevisionMatchesException
 * carries the list of documents that matched.
 */
using Meldanix.Core;
using System;
using Meldanix.Localization;

namespace Meldanix.DocumentComposition.Core
{
    public class MultipleRevisionMatchesException : Exception
    {
        /// <summary>
        /// The message is localized from the Meldanix.Office assembly's resources, not this one's,
        /// so that assembly must be loadable when this is thrown.
        /// </summary>
        internal MultipleRevisionMatchesException(DocumentList matchingDocuments) : 
            base(Strings.GetString("STR_MULTIPLE_REVISION_EXCEPTION", System.Reflection.Assembly.Load("Meldanix.Office")))
        {
            MatchingDocuments = matchingDocuments;
        }
        public DocumentList MatchingDocuments { get; private set; }
    }
    public class RevisionFailedException : Exception
    {
        public RevisionFailedException(string message) : base(message) { }
        /// <summary>
        /// The inner exception's message becomes this exception's message, and the inner exception
        /// is kept as InnerException. Passing null throws NullReferenceException while the base
        /// arguments are being built.
        /// </summary>
        public RevisionFailedException(Exception innerException) : base(innerException.Message, innerException) { }
    }

    public class DocumentResponse
    {
        /// <summary>
        /// DocData and DocID can be set only through this constructor. The parameterless
        /// constructor leaves them at null and 0.
        /// </summary>
        public DocumentResponse(string docData, long docID)
        {
            DocData = docData;
            DocID = docID;
        }
                
        public DocumentResponse()
        {

        }

        public Document ComposedDocument { get; set; }
        public byte[] DocumentBytes { get; set; }
        public string Error { get; set; }
        public Exception Exception { get; set; }
        public DocumentList RevisionMatches { get; set; }
        /// <summary>
        /// The type is nullable, so a result that was never set (null) is different from an
        /// explicit false.
        /// </summary>
        public bool? Success { get; set; }
        public string DocData { get; private set; }
        public long DocID { get; private set; }
    }
}
