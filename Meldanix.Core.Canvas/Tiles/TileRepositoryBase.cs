/*
 * Maps each TileType to the tile class that serves it and builds tiles from stored ITile data by
 * reflection. The static constructor fills the map once. CreateUninitialized looks up the class
 * and constructs it with the data as the only constructor argument. CreateAndInitialize then runs
 * Initialize with the repository's session and, on failure, logs the error and marks any
 * constructed tile invalid. IsTileLarge reads the same map to decide whether a tile type is a list
 * tile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Common.Core.Canvas;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// Base class for all repositories that serve tiles
    /// </summary>
    public abstract class TileRepositoryBase
    {
        /// <summary>
        /// Set once in the constructor and shared with derived repositories through the Session and
        /// TileDataAccess properties.
        /// </summary>
        private readonly Session _session;
        private readonly TileDataAccess _tileDataAccess;

        /// <summary>
        /// Mapping from tile type to tile implementation name.
        /// </summary>
        public static Dictionary<TileType, Type> TileTypeToClassMap { get; private set; }

        #region CreateTile dependency  
        /// <summary>
        /// Returns the application session
        /// </summary>
        protected Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// The TileDataAccess object used for communicating with the database.
        /// </summary>
        protected TileDataAccess TileDataAccess
        {
            get { return _tileDataAccess; }
        }
        #endregion

        /// <summary>
        /// Static constructor to initialize mapping
        /// </summary>
        static TileRepositoryBase()
        {
            // Every TileType that can be loaded must be registered here, or CreateUninitialized
            // throws. The indexer assignments below overwrite instead of throwing, so registering
            // a type twice keeps the last class.
            TileTypeToClassMap = new Dictionary<TileType, Type>
            {[TileType.HardLinked] = typeof(HardLinkedTile)};
            TileTypeToClassMap[TileType.MailBoxListTile] = typeof(MailBoxListTile);
            TileTypeToClassMap[TileType.FullTextSearchTile] = typeof(FullTextSearchTile);

            TileTypeToClassMap[TileType.DocumentCommandTile] = typeof(DocumentCommandTile);
            TileTypeToClassMap[TileType.FormCommandTile] = typeof(FormCommandTile);
            TileTypeToClassMap[TileType.ShowLayoutCommandTile] = typeof(ShowLayoutCommandTile);

            TileTypeToClassMap[TileType.FavoriteListTile] = typeof(FavoriteListTile);
            TileTypeToClassMap[TileType.WorkflowListTile] = typeof(WorkflowListTile);
            TileTypeToClassMap[TileType.FormListTile] = typeof(FormListTile);
            TileTypeToClassMap[TileType.FolderListTile] = typeof(FolderListTile);
            TileTypeToClassMap[TileType.DocumentTaskListTile] = typeof(DKTListTile);

            TileTypeToClassMap[TileType.FolderCommandTile] = typeof(FolderCommandTile);
            TileTypeToClassMap[TileType.CustomQueryListTile] = typeof(CustomQueryListTile);
            TileTypeToClassMap[TileType.CustomQueryRecordTile] = typeof(CustomQueryTile);
            TileTypeToClassMap[TileType.EnvelopeTile] = typeof(EnvelopeTile);
            TileTypeToClassMap[TileType.EnvelopeListTile] = typeof(EnvelopeListTile);
            TileTypeToClassMap[TileType.WorkFlowAutoFeedQueueTile] = typeof(WorkFlowAutFeedQueueTile);
            TileTypeToClassMap[TileType.CustomQuerySearchResultsTile] = typeof(CustomQuerySearchResultsListTile);

            TileTypeToClassMap[TileType.DocumentTemplateCommandTile] = typeof(DocumentTemplateCommandTile);

            TileTypeToClassMap[TileType.DocTrackListTile] = typeof(DocTrackListTile);
            TileTypeToClassMap[TileType.DocTrackCommandTile] = typeof(DocTrackCommandTile);
            TileTypeToClassMap[TileType.DocTrackFolderListTile] = typeof(DocTrackFolderListTile);
            // This line and the next map two different tile types to the same
            // ReportingDashboardCommandTile class.
            TileTypeToClassMap[TileType.DocTrackDataTrackingDashboardTile] = typeof(ReportingDashboardCommandTile);
            TileTypeToClassMap[TileType.DocTrackQueryView] = typeof(ReportingDashboardCommandTile);

            TileTypeToClassMap[TileType.WorkViewFilterResultsTile] = typeof(WorkViewFilterResultsTile);
            TileTypeToClassMap[TileType.WorkViewOpenObjectCommandTile] = typeof(WorkViewOpenObjectCommandTile);
            TileTypeToClassMap[TileType.WorkViewOpenUserEntryFilterCommandTile] = typeof(
                WorkViewOpenUserEntryFilterCommandTile);
            TileTypeToClassMap[TileType.CaseViewer] = typeof(CaseViewerTile);
        }

        /// <summary>
        /// Create a new TileRepositoryBase
        /// </summary>
        /// <param name="session">The current application instance session.</param>
        internal TileRepositoryBase(Session session)
        {
            _session = session;
            // Reads the Session property, which returns _session, so this must stay after the
            // assignment above.
            _tileDataAccess = new TileDataAccess(Session.DataSourceName);
        }

        #region Creation Helpers

        /// <summary>
        /// Create a specific tile implementation with Canvas defined data fields that was previously not initialized, 
        /// and specifically initialize it.
        /// </summary>
        internal TileBase CreateAndInitialize(ITile data)
        {
            // Null data returns null without logging anything.
            if (data == null)
            {
                return null;
            }

            TileBase result = null;
            try
            {
                // If creation throws, result stays null, so no invalid mark is applied and null is
                // returned.
                result = CreateUninitialized(data);
                result.Initialize(Session);
                return result;
            }
            catch (TileMissingRequiredParameterException ex)
            {
                // Reports the missing parameter by tile ID and parameter name, without the
                // exception stack.
                ErrorViewerWriter.Write(0,
                    string.Format("Tile with ID {0} missing required parameter '{1}'.", ex.TileId,
                        ex.MissingParameter), LogLevel.Error);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                // Logs the full exception first, then this message naming the tile ID.
                ErrorViewerWriter.Write(0, string.Format("Unknown error loading tile with ID {0}.", data.TileId),
                    LogLevel.Error);
            }

            // Result is non-null here only when the tile was constructed but Initialize threw.
            // That tile is returned marked invalid instead of being dropped.
            if (
                result !=
                null)
            {
                result.MarkInvalid("STR_UC_INVALID_TILE");
            }
            return result;
        }

        /// <summary>
        /// Create a new specific tile implementation with Canvas defined data fields, but do not
        /// attempt to initialize it.
        /// </summary>
        internal static TileBase CreateUninitialized(ITile data)
        {
            Type classType;
            // Unregistered types throw a plain Exception. When called through CreateAndInitialize,
            // the general catch logs it.
            if (!TileTypeToClassMap.TryGetValue(data.TileType, out classType))
            {
                throw new Exception(string.Format("Tile not registered for TileType '{0}'.", data.TileType));
            }

            // The mapped class needs a public constructor that accepts the ITile. The `as` cast
            // yields null if the class is not a TileBase.
            return Activator.CreateInstance(classType, data) as TileBase;
        }

        #endregion


        internal static bool IsTileLarge(TileType tileType)
        {
            // HardLinked is rejected with an exception even though it is registered in the map.
            if (tileType == TileType.HardLinked)
            {
                throw new InvalidEnumArgumentException();
            }
            Type classType;
            if (TileTypeToClassMap.TryGetValue(tileType, out classType))
            {
                // IsSubclassOf is strict, so ListTile itself would not count. Example:
                // DocumentTaskListTile maps to DKTListTile; if that class derives from ListTile
                // the tile is large, and otherwise it is not.
                return classType.IsSubclassOf(typeof(ListTile));
            }
            // An unregistered tile type is treated as not large rather than raising an error.
            return false;

        }
    }
}
