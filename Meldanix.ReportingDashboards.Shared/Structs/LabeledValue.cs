namespace Meldanix.ReportingDashboards.Shared.Structs {
    /// <summary>
    /// A value offered to the user together with the text shown for it, as in the values domain of a
    /// report input or the items of a static select list.
    /// </summary>
    public struct LabeledValue {
        public LabeledValue(string label, object value) {
            Label = label;
            Value = value;
        }

        /// <summary>The text shown to the user.</summary>
        public string Label { get; }

        /// <summary>The value the label stands for.</summary>
        public object Value { get; }

        public override string ToString() {
            return Label;
        }
    }
}
