namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The field sources (uffield.fieldsource) the agenda forms module looks at.</summary>
    public enum FormFieldSourceType {
        // A field whose value the agenda item holds: the forms' external source
        // (Meldanix.Common.Forms.FieldSource.External), which the agenda item adapter reads.
        Custom = 6,
        CommonKeyword = 1,
    }
}
