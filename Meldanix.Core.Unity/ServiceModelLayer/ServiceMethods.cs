/*
 * Holds string constants that name service methods, grouped by service into nested classes. Each
 * constant's value is the same text as its own name. As C# constants, the values are compiled into
 * the code that uses them.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Unity.ServiceModelLayer
{
    internal static class ServiceMethods
    {
        #region Print Service Methods

        /// <summary>
        /// Print service method names. Unlike the other groups, this class is not declared static,
        /// though it holds only constants.
        /// </summary>
        internal class PrintService
        {
            /// <summary>
            /// Looks up print queues by a mix of ids and names, beside the unfiltered
            /// GetPrintQueues.
            /// </summary>
            public const String GetPrintQueuesByIdsOrNames = "GetPrintQueuesByIdsOrNames";

            public const String GetPrintQueues = "GetPrintQueues";

            public const String GetPrintFormats = "GetPrintFormats";

            public const String EnqueuePrintRequest = "EnqueuePrintRequest";
        }

        #endregion Print Service Methods

        #region Core Service Methods

        /// <summary>
        /// Core lookup names. Most entity kinds here come in pairs: a ByIdsOrNames variant for
        /// targeted lookups and a plain variant that lists everything.
        /// </summary>
        internal static class CoreService
        {
            //Get Methods

            public const String GetKeywordTypesByIdsOrNames = "GetKeywordTypesByIdsOrNames";

            public const String GetKeywordRecordTypesByIdsOrNames = "GetKeywordRecordTypesByIdsOrNames";

            public const String GetDocumentTypeGroupsByIdsOrNames = "GetDocumentTypeGroupsByIdsOrNames";

            public const String GetNoteTypesByIdsOrNames = "GetNoteTypesByIdsOrNames";

            public const String GetFileTypesByIdsOrNames = "GetFileTypesByIdsOrNames";

            public const String GetUserGroupsByIdsOrNames = "GetUserGroupsByIdsOrNames";

            public const String GetUserGroups = "GetUserGroups";

            public const String GetCurrencyFormatsByIdsOrNames = "GetCurrencyFormatsByIdsOrNames";

            public const String GetKeywordTypes = "GetKeywordTypes";

            public const String GetKeywordRecordTypes = "GetKeywordRecordTypes";

            public const String GetNoteTypes = "GetNoteTypes";

            public const String GetFileTypes = "GetFileTypes";

            public const String GetCurrencyFormats = "GetCurrencyFormats";

            public const String GetDocumentTypeGroups = "GetDocumentTypeGroups";

            /// <summary>
            /// Custom queries and keysets have only the ByIdsOrNames form in this group.
            /// </summary>
            public const String GetCustomQueriesByIdsOrNames = "GetCustomQueriesByIdsOrNames";

            public const String GetKeysetsByIdsOrNames = "GetKeysetsByIdsOrNames";

            // Roles

            public const String GetRolesByIdsOrNames = "GetRolesByIdsOrNames";

            public const String GetRoles = "GetRoles";
        }

        #endregion Core Service Methods

        #region Folder Methods

        /// <summary>
        /// Folder type lookups, again as a ByIdsOrNames and plain pair.
        /// </summary>
        internal static class FolderService
        {
            public const String GetFolderTypesByIdsOrNames = "GetFolderTypesByIdsOrNames";
            public const String GetFolderTypes = "GetFolderTypes";
        }

        #endregion Folder Methods

        #region Gateway Methods

        /// <summary>
        /// Gateway servers have only a ByIdsOrNames lookup.
        /// </summary>
        internal static class GatewayService
        {
            public const String GetGatewayServersByIdsOrNames = "GetGatewayServersByIdsOrNames";
        }
        #endregion Gateway Methods

        #region Scan Format Methods

        /// <summary>
        /// Scan formats have only a full-list lookup. The lowercase string keyword is the same type
        /// as String.
        /// </summary>
        internal static class ScanFormatService
        {
            public const string GetScanFormats = "GetScanFormats";
        }

        #endregion Scan Format Methods

        #region Scan Queue Methods

        /// <summary>
        /// Scan queue lookups as a ByIdsOrNames and plain pair, following the same pattern as the
        /// core service.
        /// </summary>
        internal static class ScanQueueService
        {
            public const String GetScanQueuesByIdsOrNames = "GetScanQueuesByIdsOrNames";
            public const String GetScanQueues = "GetScanQueues";
        }

        #endregion Scan Queue Methods
    }
}
