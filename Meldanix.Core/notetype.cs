/*
 * Wraps a notetype data row, exposing its columns as properties, deriving classification flags
 * from the flavor code, and answering privilege questions for a Session through
 * User.GetNoteTypePrivilege. CreateNote ties these together: it checks the Create privilege,
 * builds a Note under a temporary Update privilege override, fills in its ID, text, display flags
 * and user info, and adds it to a per-session note list. The static GetNoteTypes methods cache
 * note type lists per data source and per session; the session list is built from the data-source
 * list and handed to User.LoadAndGetUserNoteTypes. Localized lookups need the data source named by
 * DataSourceName to be registered with DataSourceManager.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    public class NoteType : CoreDataObjectContainerDataSourceBased<notetype>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, INameLocalized, IAutoNameStringLocalized, INoteType
    {
        /// <summary>
        /// Fallback autoname pattern returned by AutonameString whenever the stored value is null
        /// or empty.
        /// </summary>
        private const string DEFAULT_NOTETYPE_AUTONAME = "%N - %D2";

        // Exclude this method from web API and code generation

        [Obsolete("Do not use")]
        public NoteType()
        {
        }

        #region properties
        public long ID
        {
            get
            {
                return dataObject.notetypenum;
            }
            internal set
            {
                dataObject.notetypenum = value;
            }
        }

        public string Name
        {
            get
            {
                return dataObject.notetypename;
            }
            internal set
            {
                dataObject.notetypename = value;
            }
        }

        /// <summary>
        /// Asks the data source's localization provider for this type's name by ID, and falls back
        /// to the stored Name when the provider returns null; throws if DataSourceManager has no
        /// data source under DataSourceName.
        /// </summary>
        public string NameLocalized
        {
            get
            {
                IDataSource dataSource = DataSourceManager.Get(DataSourceName);
                if (dataSource is null)
                {
                    throw new InvalidOperationException("This NoteType does not have a data source initialized, thus cannot perform localization.");
                }

                return dataSource.LocalizationProvider.GetLocalizedName(Meldanix.ConfigurationItemType.NOTETYPE, ID, null) ?? Name;
            }
        }

        public override string ToString()
        {
            // Reading NoteTypeDisplayFlag here can change the underlying row, because that getter
            // may OR a bit into notedisplayflag.
            return "NoteType " + Name + "; " + NoteTypeDisplayFlag.ToString();
        }

        public string DefaultText
        {
            get
            {
                return dataObject.defaultnotetext;
            }
            internal set
            {
                dataObject.defaultnotetext = value;
            }
        }

        /// <summary>
        /// A stored null or empty string reads back as DEFAULT_NOTETYPE_AUTONAME, so callers never
        /// see an empty pattern, while the setter still stores whatever it is given.
        /// </summary>
        public string AutonameString
        {
            get
            {
                if (string.IsNullOrEmpty(dataObject.autonamestring))
                {
                    return DEFAULT_NOTETYPE_AUTONAME;
                }
                else
                {
                    return dataObject.autonamestring;
                }
            }
            internal set
            {
                dataObject.autonamestring = value;
            }
        }

        string IAutoNameStringLocalized.AutoNameStringLocalized
        {
            get
            {
                IDataSource dataSource = DataSourceManager.Get(DataSourceName);
                if (dataSource is null)
                {
                    throw new InvalidOperationException("This NoteType does not have a data source initialized, thus cannot perform localization.");
                }

                // Unlike NameLocalized, this returns the provider's result as is, with no fallback
                // to AutonameString.
                return dataSource.LocalizationProvider.GetLocalizedAutoName(Meldanix.ConfigurationItemType.NOTETYPE, ID, null);
            }
        }

        public long BitmapID
        {
            get
            {
                return dataObject.bitmapnum;
            }
            internal set
            {
                dataObject.bitmapnum = value;
            }
        }

        public long IconID
        {
            get
            {
                return dataObject.iconnum;
            }
            internal set
            {
                dataObject.iconnum = value;
            }
        }

        public virtual long NoteColor
        {
            get
            {
                return dataObject.notecolor;
            }
            internal set
            {
                dataObject.notecolor = value;
            }
        }

        public virtual NoteTypeFlavor NoteFlavor
        {
            get
            {
                // The stored long is cast straight to the enum, so codes without a named member
                // still come through as numeric values.
                return (NoteTypeFlavor)dataObject.noteflavor;
            }
            internal set
            {
                dataObject.noteflavor = Convert.ToInt64(value);
            }
        }

        public NoteTypeDisplayFlag NoteTypeDisplayFlag
        {
            get
            {
                // For flavor codes 100 and 101 the getter ORs 16 into the stored display flags
                // before returning them, so reading the property changes the data object; for
                // example, a stored flag of 1 with flavor 100 becomes 17 and reads back as 17.
                if ((dataObject.noteflavor == 100) || (dataObject.noteflavor == 101)) dataObject.notedisplayflag |= 16;
                return (NoteTypeDisplayFlag)dataObject.notedisplayflag;
            }
            internal set
            {
                dataObject.notedisplayflag = Convert.ToInt64(value);
            }
        }

        public long FontID
        {
            get
            {
                return dataObject.fontnum;
            }
            set
            {
                dataObject.fontnum = value;
            }
        }

        /// <summary>
        ///     Determines if the spcified <see cref="NoteType" /> represents an Annotation
        ///     <see cref="NoteType" />.
        /// </summary>
        /// <value>
        ///     <b>true</b> if the notetype is an annotation type; otherwise, <b>false.</b>
        /// </value>
        public bool IsAnnotation
        {
            get
            {
                long flavor = (long)NoteFlavor;
                // Flavors 1, 2 and 4 through 8 count as annotations, so flavor 3 and anything
                // above 8 return false.
                return (flavor >= 1 && flavor <= 2) || (flavor >= 4 && flavor <= 8);
            }
        }

        /// <summary>
        ///     Determines if the spcified <see cref="NoteType" /> represents a Media Annotation
        ///     <see cref="NoteType" />.
        /// </summary>
        /// <value>
        ///     <b>true</b> if the notetype is an annotation type; otherwise, <b>false.</b>
        /// </value>
        public bool IsMedicalRecords
        {
            get
            {
                long flavor = (long)NoteFlavor;
                // Inclusive range: flavors 120 through 132 all return true.
                return flavor >= 120 && flavor <= 132;
            }
        }

        public bool IsMedicalRecordsSignature
        {
            get
            {
                long flavor = (long)NoteFlavor;
                // Only four codes qualify, all of them inside the IsMedicalRecords range 120 to
                // 132.
                return flavor == 120 || flavor == 121 || flavor == 126 || flavor == 132;
            }
        }
        #endregion

        /// <summary>
        /// Used to determine which of currently-logged-in user is allowed to have privileges on this notetype.
        /// </summary>
        public NoteTypePrivilege GetPrivileges(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            // Makes four separate privilege queries and ORs together the ones granted; for
            // example, if only View and Update are granted, the result is View | Update.
            NoteTypePrivilege result = NoteTypePrivilege.None;

            if (User.GetNoteTypePrivilege(session, this, NoteTypePrivilege.Create))
                result |= NoteTypePrivilege.Create;
            if (User.GetNoteTypePrivilege(session, this, NoteTypePrivilege.View))
                result |= NoteTypePrivilege.View;
            if (User.GetNoteTypePrivilege(session, this, NoteTypePrivilege.Update))
                result |= NoteTypePrivilege.Update;
            if (User.GetNoteTypePrivilege(session, this, NoteTypePrivilege.Delete))
                result |= NoteTypePrivilege.Delete;

            return result;
        }

        public bool CanI(Session session, NoteTypePrivilege privilege)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            // Rejects any bit outside Create, View, Update and Delete; a combination of those bits
            // passes this check and goes to User.GetNoteTypePrivilege as a single value.
            if ((privilege & ~(NoteTypePrivilege.Create | NoteTypePrivilege.View | NoteTypePrivilege.Update | NoteTypePrivilege.Delete)) != 0)
                throw new ArgumentException("Invalid privilege specified #" + Convert.ToInt64(privilege), nameof(privilege));

            return User.GetNoteTypePrivilege(session, this, privilege);
        }

        INote INoteType.CreateNote(ISession session, bool checkPrivilege)
        {
            // The cast requires the ISession passed in to be a Session; any other implementation
            // throws InvalidCastException.
            return this.CreateNote((Session)session, checkPrivilege);
        }

        public Note CreateNote(Session session, bool checkPrivileges = true, NoteDisplayFlags rotation = NoteDisplayFlags.DF_ROTATE_0)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            // Passing checkPrivileges = false skips the Create check entirely; the Update override
            // below is applied either way.
            if (checkPrivileges && !this.CanI(session, NoteTypePrivilege.Create))
            {
                throw new InvalidOperationException("No permissions to create a note of this type.");
            }

            // This byte-level operation requires UPDATE privileges to continue on as well, but that's all the additional security logic we require.
            // Instead of doing two separate checks against User.GetNoteTypePrivilege, we'll just overwrite the user's privileges in a elevated block
            using (session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Update))
            {
                // The override is disposed when the using block exits, including on the early
                // return, so the elevated Update privilege lasts only while the note is built.
                Note note = new Note(session, this);
                // Takes a new key from the legacy LK_NOTES sequence for this session's data
                // source.
                note.ID = KeyGenerator.GenerateLegacyKey(session.DataSourceName, LegacyKeys.LK_NOTES);
                note.CreateDefaultText();
                // Autonaming runs only when default text produced nothing, so a type with
                // DefaultText keeps that text.
                if (note.Text.Length == 0)
                {
                    note.AutoName();
                }

                switch (this.NoteFlavor)
                {
                    case NoteTypeFlavor.OneThirdByte:
                        // For OneThirdByte the rotation argument is ignored, and the type's
                        // NT_COLLATED_END display flag chooses between the end and normal
                        // institution collate flags.
                        note.NoteFlags = ((this.NoteTypeDisplayFlag & NoteTypeDisplayFlag.NT_COLLATED_END) != 0) ? NoteDisplayFlags.DF_COLLATE_INSTITUTION_END : NoteDisplayFlags.DF_COLLATE_INSTITUTION;
                        break;
                    case NoteTypeFlavor.MetatagByte:
                    case NoteTypeFlavor.Text:
                    case NoteTypeFlavor.Annotated:
                    case NoteTypeFlavor.Classic:
                    case NoteTypeFlavor.ClassicBarcode:
                    case NoteTypeFlavor.ClassicSnapshot:
                    case NoteTypeFlavor.Extended:
                        // These flavors combine institution collation with the requested rotation,
                        // which defaults to DF_ROTATE_0.
                        note.NoteFlags = NoteDisplayFlags.DF_COLLATE_INSTITUTION | rotation;
                        break;
                    // Any other flavor leaves NoteFlags as the Note constructor set them.
                    default:
                        break;
                }

                // Looks up the current session user in the data source's cached user info.
                note.UserInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(session.User.ID);
                // The new note is kept in the session's note list, which is created empty on first
                // use by noteListLoader.
                getNoteList(session).Add(note);
                return note;
            }
        }

        #region static get methods

        private static NoteList getNoteList(Session session)
        {
            return CoreUtility.GetSessionCollection(session, _noteListLoader, CacheKey.NoteList);
        }

        private static NoteList noteListLoader(Session session)
        {
            return new NoteList();
        }


        private static SessionLoader<NoteList> _noteListLoader = new SessionLoader<NoteList>(noteListLoader);

        /// <summary>
        /// Cached per data source under CacheKey.NoteTypeList; loader runs only when the cache has
        /// no entry, and the list it returns is sorted by name.
        /// </summary>
        public static NoteTypeList GetNoteTypes(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection(datasourceName, _loader, CacheKey.NoteTypeList);
        }
        private static DatasourceLoader<NoteTypeList> _loader = new DatasourceLoader<NoteTypeList>(loader);
        private static NoteTypeList loader(string dataSourceName)
        {
            NoteTypeList notetypeList = Meldanix.Core.Data.NoteTypeDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetNoteTypes();
            notetypeList.SortByName();
            return notetypeList;
        }

        public static NoteTypeList GetNoteTypes(Session session)
        {
            return CoreUtility.GetSessionCollection(session, _sessionLoader, CacheKey.NoteTypeList);
        }
        private static SessionLoader<NoteTypeList> _sessionLoader = new SessionLoader<NoteTypeList>(sessionLoader);
        /// <summary>
        /// Builds the per-session list from the cached data-source list, so the session cache
        /// depends on the data-source cache being reachable for session.DataSourceName.
        /// </summary>
        private static NoteTypeList sessionLoader(Session session)
        {
            NoteTypeList notetypeList = GetNoteTypes(session.DataSourceName);
            return Meldanix.Core.User.LoadAndGetUserNoteTypes(session, notetypeList);
        }

        #endregion
    }
}
