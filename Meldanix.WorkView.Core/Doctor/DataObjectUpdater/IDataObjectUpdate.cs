/*
 * An implementation reports its UpdateType, is initialized per data source through
 * ITableUpdaterDataAccess, and updates one DataObject at a time, logging under a doctor mode.
 */
using System.Threading.Tasks;
using Meldanix.WorkView.Core.Doctor.ViewUpdater;
using System.Threading;
using Meldanix.Data;
using Meldanix.Common.Core.WorkView;

namespace Meldanix.WorkView.Core.Doctor.DataObjectUpdater;

internal interface IDataObjectUpdate
{
    WVDoctorDataObjectUpdateType UpdateType { get; }
    Task InitializeAsync(string dataSourceName, ITableUpdaterDataAccess dataAccess);
    Task<bool> PerformUpdateAsync(string dataSourceName, DataObject dataObject, WVResultsLogItem propertyLog, WorkViewDoctorMode mode, CancellationToken cancellation);
}
