using System;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Audit;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
	/// <summary>
	/// Handler for the EIS Messaging Project
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.EnterpriseIntegration,
		RepositoryItemType.EISMessagingProject,
		typeof(eismbmsgproject),
		"eismsgprojectnum",
		"eismsgprojectname")]
	[RepositoryCommand(RepositoryCommandType.CreateItem)]
	[RepositoryCommand(RepositoryCommandType.UpdateItem)]
	[RepositoryCommand(RepositoryCommandType.DeleteItem)]
	internal class EISMessagingProjectHandler : EISGWRepositoryItemBase
	{
		private const string UNKNOWN_CHANGE = "Unknown";

		/// <summary>
		/// Initializes a new instance of the <see cref="EISMessagingProjectHandler"/> class.
		/// </summary>
		/// <param name="attrib">Respository attribute information.</param>
		public EISMessagingProjectHandler( RepositoryItemAttribute attrib ) : base( attrib ) { }

		/// <summary>
		/// Serializes repository items of this type from the database and returns a list of RepositoryItemData
		/// </summary>
		/// <param name="session">The SANC session</param>
		/// <param name="dataAccess">The repository data access</param>
		/// <param name="context">Serialization context for how we want to get the items</param>
		/// <returns>RepositoryItemDataList containing RepositoryItemData of this type from the database given the context of the serialization</returns>
		public override RepositoryItemDataList Serialize( Session session, RepositoryDataAccess dataAccess, Configuration.Repository.SerializationContext context ) {
			// Each loaded project becomes one item keyed by its project number. A failure logs
			// that ID and rethrows, so the whole list is dropped rather than returned with an item
			// missing.
			var dataList = new RepositoryItemDataList( this.ItemType );
			var initialWhereClause = (WhereClause) this.BuildInitialSerializeWhereClause( context );
			var projects = dataAccess.LoadAll2<eismbmsgproject>( initialWhereClause );
			foreach(eismbmsgproject project in projects ) {
				try {
					var itemData = new ServerRepositoryItemData( project.eismsgprojectnum );
					itemData.AddDataObject( project );
					dataList.AddItem( itemData );
				} catch( Exception ex ) {
					ConfigurationLog.Write( "An error occured while serializing " + ItemType + " with ID: " + project.eismsgprojectnum );
					ConfigurationLog.Write( ex );
					throw;
				}
			}
			return dataList;
		}

		/// <summary>
		/// Serializes repository relationship items of this type from the database
		/// and returns a list of RepositoryRelationshipItemData
		/// </summary>
		/// <param name="session">The SANC session</param>
		/// <param name="dataAccess">The repository data access</param>
		/// <param name="context">Serialization context for how we want to get the items</param>
		/// <param name="relationshipKey">Called for each relationship built on this type to get the relationship items from the database</param>
		/// <returns>RepositoryRelationshipItemDataList containing RepositoryRelationshipItemData of this type
		/// and the relationship item's type from the database.</returns>
		public override RepositoryRelationshipItemDataList SerializeRelationships( Session session, RepositoryDataAccess dataAccess, Configuration.Repository.SerializationContext context, RepositoryRelationshipKey relationshipKey ) {
			// Only the messaging-type link is built here, as pairs of project number and type
			// number read from eismbmsgtype. Every other key goes to the base class.
			if( relationshipKey == RelationshipKeys.EIS.MessagingProject.MessagingType ) {
				return (RepositoryRelationshipItemDataList) CreateRelationshipList<eismbmsgtype>( relationshipKey, dataAccess,
					eismbmsgtype.Columns.EISMSGPROJECTNUM,
					eismbmsgtype.Columns.EISMSGTYPENUM );
			}
			return base.SerializeRelationships( session, dataAccess, context, relationshipKey );
		}

		public override bool ValidateLicensesAndPrivileges( Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException ) {
			// The licence is checked for the session's data source on every call. When
			// throwException is false, a missing licence returns false instead of throwing.
			bool eisLicense = WorkflowServerUtils.IsEISMessageBrokerLicensed( session.DataSourceName );
			if(!eisLicense && throwException) {
				throw new Exception( "Enterprise Integration Server License is missing" );
			}

			bool exceptionsOK = true;

			return ( eisLicense == true && exceptionsOK == true );
		}

		/// <summary>
		/// Executes the given command with the given arguments.
		/// </summary>
		/// <param name="commandItemType">The Repository Item Type of the object the command is for.</param>
		/// <param name="command">The Repository Command Type to execute.</param>
		/// <param name="context">The Save Context</param>
		/// <param name="commandData">The RepositoryCommandData that holds properties that the argument handler needs</param>
		/// <param name="cancellation">Cancellation for command.</param>
		/// <param name="progress">Progress reporting for command.</param>
		public override ExecuteCommandResults ExecuteCommand( RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress ) {
			var results = ExecuteCommandResults.None;
			var da = context.GetDataAccess<EISGWRepositoryDataAccess>();
			var msgProject = commandData.GetDataObject<eismbmsgproject>();
			// These four ID mappings run for every command, delete included. They replace
			// placeholder IDs sent by the client with allocated ones before anything is written.
			msgProject.eismsgprojectnum = context.AllocateIDIfRequired( RepositoryItemType.EISMessagingProject, 0, msgProject.eismsgprojectnum );
			msgProject.wverrorappid = context.AllocateIDIfRequired( RepositoryItemType.Application, 0, msgProject.wverrorappid );
			msgProject.wverrorclassid = context.AllocateIDIfRequired( RepositoryItemType.WorkView, 0, msgProject.wverrorclassid );
			msgProject.onerrorscriptid = context.AllocateIDIfRequired( RepositoryItemType.WorkFlowScript, 0, msgProject.onerrorscriptid );
			// The timestamp comes from the database clock, so lastmodified follows the database
			// rather than this host.
			msgProject.lastmodified = da.GetDatabaseDateTime();

			switch(command) {
				case RepositoryCommandType.CreateItem:
					//Defaults for new records
					msgProject.archiveafternumsecs = 0;
					msgProject.deleteafternumsecs = 0;
					msgProject.purgeafternumsecs = 0;
					msgProject.errortimeoutsecs = 0;
					msgProject.errorretrycount = 0;
					msgProject.denyafternumerrors = 0;
					msgProject.denytimeoutsecs = 0;
					msgProject.unsentmsgtosecs = 0;
					msgProject.inprogressmsgtosecs = 0;
					msgProject.pendcompletemsgtosecs = 0;
					msgProject.consumerofflinetosecs = 0;
					// The row is written only after the defaults are set. The change log follows
					// the write and records the allocated project number.
					da.CreateGISGWDatabaseObject( msgProject );
					LogRepositoryItemChange( context, msgProject.eismsgprojectnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created );
					break;
				case RepositoryCommandType.UpdateItem:
					da.Update( msgProject );
					LogRepositoryItemChange( context, msgProject.eismsgprojectnum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified );
					// Only an update asks the client to refresh the project. Create and delete
					// return ExecuteCommandResults.None.
					results = new ExecuteCommandResults();
					results.RefreshClientItem( RepositoryItemType.EISMessagingProject, msgProject.eismsgprojectnum );

					//  do not need to log here because it has already been logged in
					//  the wrapper command UpdateMessagingProjectCommand
					if( String.Equals( commandData.GetProperty( "changetype", String.Empty ), UNKNOWN_CHANGE, StringComparison.InvariantCultureIgnoreCase ) ) {
						MessageBrokerLogger.LogProjectSettingsUpdate( context.Session, msgProject.eismsgprojectnum ); //Message Project Update Audit
					}
					break;
				case RepositoryCommandType.DeleteItem:
					// The timestamp row is removed before the project itself. No change-log entry
					// is written for a delete.
					da.DeleteRepositoryItemTimestamp( RepositoryItemType.EISMessagingProject, msgProject.eismsgprojectnum );
					da.DeleteEISMessagingProject( context.Session, msgProject.eismsgprojectnum );
					break;
			}
			return results;
		}

		public override void ExecuteAlterCommand( RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento successfulAlterQueries ) {
			base.ExecuteAlterCommand( commandItemType, command, context, commandData, successfulAlterQueries );
		}

		public override void RollBackAlterCommand( RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento successfulAlterQueries ) {
			base.RollBackAlterCommand( commandItemType, command, context, commandData, successfulAlterQueries );
		}
	}
}
