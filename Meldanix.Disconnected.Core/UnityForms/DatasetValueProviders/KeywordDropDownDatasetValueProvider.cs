/*
 * Builds drop-down choices from keyword values already stored on documents. It selects document
 * keywords of the field's keyword type and optionally collapses duplicates. It keeps those whose
 * localized text starts with the search term and reports whether any raw value equals the term.
 */
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Common.Forms;
using System.Collections.Generic;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.UnityForms.DatasetValueProviders
{
	internal sealed class KeywordDropDownDatasetValueProvider : KeywordDatasetValueProviderBase
	{
		public KeywordDropDownDatasetValueProvider(FormField field, KeywordType keywordType) : base(field, keywordType)
		{
		}

		protected override GetDatasetValuesResult GetDatasetValuesCore(string searchTerm)
		{
			IEnumerable<DocumentKeyword> keywords = from keyword in OnBaseDataContext.Current.DocumentKeywords where keyword.KeywordTypeID == this.KeywordType.ID select keyword;
			if (KeywordType.DisplayDistinctOnly)
			{
                // ToList brings the rows into memory so Distinct can use the custom comparer; the
                // first keyword of each encrypted value is kept.
                keywords = keywords.ToList<DocumentKeyword>().Distinct(new DocumentKeywordComparer());
			}

			var returnData = new GetDatasetValuesResult();
			bool isMatch = false;
			var comparison = searchTerm.ToUpperInvariant();
			foreach (DocumentKeyword keyword in keywords)
			{
				// An empty term keeps every keyword; otherwise an invariant upper-case prefix test
				// is used, so term "ab" keeps "Abc".
				if (string.IsNullOrEmpty(searchTerm) || keyword.LocalizedValue.ToUpperInvariant().StartsWith(comparison))
				{
					if (!isMatch)
					{
						isMatch = searchTerm.Equals(keyword.RawValue.ToString(), System.StringComparison.CurrentCultureIgnoreCase);
					}

					returnData.Values.Add(keyword.LocalizedValue);
				}
			}

			returnData.SearchTermIsExactMatch = isMatch;

			return returnData;
		}

		private sealed class DocumentKeywordComparer : IEqualityComparer<DocumentKeyword>
		{
			public bool Equals(DocumentKeyword x, DocumentKeyword y)
			{
                return x.EncryptedRawValue.Equals(y.EncryptedRawValue);
			}

			public int GetHashCode(DocumentKeyword obj)
			{
                return obj.EncryptedRawValue.GetHashCode();
			}
		}
	}
}
