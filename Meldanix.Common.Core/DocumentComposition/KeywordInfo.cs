/*
 * Plain data holder pairing a keyword type's name and ID with a localized value string.
 */
using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class KeywordInfo {
        public string KeyTypeName { get; set; }
        public long KeyTypeID { get; set; }
        public string LocalizedValue { get; set; }
    }
}
