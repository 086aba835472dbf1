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
        /// The values for the search term, as <see cref="GetDatasetValuesCore"/> gives them.
        /// </summary>
        public override GetDatasetValuesResult GetDatasetValues(string searchTerm)
        {
            return GetDatasetValuesCore(searchTerm);
        }

        protected abstract GetDatasetValuesResult GetDatasetValuesCore(string searchTerm);
    }
}
