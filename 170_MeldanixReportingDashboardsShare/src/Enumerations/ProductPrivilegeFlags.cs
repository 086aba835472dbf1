using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    [Flags]
    public enum ProductPrivilegeFlags {
        ADMIN = 0x1,
        PRODUCT_ACCESS = 0x2,
        SystemAdministrator = 0x4,
        PrivilegeFlag0x1 = 0x8,
        Administrator = 0x10,
        SecuritySource = 0x20,
        GlobalSelectList = 0x40,
        ManageUsers = 0x80,
        CanSeeGallery = 0x100,
        EditExportedDashboards = 0x200,
    }
}
