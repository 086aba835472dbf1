/*
 * Holds mappings, per rule and community, from a coded value to a mapped string, read through a
 * cache fetched by data source name. GetCodedValueMaps gets the CodedValueMapProvider from
 * CoreUtility. The provider groups every stored map by community ID and rule ID when it is built,
 * and each lookup returns one such group. Nothing here adds to the cache, so it holds the maps as
 * loaded.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// This class represents a mapping of a coded value to a mapped value
    /// for a rule within a community.
    /// </summary>
    internal sealed class IHECodedValueMap : ICodedValueMap
    {
        /// <summary>
        /// An immutable record; the values are stored as given, without checks.
        /// </summary>
        public IHECodedValueMap(long ruleID, long codedValueID, long communityID, string mappedValue)
        {
            RuleID = ruleID;
            CodedValueID = codedValueID;
            MappedValue = mappedValue;
            CommunityID = communityID;
        }

        public long CommunityID { get; }

        public long RuleID { get; }

        public long CodedValueID { get; }

        public string MappedValue { get; }

        public static IEnumerable<ICodedValueMap> GetCodedValueMaps(IDataAccessRoot root, long communityID, long ruleID)
        {
            // Checks root before it is used for the data source name and the provider.
            Guard.VerifyArgumentNotNull(root, nameof(root));

            CodedValueMapProvider cachedProvider = CoreUtility.GetDatasourceCollection(root.Session.DataSourceName, d => new CodedValueMapProvider(root), CacheKey.IHECodedValueMap);

            return cachedProvider.GetCodedValueMap(communityID, ruleID);
        }

        /// <summary>
        /// By caching the map of ddlists to coded names, we can make a fast cached look-up.
        /// </summary>
        private class CodedValueMapProvider
        {
            /// <summary>
            /// Keyed by community ID and rule ID; Tuple compares by value, so a fresh key built for
            /// a lookup finds the stored entries.
            /// </summary>
            private ILookup<Tuple<long, long>, ICodedValueMap> CodedValueMaps { get; }

            public CodedValueMapProvider(IDataAccessRoot root)
            {
                IEnumerable<ICodedValueMap> allMaps = root.CodedValueMapDataAccess.GetAllCodedValueMaps();
                CodedValueMaps = allMaps.ToLookup(m => getCommunityAndRuleKey(m.CommunityID, m.RuleID), m => m);
            }

            public IEnumerable<ICodedValueMap> GetCodedValueMap(long communityID, long ruleID)
            {
                Tuple<long, long> key = getCommunityAndRuleKey(communityID, ruleID);

                // A pair with no maps gives an empty sequence, since the ILookup indexer does not
                // return null; several maps for the same pair all come back.
                return CodedValueMaps[key];
            }

            private static Tuple<long, long> getCommunityAndRuleKey(long communityID, long ruleID)
            {
                return new Tuple<long, long>(communityID, ruleID);
            }
        }
    }
}
