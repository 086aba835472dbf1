using System;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.Minutes.Common {
    public class Motions {
        public int Count { get; set; }
        public Motion FirstOrDefault() { throw new NotImplementedException(); }
    }
}
