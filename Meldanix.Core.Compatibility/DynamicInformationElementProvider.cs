/*
 * Lists the document type relationships of a folder type as "DynamicInformation" elements. They
 * are reached either from a folder, through its FolderType, or from a folder type directly. The ID
 * overload resolves the ID through Folder.FromID or the session's folder type list. It passes each
 * lookup result through Guard before delegating to the object overload. The object overload
 * unwraps the context with Get and emits one element per DocumentTypeRelationship.
 */
using System;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;
using Meldanix.Common.Core;

namespace Meldanix.Core.Compatibility
{
    internal class DynamicInformationElementProvider : ElementProvider
    {
        #region Constants

        private static string[] _collections = new string[] { "dynamicInformation" };
        /// <summary>
        /// The switches match these case-insensitively, as "folder" and "foldertype".
        /// </summary>
        private static string[] _contexts = new string[] { "folder", "folderType" };

        #endregion // Constants

        #region Protected Methods

        internal override string[] CollectionTypes
        {
            get {
                return _collections;
            }
        }

        internal override string[] ContextTypes
        {
            get {
                return _contexts;
            }
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
        {
            switch (contextType.ToLowerInvariant())
            {
                case "folder":
                    {
                        Folder folder = Folder.FromID(session, contextID);
                        // The message carries the ID, so a failed lookup names what was requested.
                        Meldanix.Common.Guard.VerifyArgumentNotNull(folder, "No Folder exists for ID: " + contextID);
                        return GetElements<Telement, TelementList>(session, contextType, folder, properties);
                    }

                case "foldertype":
                    {
                        // Folder types are searched by ID within the full set for the session.
                        FolderType folderType = FolderType.GetFolderTypes(session).Find(contextID);
                        Meldanix.Common.Guard.VerifyArgumentNotNull(folderType, "No FolderType exists for ID: " + contextID);
                        return GetElements<Telement, TelementList>(session, contextType, folderType, properties);
                    }
            }

            // Other context types return an empty list.
            return new TelementList();
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
        {
            // The list is named "DynamicInformation", although each element is built from a
            // DocumentTypeRelationship.
            var list = ElementProvider.MakeList<TelementList>(session, "DynamicInformation");

            switch (contextType.ToLowerInvariant())
            {
                case "folder":
                    {
                        Folder folder = Get<Folder>(context);
                        // A folder and its own folder type give the same elements, since this
                        // branch reads folder.FolderType.DocumentTypeRelationships.
                        foreach (DocumentTypeRelationship dtRelationship in folder.FolderType.DocumentTypeRelationships)
                        {
                            ElementProviderUtility<Telement, TelementList>.CreateElement(session, dtRelationship, list);
                        }
                    }
                    break;

                case "foldertype":
                    {
                        FolderType folderType = Get<FolderType>(context);
                        foreach (DocumentTypeRelationship dtRelationship in folderType.DocumentTypeRelationships)
                        {
                            ElementProviderUtility<Telement, TelementList>.CreateElement(session, dtRelationship, list);
                        }
                    }
                    break;
            }

            // Unmatched context types return the initialized empty list.
            return list;
        }

        #endregion // Protected Methods
    }
}
