/*
 * Returns doc folder to doc type links for a data source from its cache, and picks out those of a
 * single folder by scanning the cached list.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core.Providers
{
	internal class DocFolderDocTypeProvider : ProviderBase, IDocFolderDocTypeProvider
	{
		public DocFolderDocTypeProvider(IDataSourceCacheProvider dataSourceCacheProvider, IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService)
		{
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IDocFolderDocType>();
		}

		#region IDocFolderDocTypeProvider Members

		public ICoreObjectList<IDocFolderDocType> GetDocFolderDocTypes(string dataSourceName)
		{
			return GetDataSourceCache(dataSourceName).GetDocFolderDocTypes();
		}

		public ICoreObjectList<IDocFolderDocType> GetDocFolderDocTypesForFolder(string dataSourceName, long docFolderId)
		{
			// A fresh list is built per call holding every link whose DocFolderID equals
			// docFolderId; an unknown folder ID gives an empty list, not null.
			return new CoreObjectList<IDocFolderDocType>(
				from o in GetDocFolderDocTypes(dataSourceName)
				where o.DocFolderID == docFolderId
				select o);
		}

		#endregion
	}
}
