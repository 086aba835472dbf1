/*
 * Describes one floating action button entry: the operation it triggers, the text and icon to
 * show, and whether it applies in selection mode. The four-argument constructor sets all of them
 * at once.
 */
namespace Meldanix.WorkView.Services.Core.DataFeedServices.DTOs
{
    public class OperationFABDTO
    {
        public IOperation Operation { get; set; }
        public string DisplayName { get; set; }
        public string Icon { get; set; }
        public bool IsSelectionMode { get; set; }

        public OperationFABDTO(IOperation operation, string displayName, string icon, bool isSelectionMode)
        {
            this.Operation = operation;
            this.DisplayName = displayName;
            this.Icon = icon;
            this.IsSelectionMode = isSelectionMode;
        }
        public OperationFABDTO() { }
    }
}
