using System;

using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Briefcase
{
    /// <summary>
    /// Represents the set of keywordtypes defined that will be used in displaying documents
    /// or in searching for documents for the Field Application
    /// </summary>
    public class FieldApplicationKeywordSet : DataObjectContainer<fappkeysets>
    {
        private long _keysetPrimaryKeywordTypeID;
        private KeywordTypeList _keywordtypes;

        /// <summary>
        /// Loads Data Object
        /// </summary>
        /// <param name="loader">Data Object Loader</param>
        public override void Load(IDataObjectLoader loader)
        {
            // The loader's Tag must carry the Session; it is checked before base.Load so that a
            // missing session fails before any data is read.
            Session session = loader.Tag as Session;
            Guard.VerifyArgumentNotNull(session, "Session");
            base.Load(loader);

            // A KeysetID of zero or less leaves the primary keyword type ID at 0 and KeywordTypes
            // null.
            if (this.KeysetID > 0)
            {
                // Both fields are read from the same keyset entry looked up by KeysetID; if Find
                // returns null this throws.
                _keysetPrimaryKeywordTypeID = Keyset.GetKeysets(session.DataSourceName).Find(this.KeysetID).PrimaryKeywordTypeID;
                _keywordtypes = Keyset.GetKeysets(session.DataSourceName).Find(this.KeysetID).KeywordTypes;
            }
        }

        /// <summary>
        /// Gets Field Application Keyword Set
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="fappId">Field Application ID</param>
        /// <returns>FieldApplicationKeywordSet</returns>
        public static FieldApplicationKeywordSet FromId(Session session, long fappId)
        {
            Data.BriefcaseDataAccess dataAccess = new Data.BriefcaseDataAccess(session.DataSourceName);
            return dataAccess.GetKeyset(session, fappId);
        }

        /// <summary>
        /// Gets or Sets Field Application ID
        /// </summary>
        public long FieldAppID
        {
            get { return dataObject.fieldappid; }
            set { dataObject.fieldappid = value; }
        }

        /// <summary>
        /// Gets or Sets Keyset ID
        /// </summary>
        public long KeysetID
        {
            get { return dataObject.keysetnum; }
            set { dataObject.keysetnum = value; }
        }

        /// <summary>
        /// Gets Keyset Primary Keyword Type ID
        /// </summary>
        public long KeysetPrimaryKeywordTypeID
        {
            get { return _keysetPrimaryKeywordTypeID; }
        }

        /// <summary>
        /// Gets the Keyword Types
        /// </summary>
        public KeywordTypeList KeywordTypes
        {
            get { return _keywordtypes; }
        }

        /// <summary>
        /// Gets or Sets Display KeywordType ID
        /// </summary>
        public long DisplayTypeID
        {
            get { return dataObject.dispkeytypenum; }
            set { dataObject.dispkeytypenum = value; }
        }

        /// <summary>
        /// Gets or Sets Query Keyword Type ID
        /// </summary>
        public long QueryTypeID
        {
            get { return dataObject.querykeytypenum; }
            set { dataObject.querykeytypenum = value; }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(Object obj)
        {
            FieldApplicationKeywordSet fakw = obj as FieldApplicationKeywordSet;

            // Equality uses only the field application and keyset IDs, so two sets that differ
            // only in display or query type compare equal.
            return ((fakw != null) && (this.FieldAppID == fakw.FieldAppID) && (this.KeysetID == fakw.KeysetID));
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes the same two IDs that Equals compares, which keeps the hash consistent with
            // equality.
            return CompareUtils.GetHashCode(FieldAppID, KeysetID);
        }

        /// <summary>
        /// Finds Primary <see cref="Keyword"/> using Query Keyword Type and a Non-Primary key.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="nonPrimaryKey">The non primary key.</param>
        /// <returns>
        /// <see cref="Keyword"/>
        /// </returns>
        public Keyword FindPrimaryKeywordUsingQueryKeywordType(Session session, string nonPrimaryKey)
        {
            Keyset keyset = Keyset.GetKeysets(session.DataSourceName).Find(this.KeysetID);
            KeywordType keytype = KeywordType.FromID(session.DataSourceName, this.QueryTypeID);
            Keyword keyword = KeywordType.CreateKeyword(session, keytype);
            // The search value is held in a keyword of the query keyword type, not the keyset's
            // primary type.
            keyword.SetNormalizedString(nonPrimaryKey);

            using (KeysetDataResults results = keyset.FindData(session, keyword))
            {
                // If there's one result, get the primary keyword value
                if (results.MoveNext())
                {
                    // Only the first match is used; any other rows are ignored. The value comes
                    // from KeysetPrimaryKeywordTypeID, which was set in Load.
                    return ((KeysetData)results.Current).KeysetValues.Find(this.KeysetPrimaryKeywordTypeID).CreateKeyword();
                }
            }

            // Null means no keyset row matched the non-primary value.
            return null;
        }
    }
}
