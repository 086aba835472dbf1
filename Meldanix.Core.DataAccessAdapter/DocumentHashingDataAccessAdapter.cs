/*
 * Reads and writes a single stored hash for each item, revision and file type combination. The
 * factory builds a context from the session's data source name unless one is given, then wraps it
 * in the adapter. GetHash returns the stored hash text, or an empty string when none exists.
 * InsertOrUpdateHash reads the same key first to decide between an update and an insert.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using System;
using System.Linq;

namespace Meldanix.Core.DataAccessAdapter
{  
	public class DocumentHashingDataAccessAdapterFactory : IDocumentHashingDataAccessFactory
	{
		public IDocumentHashingDataAccess Create(Session session)
		{
			return Create(session, DocumentHashingContext.Create(session.DataSourceName));
		}

		public IDocumentHashingDataAccess Create(Session session, IDocumentHashingContext context)
		{
			return new DocumentHashingDataAccessAdapter(session, context);
		}
	}

	internal class DocumentHashingDataAccessAdapter : IDocumentHashingDataAccess
	{
		private string _dataSourceName;
		private Session _session;
		private IDocumentHashingContext _context;

		internal DocumentHashingDataAccessAdapter(Session session, IDocumentHashingContext context)
		{
			_dataSourceName = session.DataSourceName;
			_session = session;
			_context = context;
		}

		public string GetHash(long ItemNum, long RevNum, long FileTypeNum)
		{
			var output = string.Empty;
			var hashes = _context.GetHash(ItemNum, RevNum, FileTypeNum);
			// Two or more rows for one key is treated as an error rather than picking one, while
			// zero rows leaves the empty string.
			if (hashes.Count() > 1)
			{
				throw new Exception("The supplied Document, Revision and File Type combination cannot have more than one hash value.");
			}

			if (hashes.Count() > 0)
			{
				output = hashes.First().hashdata;
			}
			return output;
		}

		public void InsertOrUpdateHash(long ItemNum, long RevNum, long FileTypeNum, long UserNum, DateTime Date, string Hash)
		{
			// A null or empty hash is rejected before any database work.
			if (string.IsNullOrEmpty(Hash))
			{
				throw new Exception("The supplied Hash value cannot be null or empty.");
			}

			// The existence check and the write that follows run inside one SustainedConnection
			// scope. That scope is disposed when the block ends, including when the duplicate
			// check throws.
			using (_context.SustainedConnection())
			{
				var hashes = _context.GetHash(ItemNum, RevNum, FileTypeNum);
				if (hashes.Count() > 1)
				{
					throw new Exception("The supplied Document, Revision and File Type combination cannot have more than one hash value.");
				}

				if (hashes.Count() > 0)
				{
					// Update already exists
					_context.UpdateHash(ItemNum, RevNum, FileTypeNum, UserNum, Date, Hash);
				}
				else
				{
					// Insert new hash
					var hashRecord = new dochash
					{
						itemnum = ItemNum,
						docrevnum = RevNum,
						filetypenum = FileTypeNum,
						usernum = UserNum,
						hashdate = Date,
						hashdata = Hash
					};
					_context.Insert(hashRecord);
				}
			}
		}
	}
}
