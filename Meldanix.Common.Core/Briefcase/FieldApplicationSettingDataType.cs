using System;

namespace Meldanix.Common.Core.Briefcase {
    public enum FieldApplicationSettingDataType {
        Bool = 0,
        DateTime = 1,
        Int = 2,
        String = 3,
        Date = 4,
        // The briefcase's name for a whole-number setting.
        Integer = Int,
    }
}
