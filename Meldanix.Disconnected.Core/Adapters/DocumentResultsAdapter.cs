/*
 * Walks query results one document at a time and hands out a new DocumentAdapter for the current
 * item, so MoveNext must be called before GetCurrent.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Adapters;

namespace Meldanix.Disconnected.Core.Adapters
{
	internal sealed class DocumentResultsAdapter : DocumentResultsAdapterBase<IEnumerable<Document>>
	{
		private readonly IEnumerator<Document> _enumerator;
		private bool _isDisposed;

		public DocumentResultsAdapter(IEnumerable<Document> documents) : base(documents)
		{
			// The enumerator is taken once here, so each adapter walks its results only a single
			// time.
			_enumerator = documents.GetEnumerator();
		}

		public override IDocumentAdapter GetCurrent()
		{
			return new DocumentAdapter(_enumerator.Current);
		}

		public override bool MoveNext()
		{
			return _enumerator.MoveNext();
		}

		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				// The flag makes repeated Dispose calls harmless, and the enumerator is released
				// only when disposing is true.
				if (disposing)
					_enumerator.Dispose();

				_isDisposed = true;
			}
		}
	}
}
