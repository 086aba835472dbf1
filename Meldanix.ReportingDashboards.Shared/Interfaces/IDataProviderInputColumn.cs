/*
 * An input column of a data provider with a read-only ID and Sequence. TryGetValue looks up an
 * IInputParameter for a given input definition, try-pattern style.
 */
using System;
using FenteLor;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Interfaces {
    public interface IDataProviderInputColumn {
        String ColumnID { get; }
        long DataProviderID { get; set; }
        long Sequence { get; }
        IDataProviderInputColumn Clone();
        rptdataproviderxcols GetDataBaseObject();
        bool TryGetValue(IInputDefinition column, out IInputParameter val);
    }
}
