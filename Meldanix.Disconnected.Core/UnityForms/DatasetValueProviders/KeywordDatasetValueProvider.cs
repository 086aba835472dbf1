/*
 * Lists the data-set values of a keyword type for a search term, returning their localized texts
 * and whether one raw value equals the term ignoring case.
 */
using Meldanix.Common.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;

namespace Meldanix.Disconnected.Core.UnityForms.DatasetValueProviders
{
	internal sealed class KeywordDatasetValueProvider : KeywordDatasetValueProviderBase
	{
		public KeywordDatasetValueProvider(FormField field, KeywordType keywordType) : base(field, keywordType)
		{
		}

		protected override GetDatasetValuesResult GetDatasetValuesCore(string searchTerm)
		{
			var returnData = new GetDatasetValuesResult();

			bool isMatch = false;
			// Filtering by the term happens inside GetDataSetValuesForKeywordType; this loop only
			// gathers and checks.
			foreach (DataSetValue value in DataSet.GetDataSetValuesForKeywordType(KeywordType.ID, searchTerm))
			{
				if (!isMatch)
				{
					isMatch = searchTerm.Equals(value.RawValue, System.StringComparison.CurrentCultureIgnoreCase);
				}

				returnData.Values.Add(value.LocalizedValue);
			}

			returnData.SearchTermIsExactMatch = isMatch;

			return returnData;
		}
	}
}
