/*
 * Looks up the class trigger buckets of a data source from its data source cache: all of them, one
 * by id, or those for an aggregate. The session overloads read only the session's data source name
 * and forward to the string overloads.
 */
using Meldanix.Common;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Providers {
	internal class ClassTriggerBucketProvider : ProviderBase, IClassTriggerBucketProvider {
		public ClassTriggerBucketProvider(IDataSourceCacheProvider dataSourceCacheProvider, Meldanix.WorkView.Internal.IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService) {
		}

		protected override IEnumerable<string> CacheKeysToClear() {
			yield return DataSourceCollectionCacheKey<IClassTriggerBucket>();
		}

		public IClassTriggerBucket FromID(ISession session, long ClassTriggerBucketID) {
			Guard.VerifyArgumentNotNull(session, "session");
			// This overload rejects ids of zero or below through the guard, while the string
			// overload below returns null for them.
			Guard.VerifyArgumentGreaterThanZero(ClassTriggerBucketID, "ClassTriggerBucketID");
			return this.FromID(session.DataSourceName, ClassTriggerBucketID);
		}

		public IClassTriggerBucket FromID(string dataSourceName, long classTriggerBucketID) {
			// Non-positive ids give null before the name is checked, so a blank name paired with
			// such an id does not throw.
			if (classTriggerBucketID <= 0) {
				return null;
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetClassTriggerBuckets(dataSourceName).Find(classTriggerBucketID);
		}

		public ICoreObjectList<IClassTriggerBucket> GetClassTriggerBuckets(ISession session) {
			Guard.VerifyArgumentNotNull(session, "session");
			return this.GetClassTriggerBuckets(session.DataSourceName);
		}

		public ICoreObjectList<IClassTriggerBucket> GetClassTriggerBuckets(string dataSourceName) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return GetDataSourceCache(dataSourceName).GetClassTriggerBuckets();
		}

		public ICoreObjectList<IClassTriggerBucket> GetClassTriggerBucketsForAggregate(string dataSourceName, long aggregateID) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// Aggregate id zero is accepted; the filtering by aggregate is done by the cache.
			Guard.VerifyArgumentGreaterThanEqualZero(aggregateID, "aggregateID");
			return GetDataSourceCache(dataSourceName).GetClassTriggerBucketsForAggregate(aggregateID);
		}

	}
}
