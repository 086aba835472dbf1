using System;
using System.IO;

namespace Meldanix.FullText.Models {
    public class ThesaurusServiceObject {
        public bool EnableWordsNet { get; set; }
        public bool EnableCustom { get; set; }
        public object Thesaurus { get; set; }
        public Stream GetStream() { throw new NotImplementedException(); }
        public static object FromStream(object arg1) { throw new NotImplementedException(); }
    }
}
