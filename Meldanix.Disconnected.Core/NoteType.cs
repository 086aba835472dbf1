namespace Meldanix.Disconnected.Core
{
    using Meldanix.Common;

    /// <summary>
    /// Wraps a disconnected <see cref="NoteTypeDataObject"/>.
    /// </summary>
    internal sealed class NoteType : INoteType, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        private readonly NoteTypeDataObject _dataObject;

        /// <summary>
        /// Creates an instance of a Note Type wrapping the provided <see cref="NoteTypeDataObject"/>.
        /// </summary>
        /// <param name="dataObject">The data object containing the data for this note type.</param>
        public NoteType(NoteTypeDataObject dataObject)
        {
            // The null check here lets every property below read _dataObject without checks.
            // Values are read from the data object on each access, so later changes to it show
            // through.
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            _dataObject = dataObject;
        }

        /// <summary>
        /// Gets the font ID.
        /// </summary>
        public long FontID => _dataObject.FontID;

        /// <summary>
        /// Gets the icon ID.
        /// </summary>
        public long IconID => _dataObject.IconID;

        /// <summary>
        /// Gets the ID.
        /// </summary>
        public long ID => _dataObject.LocalID;

        /// <summary>
        /// Gets a value indicating whether this note type is flagged as a medical records type.
        /// </summary>
        public bool IsMedicalRecords => false;

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name => _dataObject.Name;

        /// <summary>
        /// Gets the localized name.
        /// </summary>
        public string NameLocalized => _dataObject.Name;

        /// <summary>
        /// Gets the note color of the note type.
        /// </summary>
        public long NoteColor => _dataObject.Color;

        /// <summary>
        /// Gets the type of note.
        /// </summary>
        public NoteTypeFlavor NoteFlavor => _dataObject.Flavor;

        /// <summary>
        /// Gets a value of how this note type should be displayed.
        /// </summary>
        public NoteTypeDisplayFlag NoteTypeDisplayFlag => _dataObject.DisplayFlags;

        /// <summary>
        /// Offline notes are made for a stored document and revision
        /// (<see cref="NoteTypeDataObject.CreateNote"/>); a note with no document cannot be made here.
        /// </summary>
        public INote CreateNote(ISession session, bool checkPrivilege)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Gets a value indicating whether this note type is flagged with a medical records signature type.
        /// </summary>
        public bool IsMedicalRecordsSignature
        {
            get
            {
                // Only these four flavors mark a medical-records signature type; every other
                // flavor returns false. IsMedicalRecords does not look at the flavor at all.
                switch (this.NoteFlavor)
                {
                    case NoteTypeFlavor.MedRecsSignatureCosigners:
                    case NoteTypeFlavor.MedRecsBillingSignatureCosigners:
                    case NoteTypeFlavor.MedRecsTypeSpecific11:
                    case NoteTypeFlavor.MedRecsDeprecatedTypeSpecific13:
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}
