using System;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Adapters;
using Meldanix.Core;

namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Implementation of KeysetAdapterBase to create the interface piece for keysets for Meldanix.Core
    /// </summary>
    public class KeysetAdapter : KeysetAdapterBase<Keyset>
    {
        /// <summary>
        /// The keyset session
        /// </summary>
        public Session Session { get; private set; }

        /// <summary>
        /// Constructor to create and set a KeysetAdapter without a session
        /// </summary>
        /// <param name="keyset"></param>
        public KeysetAdapter(Keyset keyset)
            : base(keyset)
        {
        }

        /// <summary>
        /// Constructor to create and set a KeysetAdapter with a session
        /// </summary>
        /// <param name="session"></param>
        /// <param name="keyset"></param>
        public KeysetAdapter(Session session, Keyset keyset)
            : base(keyset)
        {
            // Only this constructor sets Session; FindData, FindDataForInstitution and
            // PrimaryKeywordType all read it, and PrimaryKeywordType dereferences it directly.
            Session = session;
        }

        /// <summary>
        /// Given a normalize value, find the data in this keyset
        /// </summary>
        /// <param name="normalizedValue"></param>
        /// <returns></returns>
        public override IKeysetDataResultsAdapter FindData(string normalizedValue)
        {
            // Looks the value up with this adapter's session; the value must be normalized, not
            // localized.
            KeysetDataResults data = DataObject.FindData(Session, normalizedValue);
            return new KeysetDataResultsAdapter(data);
        }

        /// <summary>
        /// This method will find data in a keyset given a normalized value, keyset data number, and then return the results.
        /// </summary>
        /// <param name="normalizedValue">The normalized value</param>
        /// <param name="keysetDataNum">The keyset data number</param>
        /// <returns>The keyset data results</returns>
        public override IKeysetDataResultsAdapter FindDataForKeysetDataInstanceID(string normalizedValue, long keysetDataNum)
        {
            // Always throws; callers here must use FindData or FindDataForInstitution instead.
            throw new NotSupportedException("Not Supported - this method is created and used for Briefcase");
        }

        /// <summary>
        /// Find the data in this keyset given the normalized value
        /// <param name="normalizedValue">The normalized keyset value (not-localized date time and decimal values)</param>
        /// <param name="institutionId">The institution we want to find the value within (this restricts the search to values that belong to this institution)</param>
        /// <returns>The keyset data results</returns>
        /// </summary>
        public override IKeysetDataResultsAdapter FindDataForInstitution(string normalizedValue, long institutionId)
        {
            // Same lookup as FindData but restricted to one institution; the false argument is
            // passed as is to the keyset lookup.
            KeysetDataResults data = DataObject.FindData(Session, normalizedValue, false, institutionId);
            return new KeysetDataResultsAdapter(data);
        }

        /// <summary>
        /// Property to get the primary keyword type for this keyset
        /// </summary>
        public override KeywordType PrimaryKeywordType
        {
            get
            {
                // Resolves the keyword type from the data source's keyword type collection on each
                // access, using the keyset's primary keyword type ID.
                KeywordTypeList kwCollection = KeywordType.GetKeywordTypes(Session.DataSourceName);
                return kwCollection.Find(DataObject.PrimaryKeywordTypeID);
            }
        }
    }
}
