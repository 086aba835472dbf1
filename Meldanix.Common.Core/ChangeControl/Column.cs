namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>One column of an <see cref="ObjectIdentifier"/>: its name and its value as text.</summary>
    public sealed class Column {
        public Column(string name, string value) {
            Name = name ?? string.Empty;
            Value = value ?? string.Empty;
        }

        public string Name { get; }

        public string Value { get; }
    }
}
