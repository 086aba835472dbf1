namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The IDs of the deficiency note types the Epic deficiency view reads and writes: the not
    /// approved (open) and approved signature and missing information deficiency notes.
    /// </summary>
    internal static class NoteTypeID
    {
        public const long SignatureNotApproved = (long)MedRecNoteType.SignatureNotApproved;
        public const long SignatureDeficiencyApprovedNote = (long)MedRecNoteType.SignatureApproved;
        public const long MissingInformation = (long)MedRecNoteType.MissingInfoNotApproved;
        public const long MissingInfoDeficiencyApprovedNote = (long)MedRecNoteType.MissingInfoApproved;
    }
}
