namespace Meldanix.Integrations.Server {
    /// <summary>
    /// Kind of structure whose start or end is being written, so one writer can serve several
    /// formats.
    /// </summary>
    public enum FormatWriterTagType {
        OverallSerialization,
        Object,
        Array,
        ObjectWithinArray,
        Element,
        ElementWithinArray,
        /// <summary>The outermost element, written with its target namespace.</summary>
        Start = OverallSerialization
    }

}
