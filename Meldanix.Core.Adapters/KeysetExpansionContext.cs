using Meldanix.Common.Core;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Core.Adapters;
using Meldanix.Keywords;

namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Implementation of IKeysetExpansionContext for .Net
    /// </summary>
    public class KeysetExpansionContext : IKeysetExpansionContext
    {
        /// <summary>
        /// Provides the Meldanix.Core Session.
        /// </summary>
        public Session Session { get; set; }

        /// <summary>
        /// Given a keyset ID returns the keyset
        /// </summary>
        /// <param name="keysetid">ID of the keyset to find</param>
        /// <returns>Returns keyset found with ID</returns>
        public IKeysetAdapter GetKeyset(long keysetid)
        {
            // The keyset is looked up by ID in the data source's keyset collection; if none
            // matches, the result is passed into the adapter without a check.
            var keySets = Keyset.GetKeysets(Session.DataSourceName);
            var ks = keySets.Find(keysetid);

            // Passes the session on so the returned adapter can search and resolve its primary
            // keyword type.
            return new KeysetAdapter(Session, ks);
        }

        /// <summary>
        /// gets the keyword recordtype for the passed in docType and keywordtype
        /// </summary>
        public bool GetKeywordRecordTypeForKeywordType(Meldanix.IDocumentType doctype, KeywordType keywordType, out Meldanix.Common.Core.Keywords.KeywordRecordType keywordRecordType)
        {
            // Re-resolves the keyword type by ID in this data source rather than using the
            // instance passed in.
            var kType = KeywordType.GetKeywordTypes(Session.DataSourceName);
            var keyType = kType.Find(keywordType.ID);

            Meldanix.Keywords.IKeywordRecordType kwrt = null;
            // The out value is set to null first, so it is null whenever the method returns false.
            keywordRecordType = null;

            if (!Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypeForKeywordType(doctype, keyType, out kwrt))
                return false;

            // Cast to the concrete record type; a different IKeywordRecordType implementation
            // would throw here.
            keywordRecordType = (Meldanix.Common.Core.Keywords.KeywordRecordType)kwrt;
            return true;
        }

        /// <summary>
        /// The keyset ID
        /// </summary>
        public long KeysetID { get; set; }

        /// <summary>
        /// The keyword record instance ID
        /// </summary>
        public long KeywordRecordInstanceID { get; set; }

        /// <summary>
        /// The KeysetExpansionOptions specific to the concrete type of context.
        /// </summary>
        public Meldanix.Common.Core.KeysetExpansionOptions Options
        {
            get;
            set;
        }
    }
}
