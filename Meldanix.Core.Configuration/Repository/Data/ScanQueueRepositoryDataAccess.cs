/*
 * Reads and maintains the database rows that tie a scan queue to user groups and document types,
 * and clears the per-queue custom and image processing rows. Each method builds its own
 * DataOperation from the base class and filters it with a WhereClause of key columns. The link
 * methods work as pairs: a save looks the row up and inserts it only when missing, and a remove
 * looks it up and deletes it only when found.
 */
using System.Linq;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Configuration.Repository.Data
{
	public class ScanQueueRepositoryDataAccess : DataAccessBase
	{
		public ScanQueueRepositoryDataAccess(RepositoryDataAccess repositoryDataAccess)
			: base(repositoryDataAccess.DataSourceName)
		{}

		/// <summary>
		/// Hands the transaction scope to the base instead of a data source name; the other two
		/// constructors pass only a data source name.
		/// </summary>
		public ScanQueueRepositoryDataAccess(RepositoryDataAccess repositoryDataAccess, TransactionScope transactionScope)
			: base(transactionScope)
		{}

		public ScanQueueRepositoryDataAccess(DatabaseContext dbContext)
			: base(dbContext.DataSourceName)
		{}

		/// <summary>
		/// Upsert keyed on both columns: for queue 5 and group 9, the first call finds no
		/// usergscanqueue row and inserts (5, 9); a second call finds it and writes it back through
		/// Update under the same filter instead of inserting again.
		/// </summary>
		public void SaveQueueToUserGroupLink( long scanQueueID, long userGroupID )
		{
			DataOperation dO = NewDataOperation();
			WhereClause wc = new WhereClause();
            wc.Add( usergscanqueue.Columns.QUEUENUM, scanQueueID );
            wc.Add( usergscanqueue.Columns.USERGROUPNUM, userGroupID );
            usergscanqueue userGQueue = dO.Select<usergscanqueue>( wc );
            if( userGQueue == null )
            {
                userGQueue = new usergscanqueue();
                userGQueue.queuenum = scanQueueID;
                userGQueue.usergroupnum = userGroupID;
                dO.Insert<usergscanqueue>( userGQueue );
            }
            else
            {
            	dO.Update<usergscanqueue>(userGQueue, wc);
            }
		}

		/// <summary>
		/// Deletes only when the lookup finds a row, so removing a link that does not exist does
		/// nothing and raises no error here.
		/// </summary>
		public void RemoveQueueToUserGroupLink( long scanQueueID, long userGroupID )
		{
			DataOperation dO = NewDataOperation();
			WhereClause wc = new WhereClause();
            wc.Add( usergscanqueue.Columns.QUEUENUM, scanQueueID );
            wc.Add( usergscanqueue.Columns.USERGROUPNUM, userGroupID );
            usergscanqueue userGQueue = dO.Select<usergscanqueue>( wc );
            if( userGQueue != null )
            {
                dO.Delete<usergscanqueue>( wc );
            }		
		}

		/// <summary>
		/// Document type links live in scanqueuexit, where the type ID goes into the itemtypenum
		/// column; the flow matches the user group upsert.
		/// </summary>
		public void SaveQueueToDocumentTypeLink( long scanQueueID, long documentTypeID )
		{
			DataOperation dO = NewDataOperation();
			WhereClause wc = new WhereClause();
            wc.Add( FenteLor.scanqueuexit.Columns.QUEUENUM, scanQueueID );
            wc.Add( FenteLor.scanqueuexit.Columns.ITEMTYPENUM, documentTypeID );
            FenteLor.scanqueuexit scanQ = dO.Select<FenteLor.scanqueuexit>( wc );
            if( scanQ == null )
            {
                scanQ = new FenteLor.scanqueuexit();
                scanQ.queuenum = scanQueueID;
                scanQ.itemtypenum = documentTypeID;
                dO.Insert<FenteLor.scanqueuexit>( scanQ );
            }
            else
            {
            	dO.Update<FenteLor.scanqueuexit>(scanQ, wc);
            }
		}

		public void RemoveQueueToDocumentTypeLink(long scanQueueID, long documentTypeID)
		{
			DataOperation dO = NewDataOperation();
			WhereClause wc = new WhereClause();
			wc.Add(FenteLor.scanqueuexit.Columns.QUEUENUM, scanQueueID);
			wc.Add(FenteLor.scanqueuexit.Columns.ITEMTYPENUM, documentTypeID);
			FenteLor.scanqueuexit scanQ = dO.Select<FenteLor.scanqueuexit>(wc);
			if (scanQ != null)
			{
				dO.Delete<FenteLor.scanqueuexit>(wc);
			}
		}

		/// <summary>
		/// Returns whatever Select yields for the queue number; the save methods in this class
		/// treat a null from Select as no matching row.
		/// </summary>
		public FenteLor.scanqueue GetScanQueueByID( long scanQueueID )
		{
            DataOperation dO = NewDataOperation();
            WhereClause wc = new WhereClause();
            wc.Add( scanqueue.Columns.QUEUENUM, scanQueueID );
            return dO.Select<scanqueue>( wc );
		}

		/// <summary>
		/// Reads and writes the same scanqueuexit rows, keyed the same way, as
		/// SaveQueueToDocumentTypeLink.
		/// </summary>
		public void SaveQueueToDocTypeLink(long scanQueueID, long docTypeID)
		{
			DataOperation dO = NewDataOperation();
			WhereClause wc = new WhereClause();
			wc.Add(FenteLor.scanqueuexit.Columns.QUEUENUM, scanQueueID);
			wc.Add(FenteLor.scanqueuexit.Columns.ITEMTYPENUM, docTypeID);
			FenteLor.scanqueuexit scanQ = dO.Select<FenteLor.scanqueuexit>(wc);
			if (scanQ == null)
			{
				scanQ = new FenteLor.scanqueuexit();
				scanQ.queuenum = scanQueueID;
				scanQ.itemtypenum = docTypeID;
				dO.Insert<FenteLor.scanqueuexit>(scanQ);
			}
			else
			{
				dO.Update<FenteLor.scanqueuexit>(scanQ, wc);
			}
		}

		public void RemoveQueueToDocTypeLink(long scanQueueID, long docTypeID)
		{
			DataOperation dO = NewDataOperation();
			WhereClause wc = new WhereClause();
			wc.Add(FenteLor.scanqueuexit.Columns.QUEUENUM, scanQueueID);
			wc.Add(FenteLor.scanqueuexit.Columns.ITEMTYPENUM, docTypeID);
			FenteLor.scanqueuexit scanQ = dO.Select<FenteLor.scanqueuexit>(wc);
			if (scanQ != null)
			{
				dO.Delete<FenteLor.scanqueuexit>(wc);
			}
		}

		/// <summary>
		/// Deletes every sqbatchcustom row for the queue in one call, with no lookup first, unlike
		/// the remove methods.
		/// </summary>
		public void CleanupCustomProcessingTablesForScanQueue(long scanQueueID)
		{
			DataOperation dO = NewDataOperation();
			WhereClause wc = new WhereClause();
			wc.Add(FenteLor.sqbatchcustom.Columns.QUEUENUM, scanQueueID);
			dO.Delete<FenteLor.sqbatchcustom>(wc);			
        }

		/// <summary>
		/// Same unconditional delete as the custom cleanup, applied to the scanqueueprocess rows
		/// for the queue.
		/// </summary>
		public void CleanupImageProcessingTablesForScanQueue(long scanQueueID)
		{
			DataOperation dO = NewDataOperation();
			WhereClause wc = new WhereClause();
			wc.Add(FenteLor.scanqueueprocess.Columns.QUEUENUM, scanQueueID);
			dO.Delete<FenteLor.scanqueueprocess>(wc);			
        }
	}
}
