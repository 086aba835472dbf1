/*
 * Serves the class security attributes of a data source from its data source cache, either all of
 * them or only those of one class. Per-class lists live in an association map named
 * "ClassID2ClassSecurityAttributes", whose entries come from the _NotCached method filtering the
 * full list by ClassID. Both that map name and the collection key are returned for clearing.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.Providers {
	internal class ClassSecurityAttributeProvider : ProviderBase, IClassSecurityAttributeProvider {
		public ClassSecurityAttributeProvider(IDataSourceCacheProvider dataSourceCacheProvider, Meldanix.WorkView.Internal.IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService) {
		}

		/// <summary>
		/// Both keys are listed so that clearing drops the full list and the per-class map
		/// together; the map name must match the one used in the per-class lookup.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear() {
			yield return DataSourceCollectionCacheKey<IClassSecurityAttribute>();
			yield return "ClassID2ClassSecurityAttributes";
		}

		#region IClassSecurityAttributeProvider Members

		public ICoreObjectList<IClassSecurityAttribute> GetClassSecurityAttributes(string dataSourceName) {

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetDataSourceCache(dataSourceName).GetClassSecurityAttributes();
		}

		public ICoreObjectList<IClassSecurityAttribute> GetClassSecurityAttributes(string dataSourceName, long classId) {
			return GetPrivateDataSourceCacheInterface(dataSourceName).GetOrAddAssociationMap<long, ICoreObjectList<IClassSecurityAttribute>>("ClassID2ClassSecurityAttributes", classId, delegate() { return GetClassSecurityAttributes_NotCached(dataSourceName, classId); });
		}

		private ICoreObjectList<IClassSecurityAttribute> GetClassSecurityAttributes_NotCached(string dataSourceName, long classId) {
			// Ids of zero or below yield an empty list before the data source name is checked.
			if (classId <= 0) {
				return new CoreObjectList<IClassSecurityAttribute>();
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			CoreObjectList<IClassSecurityAttribute> catList = new CoreObjectList<IClassSecurityAttribute>(
				GetClassSecurityAttributes(dataSourceName).Where(o => o.ClassID == classId));

			return catList;
		}

		public IClassSecurityAttribute FromID(string dataSourceName, long classSecurityAttributeId) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// Zero passes this check, unlike the greater-than-zero check used elsewhere; the
			// lookup then searches the cached list by id.
			Guard.VerifyArgumentGreaterThanEqualZero(classSecurityAttributeId, "classSecurityAttributeId");
			return GetClassSecurityAttributes(dataSourceName).Find(classSecurityAttributeId);
		}

		#endregion
	}
}
