/*
 * Supplies folder type elements for four kinds of context: all types, the type of one folder, one
 * type by ID, or the types creatable under a folder's type. The ID overload turns the ID into a
 * Folder or FolderType and checks that it exists through Guard. It then passes the object to the
 * object overload, which does the listing. Context names are matched after ToLowerInvariant, and
 * an unknown name gives an empty list from either overload.
 */
using System;
using Meldanix.Common;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Compatibility
{
	internal class FolderTypeElementProvider : ElementProvider
	{
		private static string[] _collections = new string[]{"folderType"};
		private static string[] _contexts = new string[]{"folder", "folderType", "", "none", "creatableFolderTypesForFolder"};

		internal override string[] CollectionTypes
		{
			get
			{
				return FolderTypeElementProvider._collections;
			}
		}

		internal override string[] ContextTypes
		{
			get
			{
				return FolderTypeElementProvider._contexts;
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			string lowerInvariant = contextType.ToLowerInvariant();
			switch (lowerInvariant)
			{
			case "none":
			case "":
				// No lookup is needed here, so the ID is ignored and a null context is passed on.
				return this.GetElements<Telement, TelementList>(session, contextType, null, properties);
			case "folder":
			{
				Folder folder = Folder.FromID(session, contextID);
				Guard.VerifyArgumentNotNull<Folder>(folder, "No Folder with ID: " + contextID.ToString());
				return this.GetElements<Telement, TelementList>(session, contextType, folder, properties);
			}
			case "foldertype":
			{
				// The type is searched by ID in the session's full folder type list; a miss leaves
				// null, which Guard rejects.
				FolderType folderType = FolderType.GetFolderTypes(session).Find(contextID);
				Guard.VerifyArgumentNotNull<FolderType>(folderType, "No FolderType with ID: " + contextID.ToString());
				return this.GetElements<Telement, TelementList>(session, contextType, folderType, properties);
			}
			case "creatablefoldertypesforfolder":
			{
				// Loads the folder the same way as the folder case, but the object overload then
				// lists creatable types instead of the folder's own type.
				Folder folder2 = Folder.FromID(session, contextID);
				Guard.VerifyArgumentNotNull<Folder>(folder2, "No Folder with ID: " + contextID.ToString());
				return this.GetElements<Telement, TelementList>(session, contextType, folder2, properties);
			}
			default:
				return ElementProvider.MakeList<TelementList>(session, "FolderType");
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, object context, ElementProviderProperties properties)
		{
			TelementList result = ElementProvider.MakeList<TelementList>(session, "FolderType");
			string lowerInvariant = contextType.ToLowerInvariant();
			switch (lowerInvariant)
			{
			case "none":
			case "":
				foreach (FolderType element in FolderType.GetFolderTypes(session))
				{
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, element, result);
				}
				break;
			case "folder":
			{
				Folder folder = (Folder)context;
				// Adds exactly one element: the type of the given folder.
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, folder.FolderType, result);
				break;
			}
			case "foldertype":
			{
				FolderType element2 = (FolderType)context;
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, element2, result);
				break;
			}
			case "creatablefoldertypesforfolder":
			{
				Folder folder2 = (Folder)context;
				// Creatable types are asked of the folder's type, not of the folder itself, so two
				// folders of one type give the same list.
				foreach (FolderType element3 in folder2.FolderType.GetCreatableFolderTypes(session))
				{
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, element3, result);
				}
				break;
			}
			}
			return result;
		}
	}
}
