using System;

namespace Meldanix.Common.Core.ReportServices.Flags {
    [Flags]
    public enum ItemXUserFlags {
        AddRemoveDataProviders,
        Edit,
        EditDataProviders,
        Export,
        ExportAccess,
        ExportData,
        IsOwner,
        MANIPULATE_DASHBOARDDATAPROVIDERS,
        Share,
        ShareAccess,
        ShareReport,
        ShareRights,
        UpdateDataProviders,
    }
}
