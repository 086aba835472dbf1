using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Common.Core.Model.Document;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Information about the notes (annotations/redactions) of a document.
    /// </summary>
    public class NotesInfoStrategy : IInitializerStrategy
    {
        // This is being built with the assumption that large documents could have hundreds of notes.
        // By caching the noteTypeModels we should reduce memory load by a factor of our weighted average # of notes per doc
        // to the # of notes types in the library.
        // As a caveat, changing the noteType static field may result in inconsistencies from previous loads.
        private static readonly ModelCache<INoteType, NoteTypeModel> NoteTypeModelCache = new ModelCache<INoteType, NoteTypeModel>(ToNoteTypeModel);

        private readonly IUserProvider _userProvider;

        private readonly INoteProvider _noteProvider;

        private static NoteTypeModel ToNoteTypeModel(INoteType noteType)
        {
            return new NoteTypeModel
            {
                Id = noteType.ID,
                Name = noteType.NameLocalized,
                IconId = noteType.IconID,
                FontId = noteType.FontID,
                Flavor = noteType.NoteFlavor,
                DisplayFlag = noteType.NoteTypeDisplayFlag,
                Color = ConvertColorrefToHexString(noteType.NoteColor)
            };
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="userProvider">Service used to determine the current user.</param>
        /// <param name="noteProvider">The note provider.</param>
        public NotesInfoStrategy(IUserProvider userProvider, INoteProvider noteProvider)
        {
            Guard.VerifyArgumentNotNull(userProvider, nameof(userProvider));
            Guard.VerifyArgumentNotNull(noteProvider, nameof(noteProvider));

            this._userProvider = userProvider;
            this._noteProvider = noteProvider;
        }

        /// <summary>
        /// Name of strategy.  Used for debugging.
        /// </summary>
        public string Name => "nip";

        /// <summary>
        /// Execute the strategy.
        /// </summary>
        /// <param name="dataProvider">Data provider.</param>
        /// <returns>Interpreted information.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider);

            var rendition = dataProvider.Rendition;

            var parsedNotes = rendition.Notes
                .Cast<INote>()
                .Where(note => !this._noteProvider.IsMedicalRecords(note))
                .Select(note => this.GetNoteModel(note))
                .ToArray();

            return new NotesInfoProperties
            {
                NotesCount = parsedNotes.LongLength,
                Notes = new ModelListBase<NoteModel>(parsedNotes)
            };
        }

        #region Private Methods

        private NoteModel GetNoteModel(INote note)
        {
            return new NoteModel
            {
                NoteType = NoteTypeModelCache.GetAndCache(note.NoteType),
                Id = note.ID,
                Title = note.NameLocalized,
                Text = note.Text,
                CreatorName = note.DisplayName,
                CreationDateTime = note.CreationDateTime,
                DisplayOnAllPages = note.DisplayOnAllPages,
                AlwaysPrints = note.AlwaysPrint,
                NeverPrints = note.NeverPrint,
                DisplayOnAllRevisions = note.DisplayOnAllRevisions,
                CanModify = note.CanI(NoteTypePrivilege.Modify),
                CanDelete = note.CanI(NoteTypePrivilege.Delete),
                PageId = note.Page,
                AllowPrivacyOptions = this.AllowPrivacyOptions(note),
                NoteFlags = note.NoteFlags,
                StapledDocumentId = note.StapledDocumentID,
                StapledPageId = this._noteProvider.GetStapledPageId(note)
            };
        }

        private bool AllowPrivacyOptions(INote note)
        {
            // Audit trail note types never allow privacy options, whoever owns the note.
            var canBeSharedWithTag =
                !note.NoteType.NoteTypeDisplayFlag.HasFlag(NoteTypeDisplayFlag.AuditTrail);
            var currentUserIsOwner = this.IsCurrentUserNoteOwner(note.UserID);

            // The result is simply canBeSharedWithTag && currentUserIsOwner.
            if(canBeSharedWithTag && currentUserIsOwner)
            {
                canBeSharedWithTag = true;
            }
            else
            {
                canBeSharedWithTag = false;
            }
            return canBeSharedWithTag;
        }

        private bool IsCurrentUserNoteOwner(long creatorUserId)
        {
            var user = this._userProvider.GetCurrentUser();
            var userId = user.ID;
            // Sysadmin, the sysadmin workflow user and any service account are treated as owners
            // of every note.
            return userId == creatorUserId
                    || userId == (long)SpecialUserID.SysadminWorkflow
                    || userId == (long)SpecialUserID.Sysadmin
                    || user.IsServiceAccount;
        }

        private static string ConvertColorrefToHexString(long colorref)
        {
            // The low three bytes are reordered into A,R,G,B order for a little-endian UInt32 with
            // alpha 255. For example, COLORREF 0x0000FF (red) gives 0xFFFF0000, written as
            // "#FFFF0000". "X" does not pad with zeros, but the FF alpha byte always keeps the
            // result at eight digits.
            byte[] bytes = BitConverter.GetBytes(colorref);
            return "#" + BitConverter.ToUInt32(new[] { bytes[2], bytes[1], bytes[0], (byte)255 }, 0).ToString("X");
        }

        #endregion
    }
}
