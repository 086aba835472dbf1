using System;

namespace Meldanix.Common.Core.ChangeControl.Engine {
    public class ImportRow {
        public ImportRow(object arg1, object arg2, object arg3, object arg4, object arg5) { }
        public object DataObject { get; set; }
        public object MapTarget { get; set; }
        public object ImportedDataObject { get; set; }
    }
}
