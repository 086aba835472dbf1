/*
 * Supplies folder elements for the folder collection: either the single folder given as context,
 * or the immediate subfolders of a parent folder. The ID overload loads the folder with
 * Folder.FromID and fails through Guard when it is missing. It then hands the loaded object to the
 * object overload, which builds the list. Context names are compared after ToLowerInvariant, so
 * "parentFolder" is matched as "parentfolder".
 */
using System;
using Meldanix.Common;

namespace Meldanix.Core.Compatibility
{
	internal class FolderElementProvider : ElementProvider
	{
		private static string[] _collections = new string[]{"folder"};
		private static string[] _contexts = new string[]{"folder", "parentFolder"};

		internal override string[] CollectionTypes
		{
			get
			{
				return FolderElementProvider._collections;
			}
		}

		internal override string[] ContextTypes
		{
			get
			{
				return FolderElementProvider._contexts;
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			string lowerInvariant = contextType.ToLowerInvariant();
			// Both ID branches load the folder the same way. Only the context name passed on
			// differs, and that name selects the branch in the object overload.
			if (lowerInvariant == "folder")
			{
				Folder folder = Folder.FromID(session, contextID);
				Guard.VerifyArgumentNotNull<Folder>(folder, "No Folder with ID: " + contextID.ToString());
				return this.GetElements<Telement, TelementList>(session, contextType, folder, properties);
			}
			if (!(lowerInvariant == "parentfolder"))
			{
				// Any other context name yields an empty list named Folder rather than an
				// exception.
				return ElementProvider.MakeList<TelementList>(session, "Folder");
			}
			Folder parentFolder = Folder.FromID(session, contextID);
			Guard.VerifyArgumentNotNull<Folder>(parentFolder, "No Folder with ID: " + contextID.ToString());
			return this.GetElements<Telement, TelementList>(session, contextType, parentFolder, properties);
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, object context, ElementProviderProperties properties)
		{
			// The list is created before the context is checked, so an unrecognised context
			// returns it empty.
			TelementList result = ElementProvider.MakeList<TelementList>(session, "Folder");
			string lowerInvariant = contextType.ToLowerInvariant();
			if (lowerInvariant != "folder")
			{
				if (lowerInvariant == "parentfolder")
				{
					// Only the direct SubFolders are added; a folder with no subfolders gives an
					// empty list.
					foreach (Folder element in ((Folder)context).SubFolders)
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, element, result, "Folder");
					}
				}
			}
			else
			{
				Folder element2 = (Folder)context;
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, element2, result, "Folder");
			}
			return result;
		}
	}
}
