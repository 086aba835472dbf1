namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A change of one field's value in one item of a repeater, as the field log records it.
    /// </summary>
    public class RepeaterFieldChangeInfo : FieldChangeInfo
    {
        public RepeaterFieldChangeInfo(string repeaterID, string logInstanceID, DataFormField field, FieldValue oldValue, FieldValue newValue, Actions actionId)
            : base(field, oldValue, newValue)
        {
            RepeaterID = repeaterID;
            LogInstanceID = logInstanceID;
            ActionId = actionId;
        }

        /// <summary>The ID (field key) of the repeater.</summary>
        public string RepeaterID { get; }

        /// <summary>What the log names the item by: its key, such as its keyword record's ID.</summary>
        public string LogInstanceID { get; internal set; }

        /// <summary>Whether the item was added, deleted or modified.</summary>
        public Actions ActionId { get; }
    }
}
