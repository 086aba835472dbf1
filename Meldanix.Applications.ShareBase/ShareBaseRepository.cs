using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.ShareBaseClient.ShareBaseClasses;
using Meldanix.ShareBaseClient.ShareBaseExceptions;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.Core;
using Meldanix.Core.Applications.ShareBase;
using Meldanix.Logging;
using Meldanix.Core.ShareBase;

namespace Meldanix.Applications.ShareBase
{
    // The Core profile (a data object of the sharebaseprofile table), not the ShareBase client's.
    using ShareBaseProfile = Meldanix.Core.ShareBase.ShareBaseProfile;

	/// <summary>
	/// Repository for ShareBase
	/// </summary>
	public sealed class ShareBaseRepository : DataAccessBase, IShareBaseModuleRepository
	{
        private DatabaseContext _dataContext;
        private int _commandTimeout;
        private readonly ContextualTraceLogWriter _logger = new ContextualTraceLogWriter("ShareBase", "Repository");
        private static class Queries
        {
            internal static readonly IQuery GetProfile =
              Select
                .From<sharebaseprofile>()
                .Where
                .Column( sharebaseprofile.Columns.SBPROFILENUM )
                .Equals
                .Value
                .EndQuery;
            /// <summary>
            /// Finds a profile through the folder row that refers to it. A folder ID is expected to
            /// belong to one monitored folder only, because the result is read as a single object.
            /// </summary>
            internal static readonly IQuery GetProfileByFolderID =
              Select
                .From<sharebaseprofile>()
                .InnerJoin<sbmonitorfolder>()
                .On
                .Column( sbmonitorfolder.Columns.SBPROFILENUM )
                .Equals
                .Column( sharebaseprofile.Columns.SBPROFILENUM )
                .Where
                .Column( sbmonitorfolder.Columns.SBFOLDERID )
                .Equals
                .Value
                .EndQuery;
            /// <summary>
            /// Distinct makes a profile that watches several folders come back only once. Profiles
            /// that watch no folder are left out by the inner join.
            /// </summary>
            internal static readonly IQuery GetShareBaseMonitoredProfiles =
            Select
              .Distinct
              .From<sharebaseprofile>()
              .InnerJoin<sbmonitorfolder>()
              .On
              .Column( sharebaseprofile.Columns.SBPROFILENUM )
              .Equals
              .Column( sbmonitorfolder.Columns.SBPROFILENUM )
              .EndQuery;
            internal static readonly IModifierQuery<sharebaseprofile> DeleteProfile =
              Meldanix.Data.Delete<sharebaseprofile>
                .Where
                .Column( sharebaseprofile.Columns.SBPROFILENUM )
                .Equals
                .Value
                .EndQuery;
            internal static readonly IQuery GetMonitoredFoldersByProfile =
              Select
                .From<sbmonitorfolder>()
                .Where
                .Column( sbmonitorfolder.Columns.SBPROFILENUM )
                .Equals
                .Value
                .EndQuery;
            internal static readonly IModifierQuery<sbmonitorfolder> DeleteMonitoredFoldersByProfile =
              Meldanix.Data.Delete<sbmonitorfolder>
                .Where
                .Column( sbmonitorfolder.Columns.SBPROFILENUM )
                .Equals
                .Value
                .EndQuery;
            internal static readonly IModifierQuery<sharebaseprofile> UpdateProfileAuthToken =
              Meldanix.Data.Update<sharebaseprofile>
                .Set
                .Column( sharebaseprofile.Columns.AUTHTOKEN )
                .Equals
                .Value
                .Where
                .Column( sharebaseprofile.Columns.SBPROFILENUM )
                .Equals
                .Value
                .EndQuery;
            internal static readonly IModifierQuery<sbmonitorfolder> DeleteMonitoredFolderByID =
              Meldanix.Data.Delete<sbmonitorfolder>
                .Where
                .Column( sbmonitorfolder.Columns.SBMONITORNUM )
                .Equals
                .Value
                .EndQuery;
            internal static readonly IModifierQuery<sbdocimportcontext> DeleteImportContextByMonitorID =
              Meldanix.Data.Delete<sbdocimportcontext>
                .Where
                .Column( sbdocimportcontext.Columns.SBMONITORNUM )
                .Equals
                .Value
                .EndQuery;
            internal static readonly IModifierQuery<sbdocimportkeywords> DeleteImportKeywordsByMonitorID =
              Meldanix.Data.Delete<sbdocimportkeywords>
                .Where
                .Column( sbdocimportkeywords.Columns.SBMONITORNUM )
                .Equals
                .Value
                .EndQuery;
            internal static readonly IQuery GetMonitoredFolders =
              Select
                .From<sbmonitorfolder>()
                .EndQuery;

            internal static readonly IQuery GetImportContextByMonitorID =
              Select
                .From<sbdocimportcontext>()
                .Where
                .Column( sbdocimportcontext.Columns.SBMONITORNUM )
                .Equals
                .Value
                .EndQuery;
            internal static readonly IQuery GetImportKeywordsByMonitorID =
              Select
                .From<sbdocimportkeywords>()
                .Where
                .Column( sbdocimportkeywords.Columns.SBMONITORNUM )
                .Equals
                .Value
                .EndQuery;
            internal static readonly IQuery GetProfileByName =
              Select
                .From<sharebaseprofile>()
                .Where
                .Column( sharebaseprofile.Columns.PROFILENAME )
                .Equals
                .Value
                .EndQuery;
            internal static readonly IQuery GetMonitoredFolderByFolderID =
              Select
                .From<sbmonitorfolder>()
                .Where
                .Column( sbmonitorfolder.Columns.SBFOLDERID )
                .Equals
                .Value
                .EndQuery;

            internal static readonly IQuery GetMonitoredFolderByProfileID =
              Select
                .From<sbmonitorfolder>()
                .Where
                .Column( sbmonitorfolder.Columns.SBPROFILENUM )
                .Equals
                .Value
                .EndQuery;
            /// <summary>
            /// The whole FLAGS value is replaced, not combined with the stored value. Any other
            /// bits set on the profile are cleared by this update.
            /// </summary>
            internal static readonly IModifierQuery<sharebaseprofile> UpdateMonitoredProfileUpgradeStatus =
              Meldanix.Data.Update<sharebaseprofile>
                .Set
                .Column( sharebaseprofile.Columns.FLAGS )
                .Equals
                .Value
                .Where
                .Column( sharebaseprofile.Columns.SBPROFILENUM )
                .Equals
                .Value
                .EndQuery;
            /// <summary>
            /// Both the profile and the folder must match, so the same folder watched under another
            /// profile is not returned.
            /// </summary>
            internal static readonly IQuery GetMonitorID =
              Select
                .From<sbmonitorfolder>()
                .Where
                .Column( sbmonitorfolder.Columns.SBPROFILENUM )
                .Equals
                .Value
                .And
                .Column( sbmonitorfolder.Columns.SBFOLDERID )
                .Equals
                .Value
                .EndQuery;

            /// <summary>
            /// Both bounds are inclusive, so a batch from 10 to 19 reads monitor numbers 10 through
            /// 19, which is ten numbers. Because of the inner join, a folder whose profile row no
            /// longer exists is left out of every batch.
            /// </summary>
            internal static IQuery GetMonitorFolderBatchDataWithProfiles =
              Select
                .Columns( sbmonitorfolder.Columns.All, sharebaseprofile.Columns.All )
                .From<sbmonitorfolder>()
                .InnerJoin<sharebaseprofile>()
                  .On
                    .Column( sbmonitorfolder.Columns.SBPROFILENUM )
                    .Equals
                    .Column( sharebaseprofile.Columns.SBPROFILENUM )
                .Where
                  .Column( sbmonitorfolder.Columns.SBMONITORNUM )
                    .GreaterThanEquals.Value
                  .And
                  .Column( sbmonitorfolder.Columns.SBMONITORNUM )
                    .LessThanEquals.Value
                .EndQuery;

            /// <summary>
            /// Returns the largest and smallest monitor number in a single row. Callers read them
            /// by column accessor, so the order of the two columns here does not matter to them.
            /// </summary>
            internal static readonly IQuery GetMinMaxOfMonitoredFolder =
              Select
                .Columns(
                  sbmonitorfolder.Columns.SBMONITORNUM.SQLMaxOf(),
                  sbmonitorfolder.Columns.SBMONITORNUM.SQLMinOf() )
                .From<sbmonitorfolder>()
                .EndQuery;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">Session</param>
        public ShareBaseRepository(Session session)
          : base(session.DataSourceName)
        {
            InitializeValues(this.DataSourceName);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="datasourceName">Name of the datasource</param>
        public ShareBaseRepository(string datasourceName)
          : base( datasourceName )
        {
            InitializeValues(this.DataSourceName);
        }

        private void InitializeValues(string datasourceName)
        {
            // Falls back to 300 when the setting is absent. This timeout is used only by the
            // context created below, so only the min/max and range reads get it. The other methods
            // run through NewDataOperation and do not use it.
            _commandTimeout = ShareBaseExtensions.ReadIntValueFromConfig("SB_DatabaseCommandTimeOut", 300, _logger);
            _dataContext = new DatabaseContext(datasourceName, new DatabaseContextOptions() { CommandTimeout = _commandTimeout });

        }
        /// <summary>
        /// Get the scope
        /// </summary>
        /// <returns></returns>
        public Scope GetScope()
        {
            // The caller should call Commit on the returned scope before disposing it. Disposing
            // without Commit rolls back the work done inside it.
            return new Scope( this.ObtainTransactionScope() );
        }

		/// <summary>
		/// Gets the <see cref="ShareBaseProfile"/> with the specified ID.
		/// </summary>
		/// <param name="id">Integer value representing the profile ID.</param>
		/// <returns>A <see cref="ShareBaseProfile"/> object with all the necessary profile connection data.</returns>
		public ShareBaseProfile GetShareBaseProfileByID( long id )
		{
			try
			{
				return Queries.GetProfile.ExecuteAs<ShareBaseProfile>( this.NewDataOperation(), id );
			}
			catch (Exception e)
			{
				// Any failure, whatever its type, reaches the caller as a
				// ShareBaseDatabaseException that names the ID, with the original exception kept
				// as the inner exception.
				var message = String.Format("A ShareBase database error occurred while getting profile for id {0}", id);
				throw new ShareBaseDatabaseException(message, e);
			}
		}

		/// <summary>
		/// Gets the <see cref="ShareBaseProfile"/> with the folder id.
		/// </summary>
		/// <param name="folderId">folder id.</param>
		/// <returns>A <see cref="ShareBaseProfile"/> object with all the necessary profile connection data.</returns>
		public ShareBaseProfile GetShareBaseProfileByFolder(long folderId)
		{
		  try
		  {
            var profileRow = Queries.GetProfileByFolderID.Execute<sharebaseprofile>(this.NewDataOperation(), folderId);
            // The raw profile row is wrapped together with this repository's data source name.
            return new ShareBaseProfile(this.DataSourceName, profileRow);
        }
		  catch (Exception e)
		  {
			// The folder ID goes into the message so the failing lookup can be traced, and the
			// original error is kept as the inner exception.
			var message = String.Format("A ShareBase database error occured while getting profile for folder id {0}", folderId);
			throw new ShareBaseDatabaseException(message, e);
		  }
		}

		/// <summary>
		/// Delete a <see cref="ShareBaseProfile"/> with the specified ID.
		/// </summary>
		/// <param name="id">Integer value representing the profile ID.</param>
		/// <returns>true if it the profile has been deleted successfully.</returns>
		public bool DeleteShareBaseProfileByID( long id )
		{
		  try
		  {
			var operation = this.NewDataOperation();
			// Returns true only when a row was removed, so an unknown ID gives false. The
			// profile's monitored folders are not removed here; DeleteMonitoredFoldersByProfileID
			// handles them.
			return Queries.DeleteProfile.Execute( operation, id ) > 0;
		  }
		  catch (Exception e)
		  {
			var message = String.Format("A ShareBase database error occurred while deleting profile for id {0}", id);
			throw new ShareBaseDatabaseException(message, e);
		  }
		}

		/// <summary>
		/// Deletes monitored folders by profile ID
		/// </summary>
		/// <param name="profileID"></param>
		/// <returns>The number of deleted monitored folders.</returns>
		public long DeleteMonitoredFoldersByProfileID(long profileID)
		{
		  try
		  {
			var operation = this.NewDataOperation();
			// Returns the number of rows removed. A profile without folders gives zero.
			return Queries.DeleteMonitoredFoldersByProfile.Execute( operation, profileID );
		  }
		  catch (Exception e)
		  {
			var message = String.Format("A ShareBase database error occurred while deleting monitored folders for profile with id {0}", profileID) ;
			throw new ShareBaseDatabaseException(message, e);
		  }
		}

		/// <summary>
		/// Creates a <see cref="ShareBaseMonitoredFolder"/> for a folder under ShareBase monitoring.
		/// </summary>
		/// <param name="profileID">Profile the folder is monitored under.</param>
		/// <param name="folderID">Folder to monitor (Content Server NodeID.)</param>
		/// <param name="deleteAfterImport"><see langword="true"/> if the folder is being monitored to upload scanned documents and
		/// files should be deleted after upload (only used in ShareBaseFlags.Push monitoring type .)</param>
		/// <returns>POCO for ShareBase monitored folder.</returns>
		public ShareBaseMonitoredFolder CreateMonitoredFolder(long profileID, long folderID, bool deleteAfterImport)
		{
		  // Every folder created here is a Push monitor, whatever the caller wants.
		  var monitoredFolder =
			new ShareBaseMonitoredFolder
			{
			  ProfileID = profileID,
			  FolderID = folderID,
			  MonitorType = 1, // Indicates Push.
			  ShouldDeleteFileAfterUpload = deleteAfterImport
			};
		  var operation = this.NewDataOperation();
		  operation.Insert( monitoredFolder );
		  return monitoredFolder;
		}

		/// <summary>
		/// Creates a <see cref="ShareBaseImportContext"/> for a monitored folder.
		/// </summary>
		/// <param name="monitorID">ID of the monitored folder the context is in reference to.</param>
		/// <param name="indexingInformation">Indexing information for a monitored folder.</param>
		/// <returns><see cref="ShareBaseImportContext"/> for monitored folder.</returns>
		public ShareBaseImportContext CreateImportContext(long monitorID, ShareBaseIndexingInformation indexingInformation)
		{
		  // Starts from no underlying row and fills the fields from the indexing information. The
		  // Data row built from these fields is what gets inserted.
		  var importContext =
			new ShareBaseImportContext(null)
			{
			  MonitorID = monitorID,
			  DocumentTypeID = indexingInformation.DocumentType,
			  ScanQueueID = indexingInformation.ScanQueue,
			  AddToWorkflow = indexingInformation.AddToWorkflow,
			  SaveAsRevision = indexingInformation.CreateRevision
			};
		  var operation = this.NewDataOperation();
			operation.Insert(importContext.Data);
		  return importContext;
		}

		/// <summary>
		/// Creates a collection of <see cref="ShareBaseImportKeyword"/>.
		/// </summary>
		/// <param name="monitorID">ID of the monitored folder the import keywords are in reference to.</param>
		/// <param name="keywords">Collection of import keywords.</param>
		public void InsertIndexingKeywords(long monitorID, IEnumerable<ShareBaseImportKeyword> keywords)
		{
		  // All keywords share one operation. Each insert is separate, so to make them
		  // all-or-nothing the call must run inside a scope from GetScope.
		  var operation = this.NewDataOperation();
		  foreach (var keyword in keywords)
		  {
			// This overwrites the MonitorID on the caller's objects. An empty collection inserts
			// nothing.
			keyword.MonitorID = monitorID;
			operation.Insert(keyword);
		  }
		}

		/// <summary>
		/// Deletes the monitored folder.
		/// </summary>
		/// <param name="monitorID">ID of the monitored folder.</param>
		public void DeleteMonitoredFolderByID(long monitorID)
        {
          // Removes only the folder row. Its import context and keywords are removed by their own
          // methods, keyed on the same monitor ID.
          var operation = this.NewDataOperation();
		  Queries.DeleteMonitoredFolderByID.Execute( operation, monitorID );
        }

		/// <summary>
		/// Deletes the context by monitor ID.
		/// </summary>
		/// <param name="monitorID">ID of the monitored folder the import context is connected to.</param>
		public void DeleteImportContextByMonitorID(long monitorID)
        {
          var operation = this.NewDataOperation();
		  // Removes every import context row for this monitor. A monitor without a context is not
		  // an error.
		  Queries.DeleteImportContextByMonitorID.Execute( operation, monitorID );
        }

		/// <summary>
		/// Deletes the import keywords by monitor ID.
		/// </summary>
		/// <param name="monitorID">ID of the monitored folder the import keywords are connected to.</param>
		public void DeleteImportKeywordsByMonitorID(long monitorID)
        {
          var operation = this.NewDataOperation();
		  // Removes every keyword row for this monitor. A monitor without keywords is not an
		  // error.
		  Queries.DeleteImportKeywordsByMonitorID.Execute( operation, monitorID );
        }

		/// <summary>
		/// Gets all <see cref="ShareBaseMonitoredFolder"/> entries.
		/// </summary>
		/// <returns>A collection of all <see cref="ShareBaseMonitoredFolder"/> entries.</returns>
		public IEnumerable<ShareBaseMonitoredFolder> GetMonitoredFolders()
		{
		  var operation = this.NewDataOperation();
		  // Reads every monitored folder in one query, with no range limit. For large tables,
		  // GetMinMaxMonitorID with GetMonitoredFoldersWithProfilesWithinRange reads them in
		  // batches.
		  return Queries.GetMonitoredFolders.ExecuteListAs<ShareBaseMonitoredFolderList>( operation );
		}

		/// <summary>
		/// Gets all <see cref="ShareBaseProfile"/> entries for profiles that are monitoring folders.
		/// </summary>
		/// <returns>A collection of all <see cref="ShareBaseProfile"/> entries for profiles that are monitoring folders.</returns>
		public IEnumerable<ShareBaseProfile> GetShareBaseMonitoredProfiles()
		{
			var operation = this.NewDataOperation();
			var profiles = new ShareBaseProfileList();
			var result = Queries.GetShareBaseMonitoredProfiles.ExecuteList(operation);
			foreach (var item in result)
			{
				// The row holds both profile and folder columns, so only the profile part is taken
				// out and bound to this data source.
				profiles.Add(new ShareBaseProfile(this.DataSourceName, item.GetDataObject<sharebaseprofile>()));
			}
			return profiles;
		}

		/// <summary>
		/// Gets a collection of <see cref="ShareBaseMonitoredFolder"/> entries for a specified profile.
		/// </summary>
		/// <param name="profileId">ShareBase profile ID.</param>
		/// <returns>A collection of <see cref="ShareBaseMonitoredFolder"/> entries for a specified profile.</returns>
		public IEnumerable<ShareBaseMonitoredFolder> GetMonitoredFoldersByProfileId(long profileId)
		{
		  var operation = this.NewDataOperation();
		  return Queries.GetMonitoredFolderByProfileID.ExecuteListAs<ShareBaseMonitoredFolderList>( operation, profileId );
		}

		/// <summary>
		/// Updates the profile's status as having been completed upgrading.
		/// </summary>
		/// <param name="profileId">The ID of the profile to update.</param>
		/// <returns><see langword="true"/> if successful.</returns>
		public bool SetMonitoredProfileUpgradeStatusAsCompleted( long profileId )
		{
		  var operation = this.NewDataOperation();
		  try
		  {
			// Returns true only when exactly one profile row was updated. For an unknown ID it
			// returns false instead of throwing.
			return Queries.UpdateMonitoredProfileUpgradeStatus.Execute( this.NewDataOperation(), ShareBaseProfile.ShareBaseProfileFlags.UpgradingCompleted, profileId ) == 1;
		  }
		  catch (Exception e)
		  {
			var message = String.Format("A ShareBase database error occurred while upgrading monitored profile for id {0}", profileId);
			throw new ShareBaseDatabaseException(message, e);
		  }
		}

		/// <summary>
		/// Gets a <see cref="ShareBaseMonitoredFolder"/> for a given folder ID.
		/// </summary>
		/// <param name="folderID">The ID of the folder that the monitored folder is connected to.</param>
		/// <returns>A <see cref="ShareBaseMonitoredFolder"/> associated with a folder's ID.</returns>
		public ShareBaseMonitoredFolder GetMonitoredFolderByFolderID( long folderID )
		{
		  var operation = this.NewDataOperation();
		  return Queries.GetMonitoredFolderByFolderID.ExecuteAs<ShareBaseMonitoredFolder>( operation, folderID );
		}

		/// <summary>
		/// Gets a <see cref="ShareBaseImportContext"/> associated with the given monitor ID.
		/// </summary>
		/// <param name="monitorID">The ID of the monitored folder.</param>
		/// <returns>A <see cref="ShareBaseImportContext"/> within a monitored folder.</returns>
		public ShareBaseImportContext GetImportContextByMonitorID( long monitorID )
		{
		  var operation = this.NewDataOperation();
          // The single context row for this monitor is read raw and then wrapped.
          var result = Queries.GetImportContextByMonitorID.Execute<sbdocimportcontext>(operation, monitorID);
          return new ShareBaseImportContext(result);
      }

		/// <summary>
		/// Gets a collection of <see cref="ShareBaseImportKeywordList"/> that are associated with the given monitor ID.
		/// </summary>
		/// <param name="monitorID">The ID of the monitored folder.</param>
		/// <returns>A collection of <see cref="ShareBaseImportKeywordList"/> that are associated with a monitored folder.</returns>
		public ShareBaseImportKeywordList GetIndexKeywordByMonitorID( long monitorID )
		{
		  var operation = this.NewDataOperation();
		  return Queries.GetImportKeywordsByMonitorID.ExecuteListAs<ShareBaseImportKeywordList>( operation, monitorID );
		}

		/// <summary>
		/// Gets a <see cref="ShareBaseProfile"/> by name.
		/// </summary>
		/// <param name="name">The name of the profile.</param>
		/// <returns>The <see cref="ShareBaseProfile"/> with specified name.</returns>
		public ShareBaseProfile GetProfileByName( String name )
		{
		  var operation = this.NewDataOperation();
		  return Queries.GetProfileByName.ExecuteAs<ShareBaseProfile>( operation, name );
		}

		/// <summary>
		/// Gets the monitor id for the given profile id and folder id.
		/// </summary>
		public long GetMonitorID(long shareBaseProfileID, long folderID)
        {
          var operation = this.NewDataOperation();
          var folder = Queries.GetMonitorID.Execute<sbmonitorfolder>( operation, shareBaseProfileID, folderID );
          // Only the monitor number of the matching folder row is returned.
          return folder.sbmonitornum;
        }

        /// <summary>
        /// Gets the minimum and maximum monitor number of the monitored folders.
        /// </summary>
        public (long min, long max) GetMinMaxMonitorID()
        {
            // The aggregate query yields one row, and only that row is read.
            var result = _dataContext.Execute(Queries.GetMinMaxOfMonitoredFolder).FirstOrDefault();
            return (System.Convert.ToInt64(result.GetSqlMin(sbmonitorfolder.Columns.SBMONITORNUM)), System.Convert.ToInt64(result.GetSqlMax(sbmonitorfolder.Columns.SBMONITORNUM)));
        }

        /// <summary>
        /// Gets the monitored folders with profiles within range.
        /// </summary>
        public IEnumerable<(sbmonitorfolder monitorFolder, ShareBaseProfile profile)> GetMonitoredFoldersWithProfilesWithinRange(long minNumber, long maxNumber)
        {
            // The range query runs on the context that carries the configured command timeout.
            // Each row yields the folder and a new profile object, so a profile with several
            // folders in the range appears once per folder as separate instances.
            var result = _dataContext.Execute(Queries.GetMonitorFolderBatchDataWithProfiles, minNumber, maxNumber);
            // The projection is deferred and runs only when the caller enumerates the result.
            return result.Select(obj => (obj.GetDataObject<sbmonitorfolder>(),
              new ShareBaseProfile(this.DataSourceName, obj.GetDataObject<sharebaseprofile>())));
        }
    }

    /// <summary>
    /// Represents a ScopeTransaction. Dispose this Scope to ensure accurate counting.
    /// Rollback if an exception was encountered.
    /// Commit must be called in order for transaction to participate in a larger transaction.
    /// </summary>
    public sealed class Scope : IDisposable
    {
        readonly TransactionScope _tx;

        /// <summary>
        /// The scope takes ownership of the given transaction; Commit and Dispose both act on it.
        /// </summary>
        internal Scope( TransactionScope tx )
        {
            _tx = tx;
        }

        internal void Commit()
        {
            // Commit does not end the transaction. Dispose must still be called afterwards.
            _tx.Commit();
        }

        #region IDisposable Members

        /// <summary>
        /// Rolls back transactions if Commit is not invoked.
        /// </summary>
        public void Dispose()
        {
            // If Commit was not called before this point, the transaction is rolled back.
            _tx.Dispose();
        }

        #endregion
    }
}
