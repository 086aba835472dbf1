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
	/// Handler for the EIS Messaging Type
	/// </summary>
	[RepositoryItem( RepositoryItemTypeGroup.EnterpriseIntegration,
		RepositoryItemType.EISMessagingType,
		typeof( eismbmsgtype ),
		"eismsgtypenum",
		"messagetypecode" )]
	[RepositoryCommand( RepositoryCommandType.CreateItemWithBlobs )]
	[RepositoryCommand( RepositoryCommandType.UpdateItemWithBlobs )]
	[RepositoryCommand( RepositoryCommandType.DeleteItemWithBlobs )]
	[RepositoryCommand( RepositoryCommandType.InsertUserGroupIntoMessageType )]
	[RepositoryCommand( RepositoryCommandType.RemoveUserGroupFromMessageType )]
	internal class EISMessagingTypeHandler : EISGWRepositoryItemBase
	{
		//Don't use the same order as the EISMessagingType enum
		//ServerRepositoryCommandData orders the streams/filters based on the order these are supplied
		private const string XsdBufferPropName = "_newXsdData"; //#1
		private const string XsltBufferPropName = "_newXsltData"; //#2
		private const string ReplyXsdBufferPropName = "_newReplyXsdData"; //#11
		private const string ReplyXsltBufferPropName = "_newReplyXsltData"; //#12
		private const string RawReplyXsdBufferPropName = "_newRawReplyXsdData"; //#13

		private const string DeleteXsdPropName = "_deleteXsdData";
		private const string DeleteXsltPropName = "_deleteXsltData";
		private const string DeleteReplyXsdPropName = "_deleteReplyXsdData";
		private const string DeleteReplyXsltPropName = "_deleteReplyXsltData";
		private const string DeleteRawReplyXsdPropName = "_deleteRawReplyXsdData";

		/// <summary>
		/// Initializes a new instance of the <see cref="EISMessagingTypeHandler"/> class.
		/// </summary>
		/// <param name="attrib">Respository attribute information.</param>
		public EISMessagingTypeHandler( RepositoryItemAttribute attrib ) : base( attrib ) { }

		/// <summary>
		/// Serializes repository items of this type from the database and returns a list of RepositoryItemData
		/// </summary>
		/// <param name="session">The SANC session</param>
		/// <param name="dataAccess">The repository data access</param>
		/// <param name="context">Serialization context for how we want to get the items</param>
		/// <returns>RepositoryItemDataList containing RepositoryItemData of this type from the database given the context of the serialization</returns>
		public override RepositoryItemDataList Serialize( Session session, RepositoryDataAccess dataAccess, Configuration.Repository.SerializationContext context ) {
			var dataList = new RepositoryItemDataList( ItemType );
			var initialWhereClause = (WhereClause) BuildInitialSerializeWhereClause( context );
			// Each message type becomes one item keyed by its type number. The error log reports
			// the operation number, not the type number.
			var msgTypes = dataAccess.LoadAll2<eismbmsgtype>( initialWhereClause );
			foreach( eismbmsgtype msgType in msgTypes ) {
				try {
					var itemData = new ServerRepositoryItemData( msgType.eismsgtypenum );
					itemData.AddDataObject( msgType );
					dataList.AddItem( itemData );
				} catch( Exception ex ) {
					ConfigurationLog.Write( "An error occured while serializing " + ItemType + " with operation id: " + msgType.eisgwoperationnum );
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
			// Three link kinds are built here: type to operation, type to user group, and type to
			// mapping. Any other key goes to the base class.
			if( relationshipKey == RelationshipKeys.EIS.MessagingType.MessagingOperation ) {
				return (RepositoryRelationshipItemDataList) CreateRelationshipList<eismbmsgtype>( relationshipKey, dataAccess,
					eismbmsgtype.Columns.EISMSGTYPENUM,
					eismbmsgtype.Columns.EISGWOPERATIONNUM );
			} else if( relationshipKey == RelationshipKeys.EIS.MessagingType.UserGroup ) {
				return (RepositoryRelationshipItemDataList) CreateRelationshipList<eismbmsgtypexusergroup>( relationshipKey, dataAccess,
					eismbmsgtypexusergroup.Columns.EISMSGTYPENUM,
					eismbmsgtypexusergroup.Columns.USERGROUPNUM );
			} else if( relationshipKey == RelationshipKeys.EIS.MessagingType.MsgTypeMapping ) {
				return (RepositoryRelationshipItemDataList) CreateRelationshipList<eismbmsgtypemapping>( relationshipKey, dataAccess,
					eismbmsgtypemapping.Columns.EISMSGTYPENUM,
					eismbmsgtypemapping.Columns.EISMBMSGTYPMAPNUM );
			}
			return base.SerializeRelationships( session, dataAccess, context, relationshipKey );
		}

		public override bool ValidateLicensesAndPrivileges( Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException ) {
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
			var results = new ExecuteCommandResults();
			var da = context.GetDataAccess<EISGWRepositoryDataAccess>();

			// The data object may be null for the user-group commands, which read their IDs from
			// properties. The blob commands use msgType without a check, so they require a data
			// object.
			var msgType = commandData.GetDataObject<eismbmsgtype>();
			if(msgType != null) {
				// Only negative IDs are treated as placeholders and allocated. Zero and positive
				// IDs are kept as given.
				if(msgType.eismsgprojectnum < 0) { msgType.eismsgprojectnum = context.AllocateIDIfRequired( RepositoryItemType.EISMessagingProject, 0, msgType.eismsgprojectnum ); }
				if(msgType.eisgwoperationnum < 0) { msgType.eisgwoperationnum = context.AllocateIDIfRequired( RepositoryItemType.EISMessagingOperation, 0, msgType.eisgwoperationnum ); }
				if(msgType.eismsgtypenum < 0) { msgType.eismsgtypenum = context.AllocateIDIfRequired( RepositoryItemType.EISMessagingType, 0, msgType.eismsgtypenum ); }
				msgType.lastmodified = da.GetDatabaseDateTime();
			}
			switch(command) {
				case RepositoryCommandType.CreateItemWithBlobs:
					// insertBlobFromProperty returns 0 when a stream is absent. A new type with no
					// file for a slot therefore stores 0 in that column.
					msgType.xsdblobnum = insertBlobFromProperty( XsdBufferPropName, commandData, context );
					msgType.xsltblobnum = insertBlobFromProperty( XsltBufferPropName, commandData, context );
					msgType.replyxsdblobnum = insertBlobFromProperty( ReplyXsdBufferPropName, commandData, context );
					msgType.replyxsltblobnum = insertBlobFromProperty( ReplyXsltBufferPropName, commandData, context );
					msgType.rawreplyxsdblobnum = insertBlobFromProperty( RawReplyXsdBufferPropName, commandData, context );

					// Blobs are inserted first, so the row is created with their numbers already
					// in place.
					da.CreateGISGWDatabaseObject( msgType );
					LogRepositoryItemChange( context, msgType.eismsgtypenum, ExecuteCommandResults.None, RepositoryItemChangeType.Created );

					results.RefreshClientItem( RepositoryItemType.EISMessagingType, msgType.eismsgtypenum );
					break;
				case RepositoryCommandType.UpdateItemWithBlobs:
					#region determine what to purge and replace
					eismbmsgtype old_msgtype = null;
					long new_blobnum = 0;
					// The stored row is read before any change so its previous blob numbers can be
					// purged. If no row is found, "?? 0" passes 0 and the purge is skipped.
					old_msgtype = da.GetGISGWDatabaseObjectByID<eismbmsgtype>( "eismsgtypenum", msgType.eismsgtypenum );

					#region delete/insert xsd
					// Each of the five slots follows the same rule. An explicit delete flag wins
					// over a new stream. A delete clears both the blob number and the file name. A
					// replacement leaves the name as sent in the data object.
					if(commandData.GetProperty( DeleteXsdPropName, false )) {
						deleteBlobIfProperty( DeleteXsdPropName, da, commandData, context, msgType.eismsgtypenum,
							old_msgtype?.xsdblobnum ?? 0 );

						msgType.xsdblobnum = 0;
						msgType.xsdname = string.Empty;
					} else if(commandData.HasBlobStream( XsdBufferPropName )) {
						// The old blob is purged before the new one is inserted, both within the
						// save's transaction scope. Example: with an old xsdblobnum of 40 and a
						// new stream, blob 40 is purged and the column takes the new number.
						deleteBlobIfProperty( XsdBufferPropName, da, commandData, context, msgType.eismsgtypenum,
							old_msgtype?.xsdblobnum ?? 0 );

						new_blobnum = insertBlobFromProperty( XsdBufferPropName, commandData, context );
						// If nothing was inserted, the column keeps the value that came in the
						// client's data object.
						if(new_blobnum != 0) {
							msgType.xsdblobnum = new_blobnum;
						}
					}
					#endregion

					#region delete/insert xslt
					if(commandData.GetProperty( DeleteXsltPropName, false )) {
						deleteBlobIfProperty( DeleteXsltPropName, da, commandData, context, msgType.eismsgtypenum,
							old_msgtype?.xsltblobnum ?? 0 );

						msgType.xsltblobnum = 0;
						msgType.xsltname = string.Empty;
					} else if(commandData.HasBlobStream( XsltBufferPropName )) {
						deleteBlobIfProperty( XsltBufferPropName, da, commandData, context, msgType.eismsgtypenum,
							old_msgtype?.xsltblobnum ?? 0 );

						new_blobnum = insertBlobFromProperty( XsltBufferPropName, commandData, context );
						if(new_blobnum != 0) {
							msgType.xsltblobnum = new_blobnum;
						}
					}
					#endregion

					#region delete/insert reply xsd
					if(commandData.GetProperty( DeleteReplyXsdPropName, false )) {
						deleteBlobIfProperty( DeleteReplyXsdPropName, da, commandData, context, msgType.eismsgtypenum,
							old_msgtype?.replyxsdblobnum ?? 0 );

						msgType.replyxsdblobnum = 0;
						msgType.replyxsdname = string.Empty;
					} else if(commandData.HasBlobStream( ReplyXsdBufferPropName )) {
						deleteBlobIfProperty( ReplyXsdBufferPropName, da, commandData, context, msgType.eismsgtypenum,
							old_msgtype?.replyxsdblobnum ?? 0 );

						new_blobnum = insertBlobFromProperty( ReplyXsdBufferPropName, commandData, context );
						if(new_blobnum != 0) {
							msgType.replyxsdblobnum = new_blobnum;
						}
					}
					#endregion

					#region delete/insert raw reply xsd
					if(commandData.GetProperty( DeleteRawReplyXsdPropName, false )) {
						deleteBlobIfProperty( DeleteRawReplyXsdPropName, da, commandData, context, msgType.eismsgtypenum,
							old_msgtype?.rawreplyxsdblobnum ?? 0 );

						msgType.rawreplyxsdblobnum = 0;
						msgType.rawreplyxsdname = string.Empty;
					} else if(commandData.HasBlobStream( RawReplyXsdBufferPropName )) {
						deleteBlobIfProperty( RawReplyXsdBufferPropName, da, commandData, context, msgType.eismsgtypenum,
							old_msgtype?.rawreplyxsdblobnum ?? 0 );

						new_blobnum = insertBlobFromProperty( RawReplyXsdBufferPropName, commandData, context );
						if(new_blobnum != 0) {
							msgType.rawreplyxsdblobnum = new_blobnum;
						}
					}
					#endregion

					#region delete/insert reply xslt
					if(commandData.GetProperty( DeleteReplyXsltPropName, false )) {
						deleteBlobIfProperty( DeleteReplyXsltPropName, da, commandData, context, msgType.eismsgtypenum,
							old_msgtype?.replyxsltblobnum ?? 0 );

						msgType.replyxsltblobnum = 0;
						msgType.replyxsltname = string.Empty;
					} else if(commandData.HasBlobStream( ReplyXsltBufferPropName )) {
						deleteBlobIfProperty( ReplyXsltBufferPropName, da, commandData, context, msgType.eismsgtypenum,
							old_msgtype?.replyxsltblobnum ?? 0 );

						new_blobnum = insertBlobFromProperty( ReplyXsltBufferPropName, commandData, context );
						if(new_blobnum != 0) {
							msgType.replyxsltblobnum = new_blobnum;
						}
					}
					#endregion
					#endregion

					// The update is written after all five slots are settled, so it carries every
					// new or cleared blob number.
					da.Update( msgType );
					LogRepositoryItemChange( context, msgType.eismsgtypenum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified );

					results.RefreshClientItem( RepositoryItemType.EISMessagingType, msgType.eismsgtypenum );
					break;
				case RepositoryCommandType.DeleteItemWithBlobs:
					// The type is passed as a one-item sequence. No change-log entry or client
					// refresh is produced for a delete.
					da.DeleteEISMessagingTypes( context.Session, EnumerableUtils.AsEnumerable( msgType ) );
					break;
				case RepositoryCommandType.InsertUserGroupIntoMessageType:
					// The IDs come from the "MessageTypeNum" and "UserGroupID" properties,
					// defaulting to 0. They are mapped through AllocateIDIfRequired so
					// placeholders created in the same save resolve to real IDs.
					long msgTypeNum = context.AllocateIDIfRequired( RepositoryItemType.EISMessagingType, 0, commandData.GetProperty( "MessageTypeNum", (long) 0 ) );
					long userGroupNum = context.AllocateIDIfRequired( RepositoryItemType.UserGroup, 0, commandData.GetProperty( "UserGroupID", (long) 0 ) );
					// The change is logged against the message type before the link row is
					// written.
					LogRepositoryItemChange( context, msgTypeNum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified );
					da.InsertUserGroupToEISMessagingType( msgTypeNum, userGroupNum );
					break;
				case RepositoryCommandType.RemoveUserGroupFromMessageType:
					long peekedMsgType = context.AllocateIDIfRequired( RepositoryItemType.EISMessagingType, 0, commandData.GetProperty( "MessageTypeNum", (long) 0 ) );
					long userGroup = context.AllocateIDIfRequired( RepositoryItemType.UserGroup, 0, commandData.GetProperty( "UserGroupID", (long) 0 ) );
					LogRepositoryItemChange( context, peekedMsgType, ExecuteCommandResults.None, RepositoryItemChangeType.Modified );
					da.RemoveUserGroupFromEISMessagingType( peekedMsgType, userGroup );
					break;
			}
			// After every command, not only the user-group ones, the user-group list is dropped
			// from both the data-source cache and the session cache, so the next read reloads it.
			Globals.GetCache( context.Session.DataSourceName ).RemoveItem( CacheKey.MSGBROKERUSERGROUPS, true );
			context.Session.Cache.RemoveItem( CacheKey.MSGBROKERUSERGROUPS, true );
			return results;
		}

		public override void ExecuteAlterCommand( RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento successfulAlterQueries ) {
			base.ExecuteAlterCommand( commandItemType, command, context, commandData, successfulAlterQueries );
		}

		public override void RollBackAlterCommand( RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento successfulAlterQueries ) {
			base.RollBackAlterCommand( commandItemType, command, context, commandData, successfulAlterQueries );
		}

		/// <summary>
		/// If message type has a blob for the blob type that we're adding, we stream in the new blob and point to it
		/// </summary>
		/// <param name="propName">The blob type we're adding.</param>
		/// <param name="commandData">The server information to grab the blob stream</param>
		/// <param name="context">Session and transaction information for blob insertion</param>
		/// <returns>Blob number if blob is successfully set, 0 otherwise</returns>
		private long insertBlobFromProperty( string propName, ServerRepositoryCommandData commandData, SaveContext context ) {
			// Returns 0 when no stream exists under propName. Callers treat 0 as "nothing
			// inserted".
			long blobNum = 0;
			if(commandData.HasBlobStream( propName )) {
				// The stream is disposed as soon as the insert returns.
				using(var blobStream = commandData.GetBlobStream( propName )) {
					blobNum = BlobAccess<eismbblobdata>.InsertBlob( context.TransactionScope, blobStream );
				}
				string blobTypeName = getBlobType( propName );
				if(!String.IsNullOrEmpty( blobTypeName )) {//if we can find it in the message broker audit tables
					// The audit entry uses the type number from the data object, which by this
					// point holds the allocated ID.
					MessageBrokerLogger.LogBlobDataOperation( context.Session, blobNum, blobTypeName, commandData.GetDataObject<eismbmsgtype>().eismsgtypenum, MessageBrokerTxLogManager.BlobDataOperation.BlobAction.Replace );
				}
			}
			return blobNum;
		}
		private static string getBlobType( string propName ) {
			// Both the buffer name and the delete-flag name of a slot map to the same audit type,
			// ignoring case. An unknown name yields an empty string, and callers then skip the
			// audit.
			string blobType = String.Empty;
			if(String.Equals( propName, XsdBufferPropName, StringComparison.InvariantCultureIgnoreCase ) ||
				String.Equals( propName, DeleteXsdPropName, StringComparison.InvariantCultureIgnoreCase ) ) {
				blobType = "RequestXSD";
			} else if(String.Equals( propName, XsltBufferPropName, StringComparison.InvariantCultureIgnoreCase ) ||
				String.Equals( propName, DeleteXsltPropName, StringComparison.InvariantCultureIgnoreCase ) ) {
				blobType = "RequestXSLT";
			} else if(String.Equals( propName, ReplyXsdBufferPropName, StringComparison.InvariantCultureIgnoreCase ) ||
				String.Equals( propName, DeleteReplyXsdPropName, StringComparison.InvariantCultureIgnoreCase ) ) {
				blobType = "ResponseXSD";
			} else if(String.Equals( propName, ReplyXsltBufferPropName, StringComparison.InvariantCultureIgnoreCase ) ||
				String.Equals( propName, DeleteReplyXsltPropName, StringComparison.InvariantCultureIgnoreCase )) {
				blobType = "ResponseXSLT";
			} else if(String.Equals( propName, RawReplyXsdBufferPropName, StringComparison.InvariantCultureIgnoreCase ) ||
				String.Equals( propName, DeleteRawReplyXsdPropName, StringComparison.InvariantCultureIgnoreCase ) ) {
				blobType = "RawReplyXSD";
			}
			return blobType;
			}
		/// <summary>
		/// If message type has a blob for the blob type that we're replacing/deleting, we delete it.
		/// </summary>
		/// <returns>true if this blob got deleted, false if we did not delete it.</returns>
		private bool deleteBlobIfProperty( string propName,
			EISGWRepositoryDataAccess dataAccess,
			ServerRepositoryCommandData commandData, SaveContext context,
			long eismsgtypenum, long previous_blobnum ) {
			bool was_deleted = false;
			// A previous number of 0 means there is no stored blob, so nothing is purged and false
			// is returned.
			if(previous_blobnum != 0) {
				bool should_delete = commandData.HasBlobStream( propName );

				// When site customizations are removed, the blob is not replaced by a new one. The propName is set to an empty string though.
				// The originally existed blob must be deleted
				if(!should_delete) {
					// Without a stream, any non-blank value stored under propName also triggers
					// the purge. This is how the delete flags and removed customizations reach the
					// delete.
					should_delete = !String.IsNullOrWhiteSpace( commandData.GetProperty( propName, String.Empty ) );
				}

				if(should_delete) {
					// The purge runs in the save's transaction scope, alongside the row update
					// that follows.
					BlobAccess<eismbblobdata>.DeleteBlob( context.TransactionScope, previous_blobnum );
					was_deleted = true; //this delete purged a blob.

					string blobTypeName = getBlobType( propName );
					if(!String.IsNullOrEmpty( blobTypeName )) {//if we can find it in the message broker audit tables
						MessageBrokerLogger.LogBlobDataOperation( context.Session, previous_blobnum, blobTypeName, commandData.GetDataObject<eismbmsgtype>().eismsgtypenum, MessageBrokerTxLogManager.BlobDataOperation.BlobAction.Purge );
					}
				}
			}
			return was_deleted;
		}
	}
}
