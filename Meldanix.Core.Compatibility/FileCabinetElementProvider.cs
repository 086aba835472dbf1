/*
 * Produces "FileCabinet" elements from the file cabinets that the session's folder manager
 * exposes, either all of them or those whose ID matches. The ID overload filters by contextID
 * itself and forwards only the empty and ContextNone cases to the object overload, with a null
 * context. The object overload filters by the ID of a Folder context. Both paths therefore build
 * elements from the manager's folder instances rather than from the object passed in.
 */
using System;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;
using Meldanix.Common.Core;

namespace Meldanix.Core.Compatibility
{

    /// <summary>
    /// Serves file cabinets from the folder manager, either all of them or one matched by ID.
    /// </summary>
    internal class FileCabinetElementProvider : ElementProvider
    {
        #region Constants

        private static string[] _collections = new string[] { "fileCabinet" };
        private static string[] _contexts = new string[] { "fileCabinet", GlobalConstants.ContextNone, "" };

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

        /// <summary>
        /// Example: context type "FileCabinet" with ID 7 lowers to "filecabinet" and returns the
        /// cabinets whose ID is 7. "none" with any ID returns all cabinets.
        /// </summary>
        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
        {
            switch (contextType.ToLowerInvariant())
            {
                case "filecabinet":
                    {
                        // Cabinets are matched by scanning the whole list, not by a lookup. An
                        // unknown ID gives an empty list and a duplicate ID gives several
                        // elements.
                        var list = new TelementList();
                        list.Initialize(session, "FileCabinet");
                        foreach (var folder in FolderManager.GetFolderManager(session).FileCabinets)
                        {
                            if (folder.ID == contextID)
                            {
                                // Every branch passes "FileCabinet" to the four-argument
                                // CreateElement, so both overloads build their elements the same
                                // way.
                                ElementProviderUtility<Telement, TelementList>.CreateElement(session, folder, list, "FileCabinet");
                            }
                        }
                        return list;
                    }

                // This label assumes ContextNone is lowercase, since the input is lowered.
                case GlobalConstants.ContextNone:
                case "":
                    return GetElements<Telement, TelementList>(session, contextType, null, properties);


                default:
                    break;
            }

            // Any other context type, including ones not listed in ContextTypes, returns an empty
            // list.
            return ElementProvider.MakeList<TelementList>(session, "FileCabinet");
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
        {
            // This list is returned unchanged for any context type the switch does not handle.
            var list = ElementProvider.MakeList<TelementList>(session, "FileCabinet");
            switch (contextType.ToLowerInvariant())
            {
                case "filecabinet":
                    {
                        // The context must be a Folder. A null context throws when its ID is read.
                        var fc = (Folder)context;
                        foreach (var folder in FolderManager.GetFolderManager(session).FileCabinets)
                        {
                            // Only the ID of the context is used. A Folder whose ID matches no
                            // cabinet yields an empty list.
                            if (folder.ID == fc.ID)
                            {
                                ElementProviderUtility<Telement, TelementList>.CreateElement(session, folder, list, "FileCabinet");
                            }
                        }
                    }
                    break;

                case GlobalConstants.ContextNone:
                case "":
                    // Every cabinet is added in the manager's order, with no ID or context
                    // filtering.
                    foreach (var folder in FolderManager.GetFolderManager(session).FileCabinets)
                    {
                        ElementProviderUtility<Telement, TelementList>.CreateElement(session, folder, list, "FileCabinet");
                    }

                    break;
            }

            return list;
        }

        #endregion // Protected Methods

    }
}
