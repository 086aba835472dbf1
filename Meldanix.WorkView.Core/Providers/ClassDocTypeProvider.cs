/*
 * Serves class–document-type links from the per-data-source cache and filters them by class ID. It
 * can further narrow a class's links to those the session's user may upload to. The upload list is
 * rebuilt on each call from GetClassDocTypesForClass, with no association map behind it.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Providers
{
	internal class ClassDocTypeProvider : ProviderBase, IClassDocTypeProvider
	{
		private IDataObjectHelper DataObjectHelper { get; }

		public ClassDocTypeProvider(IDataSourceCacheProvider dataSourceCacheProvider,
		                            IDataObjectHelper dataObjectHelper, IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService)
		{
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			DataObjectHelper = dataObjectHelper;
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IClassDocType>();
			yield return "ClassID2UploadDocumentTypesForUser";
		}

		#region IClassDocTypeProvider

		/// <summary>
		/// There is no ID range check here; the data source name is checked inside
		/// GetClassDocTypes.
		/// </summary>
		public IClassDocType FromID(string dataSourceName,
		                            long id)
		{
			return GetClassDocTypes(dataSourceName).Find(id);
		}

		public ICoreObjectList<IClassDocType> GetClassDocTypes(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			return GetDataSourceCache(dataSourceName).GetClassDocTypes();
		}

		public ICoreObjectList<IClassDocType> GetClassDocTypesForClass(string dataSourceName,
		                                                               long classId)
		{
			var lCollection = GetClassDocTypes(dataSourceName);
			// Scans every cached link on each call and wraps the matches in a new list.
			return new CoreObjectList<IClassDocType>(lCollection.Where(o => o.ClassID == classId));
		}

		public ICoreObjectList<IClassDocType> GetUploadDocumentTypesForUser(ISession session, string dataSourceName, long classId)
		{
			return GetUploadDocumentTypesForUser_NotCached(session, dataSourceName, classId);
		}

		private ICoreObjectList<IClassDocType> GetUploadDocumentTypesForUser_NotCached(ISession session, string dataSourceName, long classId)
		{
			var allDocTypesForClass = GetClassDocTypesForClass(dataSourceName, classId);
			var validDocTypesForClassForUser = new CoreObjectList<IClassDocType>();

			// The foreach casts each element to the concrete ClassDocType, so a link of any other
			// IClassDocType type would throw InvalidCastException. A link is kept only when its
			// document type exists in the data source's document type list and the session's user
			// holds the UploadDocument privilege for it. Because && short-circuits, the privilege
			// check runs second and only when the document type exists.
			foreach( ClassDocType classDocType in allDocTypesForClass )
			{
				if( DataObjectHelper.CoreProviderAccess.DocumentTypeProvider.GetDocumentTypes(dataSourceName).Find(classDocType.DocTypeID) != null &&
				    DataObjectHelper.LegacyWorkView.User_GetDocumentTypePrivileges(session, DocumentPrivilege.UploadDocument,
				                                                                   classDocType.DocTypeID) )
					validDocTypesForClassForUser.Add(classDocType);
			}

			return validDocTypesForClassForUser;
		}

		#endregion
	}
}
