using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class TranslationImportSettings {
        public object Lcid { get; set; }
        public string LocaleName { get; set; }
    }
}
