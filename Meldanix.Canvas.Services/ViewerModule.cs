using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using Meldanix.Core;
using Meldanix.Core.Canvas;
using Meldanix.Core.Workflow;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Common;
using Meldanix.Foldering;
using Meldanix.Core.Foldering;
using FenteLor;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Class that manages document viewing functionality
    /// </summary>
    internal class ViewerModule : Meldanix.Core.Canvas.Module
    {
        private readonly Meldanix.Types.Response _response = null;
        protected Meldanix.Types.Response Response
        {
            get { return this._response; }
        }

        /// <summary>
        /// Constructs a viewer module
        /// </summary>
        /// <param name="session">The Meldanix.Core.Session to use</param>
        /// <remarks>The session must be valid in order
        /// to use this module</remarks>
        public ViewerModule(Meldanix.Types.Response response, Session session) : base(session)
        {
            this._response = response;
        }

        /// <summary>
        /// Determines whether or not a user has the necissary rights to override privileges
        /// </summary>
        public bool HasDocViewOverridePrivileges(long documentId, bool isViewedInWorkflow)
        {
            // Looked up with the same flags used elsewhere in this module; a missing document
            // yields null and the method reports no privilege rather than throwing.
            Meldanix.Core.Document doc = DocumentHelper.GetDocument(this.Session, documentId, true, false);

            if (doc == null)
                return false;

            //determine if the user has the correct privildges
            bool result = PermissionHelper.HasPrivilege(this.Session, typeof(DocumentPrivilege).FullName, DocumentPrivilege.ModifyKeywords.ToString(), doc);

            //determine if the user has privilege override privs, only if location is viewed in Workflow
            if (!result && isViewedInWorkflow && this.Session.Security.IsDocumentPrivilegeOverridden(doc.ID, DocumentPrivilege.ModifyKeywords))
                result = FlagUtility.IsFlagSet(User.GetOverridableDocumentPrivilegesForUserGroup(this.Session), DocumentPrivilege.ModifyKeywords);

            return result;
        }

        /// <summary>
        /// Writes "TypeID" and, for a resolvable target, "Privileges" to the response; an
        /// unresolvable document or folder handle writes TypeID -1 and returns without privileges.
        /// </summary>
        public void AddOverridePrivilegesToResponse(string typeName, bool isHandleID, long id)
        {
            long resolvedID;
            Type t = null;
            ElementList l = null;

            ConcurrentDictionary<long, Types.ElementList> overrideCache;
            bool isTypeCheck = false;
            Document doc = null;
            if (typeName.Equals(typeof(DocumentPrivilege).FullName, StringComparison.Ordinal))
            {
                t = typeof(DocumentPrivilege);

                if (isHandleID)
                {
                    // NOTE: THIS HAS BEEN FIXED TO ACCOUNT FOR NON-EXISTENT DOCS HANDLES AND ID'S
                    // Since we'll get zero when doc doesn't exist, we need to change this to -1 when
                    // we are looking at docs
                   long realID =  id == 0 ? -1 : id;
                   // Passing -1 instead of 0 keeps a zero handle from resolving to some real
                   // document; the null result then takes the invalid-document branch below.
                   doc = DocumentHelper.GetDocument(this.Session, realID, true, false);
                    if (doc != null)
                    {
                        // Document results are cached by document ID, separately from type-level
                        // results, so the same number used as a document ID and as a type ID never
                        // shares an entry.
                        overrideCache = this.getOverrideCache(CacheKey.CanvasViewerDocumentOverridePrivileges);
                        resolvedID = doc.ID;
                        Response.AddParameter("TypeID", doc.DocumentTypeID);
                    }
                    else // invalid Doc
                    {
                        Response.AddParameter("TypeID", -1L);
                        return;
                    }
                }
                else
                {
                    // This is "hack" for canvas to save calls to server. Essentially we can say if we aren't using an actual doc/folder then we're doing a trustee privilege check.
                    isTypeCheck = true;
                    // Here the id is taken as a document type ID, and privileges are computed with
                    // the type check instead of against a document.
                    overrideCache = this.getOverrideCache(CacheKey.CanvasViewerDocumentOverrideTypePrivileges);
                    resolvedID = id;
                    Response.AddParameter("TypeID", resolvedID);
                }
            }
            else if (typeName.Equals(typeof(FolderPrivilege).FullName, StringComparison.Ordinal))
            {
                // Folder privileges are always checked at the folder-type level, even when a
                // folder handle is given.
                isTypeCheck = true;
                overrideCache = this.getOverrideCache(CacheKey.CanvasViewerFolderOverridePrivileges);
                t = typeof(FolderPrivilege);
                if (isHandleID)
                {
                    Folder f = Folder.FromID(this.Session, id);
                    if (f != null)
                    {
                        // The cache key becomes the folder type ID, so every folder of one type
                        // shares a cached entry.
                        resolvedID = f.FolderType.ID;
                    }
                    else // invalid folder
                    {
                        Response.AddParameter("TypeID", -1L);
                        return;
                    }
                }
                else
                {
                    resolvedID = id;
                }
                Response.AddParameter("TypeID", resolvedID);
            }
            else
            {
                // Only the two full type names compared above are accepted; anything else fails
                // before a cache is touched.
                throw new ArgumentException("Invalid type. Must be either \"Meldanix.Common.Core.DocumentPrivilege\" or \"Meldanix.Common.Core.FolderPrivilege\"", "Type");
            }

            // Values we need:
            //    Privilege Name
            //    Privilege flag

            if (!overrideCache.TryGetValue(resolvedID, out l))
            {
                l = new ElementList("p");

                // One element per enum name: "k" holds the name and "v" whether it is granted.
                foreach (string name in Enum.GetNames(t))
                {
                    try
                    {
                        Meldanix.Types.Element e = new Meldanix.Types.Element();

                        if (isTypeCheck) 
                            e["v"] = PermissionHelper.HasTypePrivilege(Session, typeName, name, resolvedID);
                        else
                            e["v"] = PermissionHelper.HasPrivilege(Session, typeName, name, doc);

                        e["k"] = name;

                        l.Add(e);
                    }
                    catch (ArgumentException)
                    {
                        //could be trying to determine display privileges for a trustee other that _Everyone
                    }
                    catch (InvalidOperationException)
                    {
                        //could not locate the DataProviderAuthorizationObject for the user
                        // this most likely is because the trustee has no rights to the trustee privileges requested
                    }
                }
                // If another request cached this ID first, TryAdd keeps that list; this request
                // still returns its own, equivalent one.
                overrideCache.TryAdd(resolvedID, l);
            }

            Response.AddParameter("Privileges", l);
        }

        /// <summary>
        /// Returns the per-session dictionary for the key, creating and storing an empty one on
        /// first use so later calls share it.
        /// </summary>
        private ConcurrentDictionary<long, Types.ElementList> getOverrideCache(CacheKey key)
        {
            ConcurrentDictionary<long, Types.ElementList> overrideCache;
            this.Session.Cache.TryAddItem(key, () => { return new ConcurrentDictionary<long, Types.ElementList>(); }, out overrideCache);
            return overrideCache;
        }
    }
}
