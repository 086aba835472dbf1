/*
 * An OCR worker's answer to an OCRRequest: the item and whether OCR succeeded.
 */
using System;

namespace Meldanix.Common.Core.FullText {
    public class OCRResponse {
        public string UniqueIdentifier { get; set; }
        public bool Succeeded { get; set; }
    }
}
