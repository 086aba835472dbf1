/*
 * Produces document elements for three kinds of context: a single document, all documents in a
 * folder, or the documents a folder template yields for a given folder. The ID overload turns the
 * context ID into a Document, Folder or FolderTemplate and delegates to the object overload, which
 * builds the list. The folder-template case needs a second ID, the folder, supplied through
 * properties.FolderID. This is because FolderTemplate.GetDocuments is called with both the session
 * and that folder.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;
using Meldanix.Workflow;

namespace Meldanix.Core.Compatibility
{
    internal class DocumentElementProvider : ElementProvider
    {
        #region Constants

        private static string[] _collections = new string[] { "Document" };
        private static string[] _contexts = new string[] { "Document", "Folder", "FolderTemplate" };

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
                case "document":
                    {
                        Document document = Document.FromID(session, contextID);
                        return GetElements<Telement, TelementList>(session, contextType, document, properties);
                    }

                case "folder":
                    {
                        Folder folder = Folder.FromID(session, contextID);
                        return GetElements<Telement, TelementList>(session, contextType, folder, properties);
                    }

                case "foldertemplate":
                    {
                        // Folder templates are looked up by data source name, unlike documents and
                        // folders, which are loaded through the session.
                        FolderTemplate folderTemplate = FolderTemplate.GetFolderTemplates(session.DataSourceName).Find(contextID);
                        return GetElements<Telement, TelementList>(session, contextType, folderTemplate, properties);
                    }
            }

            // Unmatched context types return an empty "Document" list.
            return ElementProvider.MakeList<TelementList>(session, "Document");
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
        {
            var list = ElementProvider.MakeList<TelementList>(session, "Document");

            switch (contextType.ToLowerInvariant())
            {
                case "document":
                    {
                        // A null document gives an empty list; a non-Document context throws on
                        // the cast.
                        Document document = (Document)context;
                        if(document != null)
                        {
                            ElementProviderUtility<Telement, TelementList>.CreateElement(session, document, list);
                        }
                    }
                    break;

                case "folder":
                    {
                        Folder folder = (Folder)context;
                        if (folder != null)
                        {
                            // The using block disposes the result set when the loop ends,
                            // including when CreateElement throws partway through.
                            using (DocumentResults documentResults = folder.GetDocuments())
                            {
                                foreach (Document document in documentResults)
                                {
                                    ElementProviderUtility<Telement, TelementList>.CreateElement(session, document, list);
                                }
                            }
                        }
                    }
                    break;

                case "foldertemplate":
                    {
                        FolderTemplate folderTemplate = (FolderTemplate)context;
                        // This check runs before the template null check, so a missing FolderID
                        // throws even when no template was found.
                        if (properties == null || !properties.FolderID.HasValue)
                        {
                            throw new InvalidOperationException("No FolderID in properties.");
                        }
                        if (folderTemplate != null)
                        {
                            Meldanix.Common.Guard.VerifyArgumentNotNull(properties.FolderID, "Folder ID does not exist for this Elements call");
                            // properties.FolderID names the folder the template is applied to,
                            // which is distinct from the template ID passed as contextID.
                            Folder folder = Folder.FromID(session, properties.FolderID.Value);
                            Meldanix.Common.Guard.VerifyArgumentNotNull(folder, "Folder does not exist with ID " + properties.FolderID.Value);
                            // One element is added per document the template returns for that
                            // folder, in the order GetDocuments yields them.
                            foreach (Document document in folderTemplate.GetDocuments(session, folder))
                            {
                                ElementProviderUtility<Telement, TelementList>.CreateElement(session, document, list);
                            }
                        }
                    }
                    break;
            }

            // The document, folder and template cases all add nothing when their context is null
            // and return the empty list, apart from the FolderID requirement above.
            return list;
        }

        #endregion // Protected Methods
    }

}
