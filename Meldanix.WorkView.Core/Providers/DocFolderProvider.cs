/*
 * Looks up doc folders of a data source from its cache, by ID, by owning class, or by class plus
 * the folders of the class it extends. That last lookup is memoized per class in the
 * "ClassID2Folders" association map, and the uncached builder behind it asks the class provider
 * for the extended class. The map name is yielded next to the folder collection key, so both are
 * among the keys this provider hands over for clearing.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core.Providers
{
	internal class DocFolderProvider : ProviderBase, IDocFolderProvider
	{
		private readonly IClassProvider _classProvider;

		public DocFolderProvider(
			IDataSourceCacheProvider dataSourceCacheProvider, IClassProvider classProvider, IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService)
		{
			Guard.VerifyArgumentNotNull(classProvider, "classProvider");

			_classProvider = classProvider;
		}

		private IClassProvider ClassProvider
		{
			get { return _classProvider; }
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IDocFolder>();
			yield return "ClassID2Folders";
		}

		#region IDocFolderProvider Members

		public IDocFolder FromID(string dataSourceName, long docFolderID)
		{
			// Non-positive IDs return null before the data source name is checked, so FromID(null,
			// 0) yields null instead of tripping the guard.
			if (docFolderID <= 0)
			{
				return null;
			}
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return GetDocFolders(dataSourceName).Find(docFolderID);
		}

		public ICoreObjectList<IDocFolder> GetDocFolders(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetDataSourceCache(dataSourceName).GetDocFolders();
		}

		public ICoreObjectList<IDocFolder> GetDocFoldersForClass(string dataSourceName, long classId)
		{
			return new CoreObjectList<IDocFolder>(
				from o in GetDocFolders(dataSourceName)
				where o.ClassID == classId
				select o);
		}

		public ICoreObjectList<IDocFolder> GetDocFoldersForClassAndInheritedClasses(
			string dataSourceName, long classId, long extendsClassID, ClassFlags flags)
		{
			// The map is keyed by classId alone; extendsClassID and flags only take effect when
			// the factory runs for that class.
			return GetPrivateDataSourceCacheInterface(dataSourceName)
				.GetOrAddAssociationMap("ClassID2Folders", classId,
				                        () => GetDocFoldersForClassAndInheritedClasses_NotCached(
				                        	dataSourceName, classId, extendsClassID, flags));
		}

		private ICoreObjectList<IDocFolder> GetDocFoldersForClassAndInheritedClasses_NotCached(string dataSourceName,
		                                                 long classId,
		                                                 long extendsClassID,
		                                                 ClassFlags flags)
		{
			// The class's own folders come first, then the extended class's; for class 5 extending
			// class 3 with ExtendsFolders set, the result is class 5's folders followed by class
			// 3's.
			var folders = new CoreObjectList<IDocFolder>();
			folders.AddRange(GetDocFoldersForClass(dataSourceName, classId));

			// With ExtendsFolders unset or an extendsClassID of 0, only the class's own folders
			// are returned.
			if (flags.HasFlag(ClassFlags.ExtendsFolders) && extendsClassID > 0)
			{
				IClass extendsClass = _classProvider.GetClasses(dataSourceName).Find(extendsClassID);
				folders.AddRange(extendsClass.Folders);
			}
			return folders;
		}

		#endregion
	}
}
