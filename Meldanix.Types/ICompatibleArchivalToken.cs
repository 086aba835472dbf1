/*
 * A read-only, disposable view of an archival token: the action as a string, ids, date formats,
 * pages, a page range, a revision, posted data, keywords, behavior and a commit flag.
 */
using System;

namespace Meldanix.Types
{
	public interface ICompatibleArchivalToken : IDisposable
	{
		string ActionString { get; }

		string Date { get; }

		long FileTypeId { get; }

		string DateFormat { get; }

		string TimeFormat { get; }

		long DocumentId { get; }

		long DocumentTypeId { get; }

		/// <summary>
		/// Pages is an untyped ArrayList, so readers must cast each entry.
		/// </summary>
		System.Collections.ArrayList Pages { get; }

		string PageRange { get; }

		long RevisionId { get; }

		string PostData { get; }
		/// <summary>
		/// Keyword records and single keywords come in separate element lists.
		/// </summary>
		Meldanix.Public.IElementList KeywordRecordCollection { get; }

		Meldanix.Public.IElementList Keywords { get; }

		Meldanix.Public.IPropertyBag Behavior { get; }

		bool CommitDocument { get; }
	}	
}
