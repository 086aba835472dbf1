/*
 * Wraps a single item number in ModelBase keyed storage under the key ItemNum.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class ItemnumModel : ModelBase {
        public long ItemNum {
            get { return GetValue<long>("ItemNum"); }
            set { SetValue("ItemNum", value); }
        }
    }
}
