namespace Meldanix.Common.Core.WorkView {
    /// <summary>A WorkView attribute as validation sees it: its data type and whether it has a data set.</summary>
    public interface IValidationAttribute {
        Meldanix.WorkView.AttributeType DataType { get; set; }
        bool HasDataset { get; }
    }
}
