using System;

namespace Meldanix.Common.Core.WorkView {
    public interface IValidationAttribute {
        Meldanix.WorkView.AttributeType DataType { get; set; }
        bool HasDataset { get; set; }
    }
}
