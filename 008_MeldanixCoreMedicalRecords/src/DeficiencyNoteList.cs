using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    internal class DeficiencyNoteList : DataObjectList<DeficiencyNote>
    {
        #region Methods

        /// <summary>
        /// Ignores a note whose ID is already present, so the list holds each note once.
        /// </summary>
        public override void Add(DeficiencyNote note)
        {
            if (this.Find(note.ID) == null)
            {
                base.Add(note);
            }
        }
        #endregion
    }
}
