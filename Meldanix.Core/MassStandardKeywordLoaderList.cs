/*
 * Splits the loaded keywords into plain and synonym keywords. The synonym keywords go through
 * FilterSynonymKeywordValues for the data source and are appended after all plain keywords.
 */
namespace Meldanix.Core
{
	using Meldanix.Common.Core;
	using Meldanix.Common.Core.Keywords;
	using Meldanix.Data.Legacy;

	internal class MassStandardKeywordLoaderList : DataObjectList<MassStandardKeywordLoader>
	{
		public KeywordList GetKeywords(string dataSourceName)
		{
			KeywordList keywords = new KeywordList();
			KeywordList synonyms = new KeywordList();

			foreach (MassStandardKeywordLoader loader in this)
			{
				Keyword keyword = loader.GetKeyword();

				if (keyword.KeywordType.IsSynonym)
				{
					synonyms.Add(keyword);
				}
				else
				{
					keywords.Add(keyword);
				}
			}
			// If there are any synonyms in the list, fill their values
			if (synonyms.Count > 0)
			{
				// Synonym results come after every plain keyword, so the output order can differ
				// from the row order.
				keywords.AddRange(KeywordValueUtility.FilterSynonymKeywordValues(dataSourceName, synonyms));
			}
			return keywords;
		}

		object _syncLock = new object();
	}
}
