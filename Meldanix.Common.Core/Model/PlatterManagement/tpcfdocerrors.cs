using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class tpcfdocerrors {
        public object itemnum { get; set; }
        public object errorcount { get; set; }
        public object lasterrordate { get; set; }
        public object lasterrormessage { get; set; }
        public int lasterrorclass { get; set; }
        public object lasterrorcode { get; set; }
        public static object Columns { get; set; }
    }
}
