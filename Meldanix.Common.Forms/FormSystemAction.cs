namespace Meldanix.Common.Forms
{
    /// <summary>
    /// An action the form runs on an event of one of its elements (a ufaction row).
    /// </summary>
    public class FormSystemAction
    {
        /// <summary>The action number (ufactionnum).</summary>
        public long ID { get; set; }
        /// <summary>The kind of action (ufactiontype).</summary>
        public long SystemActionType { get; set; }
        /// <summary>The key of the element the action acts on.</summary>
        public string TargetElementID { get; set; }
        public FormElementType TargetElementType { get; set; }
        /// <summary>The action's parameter, such as the keyset an auto-fill expands.</summary>
        public string SystemActionParameter { get; set; }
        /// <summary>The event of the source element that runs the action (eventtype).</summary>
        public long SourceEventType { get; set; }
        public long SequenceNumber { get; set; }
    }
}
