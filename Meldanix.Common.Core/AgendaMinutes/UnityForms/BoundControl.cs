using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.AgendaMinutes.UnityForms {
    /// <summary>A form control that shows a form field, and may be locked against editing.</summary>
    public class BoundControl : ControlBase {
        public FormField BoundField { get; set; }

        public bool ReadOnly { get; set; }

        public override string GetBoundFieldID() {
            return BoundField == null ? null : BoundField.ID;
        }
    }
}
