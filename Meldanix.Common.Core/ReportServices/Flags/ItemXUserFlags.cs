using System;

namespace Meldanix.Common.Core.ReportServices.Flags {
    /// <summary>
    /// The optional permissions of a user's item assignment row (dashboardxuser.flags), one bit
    /// each: share the item, add or remove its data providers, export its data; and the owner's
    /// mark. The other names are those the commands and log entries give the same bits.
    /// </summary>
    [Flags]
    public enum ItemXUserFlags {
        Share = 0x1,
        AddRemoveDataProviders = 0x2,
        Export = 0x4,
        IsOwner = 0x8,

        ShareAccess = Share,
        ShareReport = Share,
        ShareRights = Share,
        Edit = AddRemoveDataProviders,
        EditDataProviders = AddRemoveDataProviders,
        UpdateDataProviders = AddRemoveDataProviders,
        MANIPULATE_DASHBOARDDATAPROVIDERS = AddRemoveDataProviders,
        ExportAccess = Export,
        ExportData = Export,
        /// <summary>The permission exporting an item's data asks for.</summary>
        ItemXUserFlagDesign = Export,
    }
}
