using System;
using System.Collections.Generic;
using System.IO;
using FenteLor;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;

namespace Meldanix.Common.Forms
{
    public abstract class UnityFormDatasetValueProviderBase : DatasetValueProvider
    {
        private readonly long _datasetnum;

        /// <summary>
        /// The values of the field's user data set, under the field's mask.
        /// </summary>
        protected UnityFormDatasetValueProviderBase(FormField field)
            : this(field.Datasetnum, MaskOf(field))
        {
        }

        protected UnityFormDatasetValueProviderBase(long datasetnum, MaskedString mask)
        {
            _datasetnum = datasetnum;
            Mask = mask;
        }

        /// <summary>
        /// The mask of the field the values are for; null when it has none.
        /// </summary>
        protected MaskedString Mask { get; }

        /// <summary>
        /// The data set's values in the order <see cref="GetDatasetValues(long)"/> gives them: all of
        /// them for an empty search term, else those holding the term, ignoring case; a value equal
        /// to the term marks the result as an exact match.
        /// </summary>
        public override GetDatasetValuesResult GetDatasetValues(string searchTerm)
        {
            var result = new GetDatasetValuesResult();
            foreach (ufdatasetvalues row in GetDatasetValues(_datasetnum))
            {
                string value = row.ufdatasetvalue ?? string.Empty;
                if (string.IsNullOrEmpty(searchTerm))
                {
                    result.Values.Add(value);
                }
                else if (value.Equals(searchTerm, StringComparison.CurrentCultureIgnoreCase))
                {
                    result.Values.Add(value);
                    result.SearchTermIsExactMatch = true;
                }
                else if (value.IndexOf(searchTerm, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    result.Values.Add(value);
                }
            }
            return result;
        }

        protected abstract IEnumerable<ufdatasetvalues> GetDatasetValues(long datasetnum);

        private static MaskedString MaskOf(FormField field)
        {
            if (string.IsNullOrEmpty(field.Mask))
            {
                return null;
            }
            var mask = new MaskedString();
            mask.TrySetMask(field.Mask, field.MaskStatics);
            return mask;
        }
    }
}
