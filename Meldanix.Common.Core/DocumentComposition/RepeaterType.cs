namespace Meldanix.Common.Core.DocumentComposition {
    public enum RepeaterType {
        // The repeaters the composer expands; no caller or data shows their stored numbers.
        XPathRepeater = 0,
        MikgRepeater = 1,
    }
}
