namespace Meldanix.Canvas.Services.WorkView
{
	using System;
	using System.Text;
	using System.Web;
	using Meldanix.Common.Core;
	using Meldanix.Common.Canvas;
	using Meldanix.Logging;
	using Meldanix.Providers;
	using Meldanix.Services;
	using Meldanix.Scanning.Pipeline;
	using Meldanix.Scanning.OnBase;
	using Meldanix.Types;
	using Meldanix.Types.Serialization;
	using Meldanix.WorkView;
	using Meldanix.WorkView.Providers;
	using Meldanix.Configuration;
	using FenteLor;
	using Meldanix.Data;
	using Meldanix.WorkView.Core;
	using Meldanix.Core;
	using Meldanix.StateStore;
	using System.Web.Security;
	using System.Security.Principal;
	using Meldanix.Common;
	using System.Net.NetworkInformation;

	/// <summary>
	/// Generic Base class for OnBase Canvas classes to inherit from.  Contains methods to simplify parameter type checking and the retrieval of system values
	/// </summary>
	[ServiceClass(typeof(CanvasProvider), @"WorkView\WorkViewBase")]
	public class WorkViewService : ServiceClassBase
	{
		/// <summary>
		/// Gets an IObject, either from the cache or from the database.
		/// </summary>
		/// <param name="objectID">The ID of the Object to retrieve.</param>
		/// <returns>IObject corresponding to the supplied id.</returns>
		protected IObject GetObject( long objectID )
		{
			// Zero is the default that GetRequestProperty returns when the ID is missing, so it is
			// treated as unspecified.
			if ( objectID == 0 )
			{
				throw new ArgumentException("An ObjectID must be specified.");
			}

			// One cache entry per object, e.g. ID 42 gives "object_42". Once stored, later calls
			// return that instance without going back to the database.
			string cacheKey = "object_" + objectID.ToString();
			if ( Cache[cacheKey] == null ) // Grab from the database if it's not in the cache
			{
				var provider = ServiceProvider.GetRequiredService<IObjectProvider>();
				IObject wvObject = provider.GetObject(Session, objectID, GetObjectFlags.Full);

				// If the provider returns null, the null is stored and the lookup is repeated on
				// the next call.
				Cache[cacheKey] = wvObject;
			}

			// Reads the cache again instead of returning wvObject, so both paths return the cached
			// instance.
			return Cache[cacheKey] as IObject;
		}
		/// <summary>
		/// Gets an IFilter from a request and checks rights
		/// </summary>
		/// <returns>IFilter corresponding to the provided filterid in the soaRequest.</returns>
		protected IFilter GetFilterFromRequestAndValidateAccess()
		{
			var provider = ServiceProvider.GetRequiredService<ISecurityResolverFactory>();
			var resolver = provider.CreateSecurityResolver(Session.DataSourceName, SecurityContext.None);
			// FilterID defaults to 0 when it is absent. The resolver both loads the filter and
			// validates access for the session user.
			return resolver.GetFilterAndValidateAccess(Session.User, GetRequestProperty("FilterID", 0L), default(ModuleType));
		}
		/// <summary>
		/// Gets the currently selected filter from the soaRequest.
		/// </summary>
		/// <returns>IFilter corresponding to the provided filterid in the soaRequest.</returns>
        protected IFilter GetFilterFromRequest()
		{
			var provider = ServiceProvider.GetRequiredService<IFilterProvider>();
            // The key spelling "FilterId" differs from "FilterID" in
            // GetFilterFromRequestAndValidateAccess.
            long filterId = GetRequestProperty("FilterId", 0L);

            return provider.FromID(Session, filterId, false);
		}

		/// <summary>
		/// Returns list of Default Document Types that user can upload
		/// If list is empty then the system property will be used
		/// and if system property is not found then the list stays empty
		/// </summary>
		/// <param name="classID">Class ID for which the Document Types to find out</param>
		/// <returns>List of Document Types with User Privileges</returns>
		private ElementList getDefaultDocumentTypesForClass(long classID)
		{
			// Only Name and DocTypeID are sent, and DocTypeID goes out as "ID".
			var dtSerializer =
				ElementSerializerFactory
				.BuildSerializer<IClassDocType>()
				.AddProperty("Name")
				.AddProperty("DocTypeID")
				.RenameTo("ID")
				.CreateSerializer();
			var classProvider = ServiceProvider.GetRequiredService<IClassProvider>();
			// Copied into a new list so the default type can be added without changing the list
			// the class returned.
			CoreObjectList<IClassDocType> dtList = new CoreObjectList<IClassDocType>(classProvider.FromID(Session, classID).GetUploadDocumentTypesForUser(Session));
			//if classdocList is empty then get the system property DefaultDocType
			//if system property is also blank then leave the list empty
			if (dtList.Count < 1)
			{
				var provider = ServiceProvider.GetRequiredService<ISystemPropertyProvider>();
				string strID = provider.GetDefaultDocType(this.Session.DataSourceName);
				long id = 0;
				// The fallback is used only when the property parses as a long, names an existing
				// document type, and the user may insert into that type. Otherwise the list stays
				// empty.
				if (StringUtils.IsNotNullOrEmpty(strID) && Int64.TryParse(strID, out id)
				&& DocumentType.FromID(this.Session, id) != null &&
				User.GetDocumentTypePrivileges(this.Session, DocumentPrivilege.AllowInsert, id))
				{
					rmclassdoctype doctype = new rmclassdoctype();
					doctype.classid = classID;
					doctype.itemtypenum = id;
					// Sequence 0 and class doc type ID 0 mark a synthetic entry that is not stored
					// for the class.
					doctype.sequenceid = 0;
					doctype.cidtid = 0;//There is no class doc type id for a folder
					Meldanix.WorkView.Core.ClassDocType defaultDocType = new Meldanix.WorkView.Core.ClassDocType(Session.DataSourceName, doctype, ServiceProvider.GetRequiredService<Meldanix.Providers.IDocumentTypeProvider>());
					dtList.Add(defaultDocType);
				}
			}
			return dtSerializer.CreateElementList(dtList);
		}
		[ServiceMethod("GetClassMappedKeywordForObject")]
		[ServiceParameter("ClassID", true, Direction = ServiceParameterDirection.In)]
		[ServiceParameter("ObjectID", true, Direction = ServiceParameterDirection.In)]
		[ServiceParameter("DocTypeID", false, Direction = ServiceParameterDirection.In)]
		[ServiceParameter("GetDefaultDocumentTypes", false, Direction = ServiceParameterDirection.In)]
		[ServiceParameter("GetDTADocTypeIDs", false, Direction = ServiceParameterDirection.In)]
		[ServiceParameter("GetDefaultKeywordValues", false, Direction = ServiceParameterDirection.In)]
		[ServiceParameter("DefaultDocumentTypes", false, Direction = ServiceParameterDirection.Out)]
		[ServiceParameter("DTADocTypeIDs", false, Direction = ServiceParameterDirection.Out)]
		[ServiceParameter("DefaultKeywordValues", false, Direction = ServiceParameterDirection.Out)]
		[ServiceParameter("DefaultDocTypeUsed", false, Direction = ServiceParameterDirection.Out)]
		[ServiceParameter("KeywordValues", true, Direction = ServiceParameterDirection.Out)]
		private void GetClassMappedKeywordForObject()
		{
			EnsureValidSession();
			// A missing ClassID or ObjectID defaults to 0, and these IDs are passed to the
			// providers without checks.
			long classID = GetRequestProperty("ClassID", 0);
			long objectID = GetRequestProperty("ObjectID", 0);
			long docTypeID = GetRequestProperty("DocTypeID", 0);
			bool getDTAdocTypeIDs = GetRequestProperty("GetDTADocTypeIDs", false);
			bool getDefKeywordValues = GetRequestProperty("GetDefaultKeywordValues", false);
			bool getDefDocTypes = GetRequestProperty("GetDefaultDocumentTypes", false);
			IClass clazz = ServiceProvider.GetRequiredService<IClassProvider>().FromID(Session, classID);
			// Fetched before the branches because it supplies the fallback document type further
			// down.
			ICoreObjectList<IClassDocType> uploadDocs = clazz.GetUploadDocumentTypesForUser(Session);
			if (getDefDocTypes)
			{
				SoaResponse.AddParameter("DefaultDocumentTypes", this.getDefaultDocumentTypesForClass(classID));
			}
			// -- The the class' DocType Associations (DTAs)
			if (getDTAdocTypeIDs)
			{
				var provider = ServiceProvider.GetRequiredService<IDocTypeAssociationProvider>();
				StringBuilder sb = new StringBuilder();
				foreach (IDocTypeAssociation dtA in provider.GetDocTypeAssociationsForClass(Session.DataSourceName, clazz.ID))
				{
					// Only associations made by keyword criteria are listed. For IDs 5 and 9 the
					// result is "5,9", and with no matches it is an empty string.
					if (dtA.Type == AssociationType.ByKeywordCriteria)
					{
						sb.Append(dtA.DocTypeID);
						sb.Append(",");
					}
				}
				if (sb.Length > 0)
				{
					// Runs only when at least one ID was appended, so an empty builder is never
					// shortened.
					sb.Length--; // remove trailing ","
				}
				SoaResponse.AddParameter("DTADocTypeIDs", sb.ToString());
			}

			// -- Get the WVObject so that we can get its keyword values
			var objectProvider = ServiceProvider.GetRequiredService<IObjectProvider>();
			// Unlike GetObject, this path does not use the cache.
			IObject wvObject = objectProvider.GetObject( Session, clazz, objectID, GetObjectFlags.Full);

			// -- Get the Object's keyword values mapped based on the specified (or default) Class' DocType Association
			//    otherwise we should use the DefaultAttributeKeyTypeMap on the Class
			var clsKWs = new Element("Keywords");
			if (wvObject != null)
			{
				// With no DocTypeID in the request, the first upload type is used, and
				// DefaultDocTypeUsed tells the caller which one was chosen.
				if (docTypeID == 0 && uploadDocs.Count > 0)
				{
					docTypeID = uploadDocs[0].DocTypeID;
					SoaResponse.AddParameter("DefaultDocTypeUsed", docTypeID);
				}
				if (docTypeID != 0)
				{
					// Find the DTA for the specified DocType
					var dtaProvider = ServiceProvider.GetRequiredService<IDocTypeAssociationProvider>();
					IDocTypeAssociation dtAssoc = null;
					foreach (IDocTypeAssociation dta in dtaProvider.GetDocTypeAssociationsForClass(Session.DataSourceName, clazz.ID))
					{
						// Only the first association for the document type is used.
						if (dta.DocTypeID == docTypeID)
						{
							dtAssoc = dta;
							break;
						}
					}
					// Get the keyword values for the object based on the DTA
					if (dtAssoc != null)
					{
						var keywordData = dtAssoc.CreateDocKeywordData(Session, wvObject);

						foreach (EFormData eformData in keywordData)
						{
							// Keys take the form "k" plus the keyword ID, e.g. "k17". A repeated
							// ID keeps the last value.
							clsKWs["k" + eformData.ID.ToString()] = eformData.Value;
						}
					}
				}
				if (getDefKeywordValues)
				{
					Element defKeywords = new Element("Keywords");

					var provider = ServiceProvider.GetRequiredService<IAttributeKeyTypeMapProvider>();
					// If the class has no usable default map, the provider result is null and an
					// empty Keywords element is returned.
					var map = provider.FromID(Session.DataSourceName, clazz.DefaultAttributeKeyTypeMap);

					if (map != null)
					{
						var keywordData = map.CreateDocKeywordData(Session, wvObject);
						foreach (EFormData eformData in keywordData)
						{
							defKeywords["k" + eformData.ID.ToString()] = eformData.Value;
						}
					}

					SoaResponse.AddParameter("DefaultKeywordValues", defKeywords);
				}
			}
			// Always added because KeywordValues is required. When the object or association is
			// missing, the element is empty.
			SoaResponse.AddParameter("KeywordValues", clsKWs);
		}
	}
}
