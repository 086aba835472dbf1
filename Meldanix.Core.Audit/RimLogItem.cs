/*
 * Adds folder-level pieces to the records-management entry. StandardRimLogItem requires a Folder
 * and stores its id and the subclass's formatted message; the post, hold and document variants
 * check their own objects first and put their ids into the extra-info slots before handing on to
 * the shared save steps.
 */
using Meldanix.Common;
using Meldanix.Foldering;

namespace Meldanix.Core.Audit
{
    public abstract class StandardRimLogItem : RimLogAuditEntry
    {
        protected Folder _folder;
        public Folder Folder { protected get { return _folder; } set { _folder = value; } }

        protected override void OnBeforeSave()
        {
            Guard.VerifyArgumentNotNull(_folder, "Folder not set on Logging object.");

            DataObject.foldernum = _folder.ID;

            DataObject.messagetext = FormatMessage();
            base.OnBeforeSave();
        }

        protected abstract string FormatMessage();
    }

    public abstract class PostRimLogItem : StandardRimLogItem
    {
        /// <summary>
        /// The folder event number goes to the second extra value; the assigned RimEvent's id goes
        /// to the first.
        /// </summary>
        internal long FolderEventNum { set { ExtraInfo2 = value; } }
        private Meldanix.Core.Records.RimEvent _rimEvent;
        internal Meldanix.Core.Records.RimEvent SpecificRimEvent
        {
            get { return _rimEvent; }
            set
            {
                _rimEvent = value;
                ExtraInfo1 = _rimEvent.ID;
            }
        }

        protected override void OnBeforeSave()
        {
            Guard.VerifyArgumentNotNull(_rimEvent, "Folder not set on Logging object.");
            // Posting needs both a RimEvent and an effective date before the row can be saved.
            Guard.VerifyArgumentNotNull(EffectiveDate, "EffectiveDate not set on Logging object.");

            base.OnBeforeSave();
        }
    }

    public abstract class HoldRimLogItem : StandardRimLogItem
    {
        private HoldReason _holdReason;
        private Hold _hold;

        internal HoldReason SpecificHoldReason
        {
            get { return _holdReason; }
            set
            {
                _holdReason = value;
                ExtraInfo1 = _holdReason.ID;
            }
        }

        /// <summary>
        /// Unlike the hold reason, the hold itself adds no extra value to the row; it only has to
        /// be set.
        /// </summary>
        internal Hold SpecificHold
        {
            get { return _hold; }
            set
            {
                _hold = value;
            }
        }

        protected override void OnBeforeSave()
        {
            Guard.VerifyArgumentNotNull(_hold, "Hold not set on Logging object.");

            base.OnBeforeSave();
        }
    }

    public abstract class DocumentRimLogItem : StandardRimLogItem
    {
        internal FolderManagedStatus _managedStatus;

        private Document _document;
        internal Document Document
        {
            get { return _document; }
            set
            {
                _document = value;
                ExtraInfo1 = _document.ID;
            }
        }

        public FolderManagedStatus ManagedStatus
        {
            set
            {
                _managedStatus = value;
                // The int cast keeps the enum's numeric value, which becomes the second extra
                // value.
                ExtraInfo2 = (int)value;
            }
        }

        protected override void OnBeforeSave()
        {
            Guard.VerifyArgumentNotNull(_document, "Document not set on Logging object.");

            // At save, the folder's own managed status replaces any value the ManagedStatus setter
            // stored; Folder is read here before the base null check, so it must already be set.
            ExtraInfo2 = (long)this.Folder.FolderManagedStatus;

            base.OnBeforeSave();
        }
    }
}
