/*
 * Declares the abstract source that looks up a data set's values for a search term.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;

namespace Meldanix.Common.Forms
{
    public abstract class DatasetValueProvider
    {
        public abstract GetDatasetValuesResult GetDatasetValues(string searchTerm);
    }
}
