/*
 * Maps folder operations onto service requests. Each method creates a "Folders\\..." request, sets
 * its parameters and executes it through the shared client. It then turns the named response
 * element or list into Folder, Document or FolderType objects, using deserializers bound to the
 * application. Keyword packages and folder queries are serialized into request parameters before
 * sending. The folder type lookups delegate to the base-class GetList and GetPartialList helpers.
 * The single-folder query reuses the list query through the interface.
 */
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
	internal class FolderServiceAccess : ServiceAccessBase, IFolderServiceAccess
	{
		public FolderServiceAccess(Application application, UnityServiceClient serviceClient) : base( application, serviceClient )
		{
		}

		#region IFolderServiceAccess interface

		void IFolderServiceAccess.AddDocument(long folderID, long documentID)
		{
			// Parameter names here are lowercase ("folderID", "documentID"), while
			// ApplyKeywordChanges uses "FolderID", so each operation's names are kept exactly as
			// written.
			var request = ServiceClient.CreateRequest( "Folders\\AddDocument" );
			request.AddParameter( "folderID", folderID );
			request.AddParameter( "documentID", documentID );
			ServiceClient.Execute( request );
		}

		/// <summary>
		/// Serializes the package into "ModPackage" and returns the folder deserialized from the
		/// response's "Folder" element.
		/// </summary>
		Folder IFolderServiceAccess.ApplyKeywordChanges(long folderID, KeywordModificationPackage package)
		{
			var request = ServiceClient.CreateRequest( "Folders\\ApplyKeywordChanges" );
			request.AddParameter( "FolderID", folderID );
			request.AddParameter( "ModPackage", new KeywordModificationPackageSerializer().Serialize( package ) );
			var response = ServiceClient.Execute( request );
			return new FolderDeserializer( this.Application ).Deserialize( response.Parameters.AccessElement( "Folder" ) as Element );
		}

		/// <summary>
		/// The privilege is sent as its long value, and the "IsAllowed" response value is converted
		/// with Convert.ToBoolean.
		/// </summary>
		bool IFolderServiceAccess.CanI(long folderTypeID, FolderTypePrivileges privilege)
		{
			var request = ServiceClient.CreateRequest( "Folders\\CheckFolderTypePermission" );
			request.AddParameter( "FolderTypeID", folderTypeID );
			request.AddParameter( "PrivilegeFlags", (long)privilege );
			var response = ServiceClient.Execute( request );
			return ( System.Convert.ToBoolean( response[ "IsAllowed" ] ) );
		}

		/// <summary>
		/// Both CreateFolder overloads call the same operation and read the lowercase "folder"
		/// element; this overload sends no keyword package.
		/// </summary>
		Folder IFolderServiceAccess.CreateFolder(long folderTypeID, long parentFolderID)
		{
			var request = ServiceClient.CreateRequest( "Folders\\CreateFolder" );
			request.AddParameter( "typeID", folderTypeID );
			request.AddParameter( "parentID", parentFolderID );
			Element resultElement = ServiceClient.Execute( request ).Parameters.AccessElement( "folder" ) as Element;
			return new FolderDeserializer( this.Application ).Deserialize( resultElement );
		}

		/// <summary>
		/// Reads the type and parent from the properties object, so FolderType and ParentFolder
		/// must be set. It also adds the serialized keyword package as "ModPackage".
		/// </summary>
		Folder IFolderServiceAccess.CreateFolder(NewFolderProperties newfolderProperties)
		{
			var request = ServiceClient.CreateRequest( "Folders\\CreateFolder" );
			request.AddParameter( "typeID", newfolderProperties.FolderType.ID );
			request.AddParameter( "parentID", newfolderProperties.ParentFolder.ID );
			request.AddParameter( "ModPackage", new KeywordModificationPackageSerializer().Serialize( newfolderProperties.Package ) );
			Element resultElement = ServiceClient.Execute( request ).Parameters.AccessElement( "folder" ) as Element;
			return new FolderDeserializer( this.Application ).Deserialize( resultElement );
		}

		void IFolderServiceAccess.DeleteFolder(long folderID)
		{
			var request = ServiceClient.CreateRequest( "Folders\\DeleteFolder" );
			request.AddParameter( "folderID", folderID );
			ServiceClient.Execute( request );
		}

		/// <summary>
		/// The query is serialized before being added, and maxFolders and retrieveKeywords are
		/// passed through as given. Results are read from the "results" list.
		/// </summary>
		FolderList IFolderServiceAccess.ExecuteFolderQuery(FolderQuery qry, long maxFolders, bool retrieveKeywords)
		{
			var request = ServiceClient.CreateRequest( "Folders\\ExecuteFolderQuery" );
            var serializerFolderQuery = new FolderQuerySerializer().Serialize( qry );
			request.AddParameter( "query", serializerFolderQuery );
			request.AddParameter( "maxFolders", maxFolders );
			request.AddParameter( "retrieveKeywords", retrieveKeywords );
			var resultList = ServiceClient.Execute( request ).Parameters.AccessList( "results" ) as ElementList;
			return new FolderDeserializer( this.Application ).DeserializeList( resultList );
		}

		/// <summary>
		/// Looks up one folder with a query whose range starts and ends at folderID and a limit of
		/// 1. It returns null when the list comes back empty instead of throwing.
		/// </summary>
		Folder IFolderServiceAccess.ExecuteFolderQuery(long folderID, bool retrieveKeywords)
		{
            FolderQuery folderQuery = new FolderQuery( this.Application );
			folderQuery.AddFolderRange( folderID, folderID );
			// The call goes through the interface because the list overload is an explicit
			// implementation and cannot be called as a plain member of this.
			FolderList folders = (this as IFolderServiceAccess).ExecuteFolderQuery( folderQuery, 1, retrieveKeywords );
			Folder folder = null;
			if( folders.Count > 0 )
			{
				folder = folders[ 0 ];
			}
			return folder;
		}

		FolderList IFolderServiceAccess.GetChildFolders(long folderID)
		{
			var request = ServiceClient.CreateRequest( "Folders\\GetChildFolders" );
			request.AddParameter( "folderID", folderID );
			var resultList = ServiceClient.Execute( request ).Parameters.AccessList( "Folders" ) as ElementList;
			return new FolderDeserializer( this.Application ).DeserializeList( resultList );
		}

		DocumentList IFolderServiceAccess.GetDocuments(long folderID)
		{
			var request = ServiceClient.CreateRequest( "Folders\\GetDocuments" );
			request.AddParameter( "folderID", folderID );
			var resultList = ServiceClient.Execute( request ).Parameters.AccessList( "Documents" ) as ElementList;
			return new DocumentDeserializer( this.Application ).DeserializeList( resultList );
		}

		FolderList IFolderServiceAccess.GetFileCabinets()
		{
			var request = ServiceClient.CreateRequest( "Folders\\GetFileCabinets" );
			var resultList = ServiceClient.Execute( request ).Parameters.AccessList( "FileCabinets" ) as ElementList;
			return new FolderDeserializer( this.Application ).DeserializeList( resultList );
		}

		FolderList IFolderServiceAccess.GetFoldersForDocument(long documentID)
		{
			var request = ServiceClient.CreateRequest( "Folders\\GetFoldersForDocument" );
			request.AddParameter( "DocumentID", documentID );
			var resultList = ServiceClient.Execute( request ).Parameters.AccessList( "Folders" ) as ElementList;
			return new FolderDeserializer( this.Application ).DeserializeList( resultList );
		}

		/// <summary>
		/// Fetches only the folder types that match the given IDs or names, using the same
		/// deserializer as GetFolderTypes.
		/// </summary>
		FolderTypeList IFolderServiceAccess.GetFolderTypesByIdsOrNames(ICollection<long> ids, ICollection<string> names)
		{
			return GetPartialList<Unity.FolderType, FolderTypeList>( "Folders\\GetFolderTypesByIdsOrNames", ids, names, new FolderTypeDeserializer( this.Application ) );
		}

		FolderTypeList IFolderServiceAccess.GetFolderTypes()
		{
			// Returns the full folder type list through the base-class helper.
			return GetList<FolderType, FolderTypeList>( "Folders\\GetFolderTypes", new FolderTypeDeserializer( this.Application ), false );
		}

		/// <summary>
		/// Mirrors AddDocument and uses the same lowercase folderID and documentID parameter names.
		/// </summary>
		void IFolderServiceAccess.RemoveDocument(long folderID, long documentID)
		{
			var request = ServiceClient.CreateRequest( "Folders\\RemoveDocument" );
			request.AddParameter( "folderID", folderID );
			request.AddParameter( "documentID", documentID );
			ServiceClient.Execute( request );
		}

		#endregion
	}
}
