/*
 * Supplies choices for a keyword field backed by a cascading data set. It finds the data set
 * registered for the keyword type and walks to the nodes under the stored parent values. It
 * returns their localized texts and flags whether any node's raw value equals the search term,
 * ignoring case.
 */
using Meldanix.Common.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Disconnected.Core.UnityForms.DatasetValueProviders
{
	internal sealed class CascadingDatasetValueProvider : KeywordDatasetValueProviderBase
	{
		/// <summary>
		/// Holds the caller's list itself, so changes made to it later show in later lookups.
		/// </summary>
		private readonly List<string> _parentValues;

		public CascadingDatasetValueProvider(FormField field, KeywordType keywordType, List<string> parentValues) : base(field, keywordType)
		{
            _parentValues = parentValues;
		}

		protected override GetDatasetValuesResult GetDatasetValuesCore(string searchTerm)
		{
            IEnumerable<CascadingDataSetValue> mssqlContext = DataContexts.OnBaseDataContext.GetCollection<CascadingDataSetValue>();
            // The collection is typed as IEnumerable, so Where runs in memory; with no matching
            // row the result stays empty.
            var dataSet = mssqlContext.Where(val => val.KeywordTypeID == KeywordType.ID).FirstOrDefault();
            var returnData = new GetDatasetValuesResult();

			if (dataSet != null) // Should never be null, but.....
			{
                var nodes = CascadingDataSetValue.NavigateToNodes(dataSet.CascadingDataSetID, _parentValues, searchTerm);
                if (nodes != null)
                {
                    var isMatch = false;
                    foreach (var node in nodes)
                    {
                        if (!isMatch)
                        {
                            isMatch = searchTerm.Equals(node.RawValue, System.StringComparison.CurrentCultureIgnoreCase);
                        }

                        returnData.Values.Add(node.LocalizedValue);
                    }
                    returnData.SearchTermIsExactMatch = isMatch;
                }
			}

			return returnData;
		}
	}
}
