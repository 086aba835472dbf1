using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// The bits of a keyword dataset row's flags column (keyworddataset.flags).
    /// </summary>
    [Flags]
    public enum KeywordDataSetFlags : long
    {
        None = 0,
        /// <summary>The keyword type's dataset is filled from an external data source.</summary>
        UsesExternalDataSet = 0x1,
        AllowExternalDataSources = UsesExternalDataSet,
    }
}
