/*
 * Names the aggregate kinds for the report processor; None is 0, so it is the default value.
 */
using System;
using Meldanix.Types;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    #region AggregateType Enum
    internal enum AggregateType
    {
        None,
        Accumulator,
        Min,
        Max,
        Average,
        Count,
        MinNZ
    }
    #endregion
}
