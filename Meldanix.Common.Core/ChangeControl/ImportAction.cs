using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ImportAction {
        public object ActionModifiesDatabase() { throw new NotImplementedException(); }
        public object ActionChangesReference() { throw new NotImplementedException(); }
        public object ShouldMapToTarget() { throw new NotImplementedException(); }
        public static object NewObject { get; set; }
        public static object Overwrite { get; set; }
        public static object Install { get; set; }
        public static object New { get; set; }
        public static object Merge { get; set; }
        public static object Ignore { get; set; }
        public static object Map { get; set; }
        public static object Create { get; set; }
        public static object Replace { get; set; }
        public static object DoNotImport { get; set; }
        public static object NoAction { get; set; }
        public static object Import { get; set; }
        public static object Skip { get; set; }
        public static object Created { get; set; }
        public static object Updated { get; set; }
    }
}
