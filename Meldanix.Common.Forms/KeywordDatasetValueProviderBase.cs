using System;
using System.Collections.Generic;
using System.IO;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;

namespace Meldanix.Common.Forms
{
    public abstract class KeywordDatasetValueProviderBase : DatasetValueProvider
    {
        /// <summary>
        /// The values of a form field that takes its values from a keyword type.
        /// </summary>
        protected KeywordDatasetValueProviderBase(FormField field, KeywordType keywordType)
        {
            Field = field;
            KeywordType = keywordType;
        }

        /// <summary>The form field the values are for.</summary>
        protected FormField Field { get; }

        /// <summary>The keyword type the values come from.</summary>
        protected KeywordType KeywordType { get; }

        /// <summary>
        /// The values for the search term, as <see cref="GetDatasetValuesCore"/> gives them.
        /// </summary>
        public override GetDatasetValuesResult GetDatasetValues(string searchTerm)
        {
            return GetDatasetValuesCore(searchTerm);
        }

        protected abstract GetDatasetValuesResult GetDatasetValuesCore(string searchTerm);
    }
}
