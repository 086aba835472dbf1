/*
 * Exposes the file types of the session's data source as "FileType" elements, either one by ID or
 * all of them. The ID overload finds the file type in the list from GetFileTypesForSystem, checks
 * it with Guard and delegates to the object overload. The none and empty context types delegate
 * with a null context, so the object overload enumerates the whole list.
 */
using System;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Public;
using FenteLor;
using Meldanix.Common.Core;

namespace Meldanix.Core.Compatibility
{
    internal class FileTypeElementProvider : ElementProvider
    {
        #region Constants

        private static string[] _collections = new string[] { "fileType" };
        /// <summary>
        /// The switches below match these context types case-insensitively; any listed type without
        /// a case there produces an empty list.
        /// </summary>
        private static string[] _contexts = new string[] { "fileType", GlobalConstants.ContextNone, "", "catalog"};
        
        #endregion // Constants

        #region Protected Methods

        internal override string[] CollectionTypes
        {
            get
            {
                return _collections;
            }
        }

        internal override string[] ContextTypes
        {
            get
            {
                return _contexts;
            }
        }


        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
        {
            switch (contextType.ToLowerInvariant())
            {
                case "filetype":
                    {
                        FileType fileType = FileType.GetFileTypesForSystem(session.DataSourceName).Find(contextID);
                        Meldanix.Common.Guard.VerifyArgumentNotNull(fileType, "No FileType with ID: " + contextID);
                        return GetElements<Telement, TelementList>(session, contextType, fileType, properties);
                    }
                case "none":
                case "":
                    {
                        return GetElements<Telement, TelementList>(session, contextType, null, properties);
                    }
            }

            // Unmatched context types return an empty "FileType" list.
            return MakeList<TelementList>(session, "FileType");
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
        {
            var list = new TelementList();
            list.Initialize(session, "FileType");
            switch (contextType.ToLowerInvariant())
            {
                case "filetype":
                    {
                        FileType fileType = Get<FileType>(context);
                        ElementProviderUtility<Telement, TelementList>.CreateElement(session, fileType, list);
                    }
                    break;
                // This switch matches the none constant, whereas the ID overload matches the
                // literal "none"; both also accept the empty string.
                case GlobalConstants.ContextNone:
                case "":
                    {
                        // File types are fetched through GetFileTypesForSystem on each call and
                        // added in the order returned.
                        foreach (FileType fileType in FileType.GetFileTypesForSystem(session.DataSourceName))
                        {
                            ElementProviderUtility<Telement, TelementList>.CreateElement(session, fileType, list);
                        }
                    }
                    break;

            }
            // Other context types leave the list empty.
            return list;
        }

        #endregion //Protected Methods
    }
}
