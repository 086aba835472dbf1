namespace Meldanix.Disconnected.Core
{
    using System;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;

    using Meldanix.Common.Core;
    using Meldanix.Disconnected.Core.DataContexts;
    using Meldanix.Disconnected.Core.Data;

    /// <summary>
    /// Represents an BelviZa NoteType.
    /// </summary>
    [Table(Name = "NoteType")]
    [DisplayName("Note Type")]
    [TypeConverter(typeof(NoteTypeConverter))]
    public sealed class NoteTypeDataObject : GenericDisconnectedObject<NoteTypeDataObject>, IWithLocalID, ICacheable
    {
        /// <summary>
        /// These limits match the nvarchar sizes of the Name, AutoNameString and DefaultText
        /// columns (50, 150, 384). Changing one means changing the matching column DbType as well.
        /// </summary>
        internal const int NAMEMAXLEN = 50;
        internal const int AUTONAMESTRINGMAXLEN = 150;
        internal const int DEFAULTTEXTSTRINGMAXLEN = 384;

        /// <summary>
        /// Gets or sets the unique ID for the <see cref="NoteTypeDataObject"/>.
        /// </summary>
        [Column(DbType = "bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [Category("NoteType Information")]
        public long LocalID
        {
            // Unlike NoteDataObject.LocalID, this key is not database-generated. The value comes
            // from whoever creates the row.
            get
            {
                return GetValue<long>("LocalID");
            }

            set
            {
                SetValue("LocalID", value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="NoteTypeDataObject"/>.
        /// </summary>
        [Column(DbType = "nvarchar(50) NOT NULL")]
        [Category("NoteType Information")]
        public override string Name
        {
            get
            {
                return GetValue<string>("Name");
            }

            set
            {
                // The length is checked before SetValue, so an over-long name is rejected instead
                // of being truncated.
                Meldanix.Common.Guard.IsStringLengthUnderMaximum(value, NAMEMAXLEN);
                SetValue("Name", value);
            }
        }

        /// <summary>
        /// Gets or sets the AutoName template string for the <see cref="NoteTypeDataObject"/>.
        /// </summary>
        [Column(DbType = "nvarchar(150) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("NoteType Information")]
        [Browsable(true)]
        public string AutoNameString
        {
            get
            {
                return GetValue<string>("AutoNameString");
            }

            set
            {
                Meldanix.Common.Guard.IsStringLengthUnderMaximum(value, AUTONAMESTRINGMAXLEN);
                SetValue("AutoNameString", value);
            }
        }

        /// <summary>
        /// Gets or sets the DefaultText template string for the <see cref="NoteTypeDataObject"/>.
        /// </summary>
        [Column(DbType = "nvarchar(384)", UpdateCheck = UpdateCheck.Never)]
        [Category("NoteType Information")]
        [Browsable(true)]
        public string DefaultText
        {
            get
            {
                // The column allows NULL. A note type with no stored default text yields an empty
                // string, and GenerateDefaultText passes that string on.
                return GetValue<string>("DefaultText", string.Empty);
            }

            set
            {
                Meldanix.Common.Guard.IsStringLengthUnderMaximum(value, DEFAULTTEXTSTRINGMAXLEN);
                SetValue("DefaultText", value);
            }
        }

        /// <summary>
        /// Gets or sets the Icon to associate with Notes of this <see cref="NoteTypeDataObject"/>.
        /// </summary>
        [Column]
        [Resolve(typeof(Data.Obsolete.DocumentDataObject))]
        [Category("NoteType Information")]
        public long IconID
        {
            get
            {
                return GetValue<long>("IconID");
            }

            set
            {
                SetValue("IconID", value);
            }
        }

        /// <summary>
        /// Gets or sets the RemoteIconID on the <see cref="NoteTypeDataObject"/>.
        /// </summary>
        [Column(DbType = "bigint not null default '0'")]
        [Category("NoteType Information")]
        public long RemoteIconID
        {
            get
            {
                return GetValue<long>("RemoteIconID");
            }

            set
            {
                SetValue("RemoteIconID", value);
            }
        }

        /// <summary>
        /// Gets or sets the bitmap ID associated with this <see cref="NoteTypeDataObject" />.
        /// </summary>
        [Column]
        [Category("NoteType Information")]
        public long BitmapID
        {
            get
            {
                return GetValue<long>("BitmapID");
            }

            set
            {
                SetValue("BitmapID", value);
            }
        }

        /// <summary>
        /// Gets or sets the font ID associated with this <see cref="NoteTypeDataObject"/>.
        /// </summary>
        [Column]
        [Category("NoteType Information")]
        public long FontID
        {
            get
            {
                return GetValue<long>("FontID");
            }

            set
            {
                SetValue("FontID", value);
            }
        }

        /// <summary>
        /// Gets or sets the text color associated with this <see cref="NoteTypeDataObject"/>.
        /// </summary>
        [Column]
        [Category("NoteType Information")]
        public long Color
        {
            get
            {
                return GetValue<long>("Color");
            }

            set
            {
                SetValue("Color", value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="NoteTypeFlavor"/> for this <see cref="NoteTypeDataObject"/>.
        /// </summary>
        [Column]
        [Category("NoteType Information")]
        public NoteTypeFlavor Flavor
        {
            get
            {
                return GetValue<NoteTypeFlavor>("Flavor");
            }

            set
            {
                SetValue("Flavor", value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="NoteTypeDisplayFlag"/> for this <see cref="NoteTypeDataObject"/>.
        /// </summary>
        [Column]
        [Category("NoteType Information")]
        public NoteTypeDisplayFlag DisplayFlags
        {
            get
            {
                return GetValue<NoteTypeDisplayFlag>("DisplayFlags");
            }

            set
            {
                SetValue("DisplayFlags", value);
            }
        }

        /// <summary>
        /// Gets or sets whether this <see cref="NoteTypeDataObject"/> can be created.
        /// </summary>
        [Column]
        [Category("NoteType Information")]
        public bool CanCreate
        {
            get
            {
                return GetValue<bool>("CanCreate");
            }

            set
            {
                SetValue("CanCreate", value);
            }
        }

        /// <summary>
        /// Gets or sets whether this <see cref="NoteTypeDataObject"/> can be modified.
        /// </summary>
        [Column]
        [Category("NoteType Information")]
        public bool CanModify
        {
            get
            {
                return GetValue<bool>("CanModify");
            }

            set
            {
                SetValue("CanModify", value);
            }
        }

        /// <summary>
        /// Gets or sets whether this <see cref="NoteTypeDataObject"/> can be viewed.
        /// </summary>
        [Column]
        [Category("NoteType Information")]
        public bool CanView
        {
            get
            {
                return GetValue<bool>("CanView");
            }

            set
            {
                SetValue("CanView", value);
            }
        }

        /// <summary>
        /// Gets or sets whether this <see cref="NoteTypeDataObject"/> can be deleted.
        /// </summary>
        [Column]
        [Category("NoteType Information")]
        public bool CanDelete
        {
            get
            {
                return GetValue<bool>("CanDelete");
            }

            set
            {
                SetValue("CanDelete", value);
            }
        }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [System.ComponentModel.Browsable(false)]
        protected override Binary Timestamp
        {
            // The rowversion column is marked IsVersion with UpdateCheck.Always. LINQ to SQL
            // therefore uses it for optimistic concurrency, and a submit against a row changed
            // since it was read raises a change conflict.
            get
            {
                return GetTimestamp();
            }

            set
            {
                SetTimestamp(value);
            }
        }

        /// <summary>
        /// Determines whether the <see cref="NoteTypeDataObject"/> is an Annotation.
        /// </summary>
        public bool IsAnnotation
        {
            get
            {
                // Only these seven flavors count as annotations; every other flavor returns false.
                // The deprecated values are still listed, so rows stored with them are still
                // treated as annotations.
                return Flavor == NoteTypeFlavor.DeprecatedSpecial1 ||
                       Flavor == NoteTypeFlavor.DeprecatedSpecial2 ||
                       Flavor == NoteTypeFlavor.DeprecatedSpecial5 ||
                       Flavor == NoteTypeFlavor.AnnotationAttentionFlag ||
                       Flavor == NoteTypeFlavor.Annotation ||
                       Flavor == NoteTypeFlavor.DeprecatedAnnotation3 ||
                       Flavor == NoteTypeFlavor.DeprecatedAnnotation4;
            }
        }

        /// <summary>
        /// Creates a <see cref="NoteDataObject"/> for the given note type ID.
        /// </summary>
        /// <param name="documentID">The ID of the document for which the note is to be created.</param>
        /// <param name="revisionId">The ID of the revision for which the note is to be created.</param>
        /// <returns>A <see cref="NoteDataObject"/> based on the information in this note type.</returns>
        internal NoteDataObject CreateNote(long documentID, long revisionId)
        {
            // Notes may only be created from a type whose CanCreate is set. The check runs before
            // anything is built or stored.
            Meldanix.Common.Guard.VerifyArgumentNotFalse(this.CanCreate, nameof(CanCreate));

            // CanDelete and CanModify are copied into the note's own columns, so later changes to
            // the type do not reach existing notes. RevisionID must be zero or more, because the
            // note's update events throw while it is negative. DocumentID, NoteTypeID and
            // CreationDateTime are set here, before the title and text are generated. The
            // generators read NoteType, which loads by NoteTypeID, and they also read the creation
            // time. Assigning Text goes through SetTextWithRename. When the default text is not
            // empty, that replaces the title set just before with one generated after the text is
            // in place.
            var newNote = new NoteDataObject
                          {
                              DocumentID = documentID,
                              NoteTypeID = this.LocalID,
                              CanDelete = this.CanDelete,
                              CanModify = this.CanModify,
                              CreationDateTime = DateTime.Now,
                              RevisionID = revisionId,
                          };

            // Set the title.
            newNote.Title = NoteTypeDataObject.GenerateAutoName(newNote);

            // Set the text.
            newNote.Text = GenerateDefaultText(newNote);

            // The note is stored and submitted twice: first as Unchanged, then as New. LocalID is
            // an IDENTITY column synced on insert, and CreateNewEvent puts LocalID into the event
            // it builds. The title was generated before the insert, so a "#" token in it used the
            // LocalID the note had before the database assigned one.
            OnBaseDataContext.Current.Persist(newNote, RecordStatus.Unchanged);
            OnBaseDataContext.Current.SubmitChanges();
            OnBaseDataContext.Current.Persist(newNote, RecordStatus.New);
            OnBaseDataContext.Current.SubmitChanges();

            return newNote;
        }

        internal static string GenerateAutoName(NoteDataObject note)
        {
            // CreateNote and NoteDataObject.SetText both use this, so titles are built with the
            // same options in both places. They differ on a null result. CreateNote stores it, and
            // the Title setter turns it into an empty title. SetText keeps the existing title
            // instead.
            return AutoNameUtility.Generate(
                note,
                AutoNameUtility.RealTimeSymbolOption.NotAvailable,
                false,
                true,
                false);
        }

        private static string GenerateDefaultText(NoteDataObject note)
        {
            // note.NoteType is loaded by NoteTypeID, so NoteTypeID and CreationDateTime must be
            // set on the note before this runs.
            var noteDefaultTextContext = new DisconnectedNoteDefaultTextContext(
                OnBaseDataContext.Current.CurrentUser,
                note.NoteType.DefaultText,
                note.CreationDateTime);

            return NoteDefaultTextGenerator.Execute(noteDefaultTextContext);
        }
    }
}
