/*
 * Exposes the row's columns as read-only properties, reading the inherited dataObject on every
 * access and turning numeric switch columns into booleans.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// The settings of one keyword type on one document type: a row of itemtypexkeyword.
    /// </summary>
    public class DocumentTypeXKeywordType : CoreDataObjectContainerDataSourceBased<itemtypexkeyword>, IKeywordTypeXTypeContainer
    {
        public long KeywordTypeID
        {
            get { return dataObject.keytypenum; }
        }

        public long DocumentTypeID
        {
            get { return dataObject.itemtypenum; }
        }

        /// <summary>
        /// Satisfies IKeywordTypeXTypeContainer: here the container is the document type, so this
        /// returns the same value as DocumentTypeID.
        /// </summary>
        public long KeywordTypeContainerID
        {
            get { return DocumentTypeID; }
        }

        public long SequenceNumber
        {
            get { return dataObject.seqnum; }
        }

        public bool RequiredForArchival
        {
            // Any nonzero stored value counts as true, not just 1; the flag properties below
            // follow the same rule.
            get { return dataObject.keyreq != 0; }
        }

        public bool RequiredForRetrieval
        {
            get { return dataObject.keyreqretrieval != 0; }
        }

        public bool NewDocUnique
        {
            get { return dataObject.makesdocunique != 0; }
        }

        public bool Hidden
        {
            get { return dataObject.hidden != 0; }
        }

        public string DefaultValue
        {
            // Returned as stored, with no parsing against the keyword type's data type.
            get { return dataObject.defaultkeywordvalue; }
        }
    }
}
