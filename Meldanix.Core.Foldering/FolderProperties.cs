/*
 * Builds a per-folder property snapshot through GetFolderProperties, which stores the requested
 * flags and fills the General section only when its bit is set. The same stored flags then gate
 * both the GeneralInfo getter, which goes through verifyFlags, and serialization, which goes
 * through trySerialize. GeneralProperties copies its values from the folder and its folder type
 * once, in Fill.
 */
using System;
using Meldanix.Common;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Foldering
{
    /// <summary>
    /// Folder properties that are filled and serialized only for the sections requested in the
    /// flags.
    /// </summary>
    public class FolderProperties : Meldanix.Types.Emit.IElementSerializable
    {
        /// <summary>
        /// Stays null unless General was requested.
        /// </summary>
        private GeneralProperties _generalProperties;
        /// <summary>
        /// Set once in the constructor and never changed afterwards, so the requested sections are
        /// fixed for the life of the object.
        /// </summary>
        private FolderQueryFlags _flags;
        private Session _session;

        /// <summary>
        /// Being private, the constructor leaves GetFolderProperties as the only way to make an
        /// instance, so the stored flags and the filled sections cannot disagree.
        /// </summary>
        private FolderProperties(Session session, FolderQueryFlags flags)
        {
            _session = session;
            _flags = flags;
        }

        public FolderQueryFlags Flags { get { return _flags; } }

        public GeneralProperties GeneralInfo 
        {
            get
            {
                // Throws if the General section was not requested, rather than returning null.
                verifyFlags(FolderQueryFlags.General);

                return _generalProperties;
            }
        }

        [Flags]
        public enum FolderQueryFlags : long
        {
            /// <summary>
            /// Each section needs its own bit so that IsFlagSet can test sections independently of
            /// one another.
            /// </summary>
            General = 1 << 0,
            // The Canvas foldering service's name.
            GeneralInfo = General,
            /// <summary>
            /// All is Int32.MaxValue, so every bit below 31 is set, for example General (1).
            /// </summary>
            All = Int32.MaxValue
        }

        public static FolderProperties GetFolderProperties(Session session, Folder folder, FolderQueryFlags flags)
        {
            // A null session is not checked here.
            Guard.VerifyArgumentNotNull(folder, "Folder");

            FolderProperties properties = new FolderProperties(session, flags);
            // With All (Int32.MaxValue), bit 0 is set and General is filled. With flags of 0,
            // nothing is filled and a later GeneralInfo call throws.
            if (FlagUtility.IsFlagSet(flags, FolderQueryFlags.General))
            {
                properties._generalProperties = GeneralProperties.Fill(session, folder);
            }

            return properties;
        }

        #region IElementSerializable Members

        /// <summary>
        /// Sections that were not requested are left out, and the element is always named
        /// FolderProperties.
        /// </summary>
        void IElementSerializable.Serialize(Meldanix.Types.Element element)
        {
            // Because the General bit both fills _generalProperties and lets the builder run, a
            // null item never reaches the builder for this section.
            trySerialize<GeneralProperties>(FolderQueryFlags.General, element, _generalProperties);
            // The name is assigned after the section is written, so it is the final value whatever
            // the builder set.
            element.Name = "FolderProperties";
        }

        #endregion

        /// <summary>
        /// The flag alone decides whether the item is written; the item is passed through
        /// unchanged.
        /// </summary>
        private void trySerialize<T>(FolderQueryFlags flag, Meldanix.Types.Element element, T item) where T : new()
        {
            if (FlagUtility.IsFlagSet(_flags, flag))
            {
                ElementBuilderFactory.GetElementBuilder<T>().CreateElement(element, item);
            }
        }

        /// <summary>
        /// Only the given bit is tested; other requested sections do not affect the result.
        /// </summary>
        private void verifyFlags(FolderQueryFlags flag)
        {
            if (!FlagUtility.IsFlagSet(_flags, flag))
            {
                throw new InvalidOperationException("FolderProperties was not created with flag: " + flag.ToString());
            }
        }

        [ElementClass(ElementSerialization.Inclusive)]
        public class GeneralProperties
        {
            #region Member Variables

            private string _folderName;
            /// <summary>
            /// A value of -1 means the field was never filled.
            /// </summary>
            private long _folderId = -1;
            /// <summary>
            /// Uses the same -1 marker, which Fill always overwrites. So -1 remains only on an
            /// instance that was created without going through Fill.
            /// </summary>
            private long _batchId = -1;

            private string _folderTypeName;
            private long _folderTypeId = -1;

            private FolderType.FolderUsage _usage;
            private FolderType.TypeFlags _folderTypeFlags;
            private FolderTypeContentType _contentType;

            /// <summary>
            /// The date fields have no marker value, so until Fill runs they hold
            /// DateTime.MinValue.
            /// </summary>
            private DateTime _folderDate;
            private DateTime _creationDate;
            private long _createdUserId = -1;

            private FolderType.FilterByDateOption _dateRange;
            private DateTime _startDate;
            private DateTime _endDate;

            #endregion

            #region Mutators
            /// <summary>
            /// Only the name and ID fields marked below are serialized. Usage, dates and flags are
            /// not.
            /// </summary>
            [ElementField]
            public string FolderName { get { return _folderName; } }
            [ElementField]
            public long FolderId { get { return _folderId; } }
            [ElementField]
            public long BatchId { get { return _batchId; } }

            [ElementField]
            public string FolderTypeName { get { return _folderTypeName; } }
            [ElementField]
            public long FolderTypeId { get { return _folderTypeId; } }

            public FolderType.FolderUsage Usage { get { return _usage; } }
            public FolderType.TypeFlags FolderTypeFlags { get { return _folderTypeFlags; } }
            public FolderTypeContentType ContentType { get { return _contentType; } }

            public DateTime FolderDate { get { return _folderDate; } }
            public DateTime CreatedDate { get { return _creationDate; } }
            public long CreatedUserId { get { return _createdUserId; } }

            public FolderType.FilterByDateOption DateRange { get { return _dateRange; } }
            public DateTime StartDate { get { return _startDate; } }
            public DateTime EndDate { get { return _endDate; } }

            #endregion

            #region Internal Methods

            /// <summary>
            /// Reads every field from the folder and its folder type in one pass.
            /// </summary>
            internal static GeneralProperties Fill(Session session, Folder folder)
            {
                // All fields are copied at this point, so later changes to the folder are not
                // reflected in this object.
                GeneralProperties obj = new GeneralProperties();

                obj._folderName = folder.NameLocalized;
                obj._folderId = folder.ID;
                obj._batchId = folder.BatchID;

                // The type name is read from the folder's FolderType, while the type ID comes from
                // folder.FolderTypeID directly.
                obj._folderTypeName = folder.FolderType.NameLocalized;
                obj._folderTypeId = folder.FolderTypeID;

                obj._usage = folder.FolderType.Usage;
                obj._folderTypeFlags = folder.FolderType.FolderTypeFlags;

                // FolderDate is the folder's modification date, and the creation date is kept
                // separately in _creationDate.
                obj._folderDate = folder.FolderModifiedDate;
                obj._creationDate = folder.FolderCreateDate;
                obj._createdUserId = folder.UserID;

                // The date range option comes from the folder type, but the start and end dates
                // come from the folder itself.
                obj._dateRange = folder.FolderType.FilterByDateFlags;
                obj._startDate = folder.StartDate;
                obj._endDate = folder.EndDate;

                obj._contentType = folder.FolderType.FolderContentType;

                return obj;
            }

            #endregion
        }
    }
}
