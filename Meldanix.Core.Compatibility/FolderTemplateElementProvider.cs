/*
 * Lists every folder template for the session, whatever context is requested. The ID overload
 * passes a null context to the object overload. That overload ignores both the context type and
 * the context and adds one element per template returned by FolderTemplate.GetFolderTemplates.
 */
using System;
using Meldanix.Common;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Compatibility
{
	internal class FolderTemplateElementProvider : ElementProvider
	{
		private static string[] _collections = new string[]{"folderTemplate"};
		/// <summary>
		/// Both the empty string and "none" are registered, and neither value changes the result.
		/// </summary>
		private static string[] _contexts = new string[]{"", "none"};

		internal override string[] CollectionTypes
		{
			get
			{
				return FolderTemplateElementProvider._collections;
			}
		}

		internal override string[] ContextTypes
		{
			get
			{
				return FolderTemplateElementProvider._contexts;
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			return this.GetElements<Telement, TelementList>(session, contextType, null, properties);
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, object context, ElementProviderProperties properties)
		{
			// The list is built with Activator and named FolderTemplateCollection through
			// ICompatibleElementList.Initialize rather than through MakeList.
			TelementList result = Activator.CreateInstance<TelementList>();
			((ICompatibleElementList)result).Initialize(session, "FolderTemplateCollection");
			DataObjectListBase<FolderTemplate> folderTemplates = FolderTemplate.GetFolderTemplates(session);
			foreach (FolderTemplate element in folderTemplates)
			{
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, element, result);
			}
			return result;
		}
	}
}
