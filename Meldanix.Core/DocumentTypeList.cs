using System;
using Meldanix.Data.Legacy;
using System.Linq;

namespace Meldanix.Core
{
	/// <summary>
	/// This class represents a collection of DocumentType instances.
	/// </summary>
	public sealed class DocumentTypeList : DataObjectList<DocumentType>
	{
		/// <summary>
		/// Computed once, on first read of QueryWarningLevel. Items added or removed after that are
		/// not reflected in the cached result.
		/// </summary>
		private Lazy<DocumentType.QueryWarningLevel> _totalQueryWarningLevel;

		/// <summary>
		/// Constructs a default instance of the DocumentTypeList class.
		/// </summary>
		public DocumentTypeList() : base()
		{
			// Lazy's default mode is thread-safe, so concurrent first reads run
			// calculateQueryWarningLevel only once.
			_totalQueryWarningLevel = new Lazy<DocumentType.QueryWarningLevel>
				(calculateQueryWarningLevel);
		}

		/// <summary>
		/// The strictest DocumentType.QueryWarningLevel value taken from all of 
		/// the document types within a search.
		/// </summary>
		public DocumentType.QueryWarningLevel QueryWarningLevel
		{
			get
			{
				return _totalQueryWarningLevel.Value;
			}
		}

		/// <summary>
		/// Calculates the strictest QueryWarningLevel value taken from all of
		/// the document types within this list.
		/// </summary>
		/// <remarks>
		/// This function determines the strictest QueryWarningLevel value of all
		/// of the DocType objects by collecting whether a date or a keyword is
		/// required and whether any of the levels cancels the query.
		/// 
		/// This method determines the strictest query-warning level instead of using a
		/// simple method, such as taking the maximum of the QueryWarningLevel (enum) values,
		/// because the maximum value of a query-warning level does not aggregate
		/// the strongest warning level for the DocTypeList.
		/// 
		/// For example, a list with two doctypes, one with a requirement of 
		/// date and another with a requirement of keyword yields
		/// a strongest query-warning level of 
		/// QueryWarningLevel.WarnAndRunBothDateAndKeywordRequired.
		/// </remarks>
		/// <returns>
		/// A QueryWarningLevel enum value representing the strictest
		/// QueryWarningLevel in the list.
		/// </returns>
		private DocumentType.QueryWarningLevel calculateQueryWarningLevel()
		{
			// The date and keyword flags record which inputs are required. The prompt and cancel
			// flags record whether any type runs or cancels. The result is rebuilt from these four
			// flags.
			bool dateCheck = false;
			bool keywordCheck = false;
			bool shouldPrompt = false;
			bool canCancel = false;

			// An empty list, or one where every type is WarnNone, leaves all flags false and
			// yields WarnNone.
			foreach (DocumentType dt in this)
			{
				DocumentType.QueryWarningLevel tempLevel = dt.Options.QueryWarningLevel;

				// The Either levels set neither requirement flag. They only affect the result
				// through shouldPrompt or canCancel.
				if (tempLevel != DocumentType.QueryWarningLevel.WarnNone)
				{
					if (tempLevel == DocumentType.QueryWarningLevel.WarnAndRunKeywordRequired ||
						tempLevel == DocumentType.QueryWarningLevel.WarnAndCancelKeywordRequired)
					{
						keywordCheck = true;
					}
					else if (
						tempLevel == DocumentType.QueryWarningLevel
							.WarnAndRunDateRequired ||
						tempLevel == DocumentType.QueryWarningLevel
							.WarnAndCancelDateRequired)
					{
						dateCheck = true;
					}
					else if (
						tempLevel == DocumentType.QueryWarningLevel
							.WarnAndRunBothDateAndKeywordRequired ||
						tempLevel == DocumentType.QueryWarningLevel
							.WarnAndCancelBothDateAndKeywordRequired)
					{
						keywordCheck = true;
						dateCheck = true;
					}

					// Any non-None level that is not one of these four run levels counts as
					// cancelling. This includes every cancel level and any other enum value.
					if (tempLevel == DocumentType.QueryWarningLevel
								.WarnAndRunEitherDateOrKeywordRequired ||
						tempLevel == DocumentType.QueryWarningLevel
								.WarnAndRunDateRequired || 
						tempLevel == DocumentType.QueryWarningLevel
								.WarnAndRunKeywordRequired ||
						tempLevel == DocumentType.QueryWarningLevel
								.WarnAndRunBothDateAndKeywordRequired)
					{
						shouldPrompt = true;
					}
					else
					{
						canCancel = true;
					}
				}
			}

			// Cancel beats prompt. For example, WarnAndRunDateRequired plus
			// WarnAndCancelKeywordRequired gives WarnAndCancelBothDateAndKeywordRequired.
			if (canCancel)
			{
				if (dateCheck && keywordCheck)
				{
					return DocumentType.QueryWarningLevel.WarnAndCancelBothDateAndKeywordRequired;
				}
				else if (!dateCheck && keywordCheck)
				{
					return DocumentType.QueryWarningLevel.WarnAndCancelKeywordRequired;
				}
				else if (dateCheck && !keywordCheck)
				{
					return DocumentType.QueryWarningLevel.WarnAndCancelDateRequired;
				}
				else
				{
					// Reached only when a type has WarnAndCancelEitherDateOrKeywordRequired and no
					// type needs a specific date or keyword.
					return DocumentType.QueryWarningLevel.WarnAndCancelEitherDateOrKeywordRequired;
				}
			}
			else if (shouldPrompt)
			{
				if (dateCheck && keywordCheck)
				{
					return DocumentType.QueryWarningLevel.WarnAndRunBothDateAndKeywordRequired;
				}
				else if (!dateCheck && keywordCheck)
				{
					return DocumentType.QueryWarningLevel.WarnAndRunKeywordRequired;
				}
				else if (dateCheck && !keywordCheck)
				{
					return DocumentType.QueryWarningLevel.WarnAndRunDateRequired;
				}
				else
				{
					return DocumentType.QueryWarningLevel.WarnAndRunEitherDateOrKeywordRequired;
				}
			}

			return DocumentType.QueryWarningLevel.WarnNone;
		}
	}
}
