/*
 * Serves an in-memory document list as a result set by walking an index. The index starts at -1,
 * so the first MoveNext lands on index 0. No display items are reported.
 */
using System;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// Container for a collection of documents.
	/// </summary>
	public class DocumentCollectionResults : DocumentResults
	{
		DocumentList _docs = null;
		int _pos = 0;

		public DocumentCollectionResults(Session session, DocumentList documents)
			: base(session)
		{
			_docs = documents;
			_pos = -1; // Consistent with other results objects.
		}

		public override Document Current
		{
			get
			{
				// Valid only after MoveNext has returned true.
				return this._docs[_pos];
			}
		}

		public override bool MoveNext()
		{
			if (++_pos >= this._docs.Count)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		public override QueryDisplayItemList DisplayItems
		{
			get { return null; }
		}
	}
}
