/*
 * Reads and writes one disk group through ModelBase keyed storage: its number, name, type and
 * flags. The type and flags use the DiskGroupTypes and DiskGroupFlags enums from
 * Meldanix.PlatterManagement, not the local DiskGroupType enum.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class DiskGroupModel : ModelBase {
        public long DiskGroupNumber {
            get { return GetValue<long>("DiskGroupNumber"); }
            set { SetValue("DiskGroupNumber", value); }
        }
        public string DiskGroupName {
            get { return GetValue<string>("DiskGroupName"); }
            set { SetValue("DiskGroupName", value); }
        }
        public Meldanix.PlatterManagement.DiskGroupTypes DiskGroupType {
            get { return GetValue<Meldanix.PlatterManagement.DiskGroupTypes>("DiskGroupType"); }
            set { SetValue("DiskGroupType", value); }
        }
        public Meldanix.PlatterManagement.DiskGroupFlags DiskGroupFlags {
            get { return GetValue<Meldanix.PlatterManagement.DiskGroupFlags>("DiskGroupFlags"); }
            set { SetValue("DiskGroupFlags", value); }
        }
    }
}
