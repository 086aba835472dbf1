using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Default factory used when nothing has been registered in
	/// DocumentTypeOrderDataAccessRegistry.
	/// </summary>
	internal class DocumentTypeOrderDataAccessFactory : IDocumentTypeOrderDataAccessFactory
	{
		/// <summary>
		/// Creates an instance of <see cref="IDocumentTypeOrderDataAccess"/> with the interface used to interact with document type order.
		/// </summary>
		/// <param name="context"> The DatabaseContext object for accessing the database. </param>
		/// <returns> Returns the created instance. </returns>
		public IDocumentTypeOrderDataAccess Create( DatabaseContext context )
		{
			return new DocumentTypeOrderDataAccess( context );
		}
	}

	/// <summary>
	/// The DataAccess class used to interact with document type order.
	/// </summary>
	public class DocumentTypeOrderDataAccess : Meldanix.Core.Data.IDocumentTypeOrderDataAccess
	{
		/// <summary>
		/// DocumentTypeOrderDataAccess constructor.
		/// </summary>
		public DocumentTypeOrderDataAccess( DatabaseContext dbContext )
		{
			_dbContext = dbContext;
		}

		/// <summary>
		/// Gets the document type order for current user and specified SQ.
		/// </summary>
		/// <param name="scanQueueID"> The specified SQ. </param>
		/// <param name="userID"> The current user's ID. </param>
		/// <returns> Returns all of the document type id for the current user and scan queue. </returns>
		public IEnumerable<long> GetDocTypeOrderForCurrentUserAndSpecifiedScanQueue( long scanQueueID, long userID )
		{
			// Rows come back sorted by SORTORDER, so the sequence matches the order the list was
			// last saved in. An empty sequence means no order has been saved for this user and
			// queue.
			return _dbContext.Execute( _getDocTypeOrderForCurrentUserAndSpecifiedScanQueue, scanQueueID, userID )
				.Select( ado => ado.GetDataObject<itemtypeorderxuserxsq>( ) ).Select( dto => dto.itemtypenum );
		}

		/// <summary>
		/// Updates document type order for current user and given scan queue.
		/// </summary>
		/// <param name="docTypeIDs"> List of DT ids in order. </param>
		/// <param name="scanQueueID"> The current SQ id. </param>
		/// <param name="userID"> The current user id. </param>
		public void UpdateDocTypeOrderForCurrentUserAndSpecifiedScanQueue( List<long> docTypeIDs, long scanQueueID, long userID )
		{
			// Delete must come before insert; otherwise the old rows remain alongside the new ones
			// and SORTORDER values repeat. The two calls run as separate statements in the given
			// context.
			RemoveAllEntriesForCurrentUserAndSpecifiedScanQueue( scanQueueID, userID );
			SaveDocTypeOrderForCurrentUserAndSpecifiedScanQueue( docTypeIDs, scanQueueID, userID );
		}

		private void RemoveAllEntriesForCurrentUserAndSpecifiedScanQueue( long scanQueueID, long userID )
		{
			_dbContext.Execute( _deleteItemtypeOrderByUserAndScanQueueQuery, scanQueueID, userID );
		}

		/// <summary>
		/// Sort order starts at 1 and rises by one per ID in list order, so [42, 7, 19] is stored
		/// as 42→1, 7→2, 19→3. Duplicate IDs are inserted as separate rows, and an empty list
		/// leaves no rows.
		/// </summary>
		private void SaveDocTypeOrderForCurrentUserAndSpecifiedScanQueue( List<long> docTypeIDs, long scanQueueID, long userID )
		{
			long order = 1;
			foreach( var dtId in docTypeIDs )
			{
				var typeOrder = new itemtypeorderxuserxsq
				{
					itemtypenum = dtId,
					scanqueuenum = scanQueueID,
					usernum = userID,
					sortorder = order++
				};
				_dbContext.Insert( typeOrder );
			}
		}

		private readonly DatabaseContext _dbContext;

		/// <summary>
		/// Takes the scan queue value first and the user value second, the same order the Execute
		/// call passes them in.
		/// </summary>
		private readonly IQuery _getDocTypeOrderForCurrentUserAndSpecifiedScanQueue = Select.Columns( itemtypeorderxuserxsq.Columns.ITEMTYPENUM, itemtypeorderxuserxsq.Columns.SORTORDER )
					.From<itemtypeorderxuserxsq>( )
					.Where.Column( itemtypeorderxuserxsq.Columns.SCANQUEUENUM ).Equals.Value
					.And.Column( itemtypeorderxuserxsq.Columns.USERNUM ).Equals.Value
					.OrderAscendingBy.Column( itemtypeorderxuserxsq.Columns.SORTORDER )
					.EndQuery;

		/// <summary>
		/// Static and shared by all instances; its values bind scan queue first, then user.
		/// </summary>
		private static readonly IModifierQuery _deleteItemtypeOrderByUserAndScanQueueQuery = Delete<itemtypeorderxuserxsq>.Where.
					 Column( itemtypeorderxuserxsq.Columns.SCANQUEUENUM ).Equals.Value.And.
					 Column( itemtypeorderxuserxsq.Columns.USERNUM ).Equals.Value.EndQuery;
	}
}
