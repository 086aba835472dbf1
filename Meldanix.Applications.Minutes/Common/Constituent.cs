using System;

namespace Meldanix.Applications.Minutes.Common {
    public class Constituent {
        public long ID { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public object Address { get; set; }
        public object EmailAddress { get; set; }
        public object Ward { get; set; }
        public object DateCreated { get; set; }
    }
}
