using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// Holds the configuration for a <see cref="Meldanix.Unity.DisplayColumn"/>.
    /// </summary>
    public sealed class DisplayColumnConfiguration
    {
        /// <summary>
        /// The <see cref="Meldanix.Unity.KeywordDataType"/> of the underlying value.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Throws if the <see cref="Meldanix.Unity.DisplayColumnType"/> is not typed to a <see cref="Meldanix.Unity.KeywordDataType"/> (See below)</exception>
        /// <value>The <see cref="Meldanix.Unity.KeywordDataType"/> for the display column.</value>
        public KeywordDataType DataType
        {
            get
            {
                // Keyword columns take the type from their keyword type, which may be resolved on
                // first access.
                if (Type == DisplayColumnType.Keyword)
                {
                    return KeywordType.DataType;
                }
                else
                {
                    switch (Type)
                    {
                        case DisplayColumnType.DocumentID:
                        case DisplayColumnType.DocumentTypeID:
                        case DisplayColumnType.Institution:
                        case DisplayColumnType.AuthorID:
                        case DisplayColumnType.Batch:
                        case DisplayColumnType.RevisionCount:
                        case DisplayColumnType.DocumentTypeGroup:
                        case DisplayColumnType.NoteCount:
                            // IDs, counts and the batch are all read as Numeric20 decimals.
                            return KeywordDataType.Numeric20;
                        case DisplayColumnType.DocumentDate:
                        case DisplayColumnType.ArchivalDate:
                            return KeywordDataType.Date;
                        case DisplayColumnType.ArrivalTime:
                            return KeywordDataType.DateTime;
                        case DisplayColumnType.DocumentName:
                        case DisplayColumnType.DocumentTypeName:
                        case DisplayColumnType.AuthorName:
                        case DisplayColumnType.NoteContents:
                        case DisplayColumnType.NoteTypeName:
                        case DisplayColumnType.WorkflowQueue:
                        case DisplayColumnType.FullTextScore:
                        case DisplayColumnType.FullTextFileTypeName:
                        case DisplayColumnType.FullTextSummary:
                            return KeywordDataType.AlphaNumeric;
                        default:
                            // Any type not listed, such as one with no value mapping, throws here.
                            throw new InvalidOperationException("The DisplayColumnType is not valid.");
                    }
                }
            }
        }
        private string _heading = string.Empty;
        /// <summary>
        /// The heading for the column.  Defaults to an empty string.
        /// </summary>
        /// <value>The Heading for the Display Column.</value>
        public string Heading
        {
            get
            {
                return _heading;
            }
            internal set
            {
                _heading = value;
            }
        }

        private readonly Application _application;
        private KeywordType _keywordType;
        /// <summary>
        /// The keyword type.  Will be null if the <see cref="Meldanix.Unity.DisplayColumnType"/> is not Keyword.
        /// Defaults to the one associated with the KeywordTypeID property in the Application or returns null if not found.
        /// </summary>
        /// <value>The <see cref="Meldanix.Unity.KeywordType"/>.</value>
        public KeywordType KeywordType
        {
            get
            {
                // Resolved lazily from KeywordTypeID; a failed find returns null and is tried
                // again on the next read.
                if (Type == DisplayColumnType.Keyword && _keywordType == null)
                {
                    _keywordType = _application.Core.KeywordTypes.Find(KeywordTypeID);
                }
                return _keywordType;
            }
            internal set
            {
                _keywordType = value;
            }
        }

        /// <summary>
        /// The <see cref="Meldanix.Unity.DisplayColumnType"/>.
        /// </summary>
        /// <value>The type of the <see cref="Meldanix.Unity.DisplayColumn"/>.</value>
        public DisplayColumnType Type { get; internal set; }

        internal long KeywordTypeID { get; set; }

        internal DisplayColumnConfiguration(Application application)
        {
            _application = application;
        }

        /// <summary>
        /// This overload sets no application, so a Keyword column made with it fails on lazy lookup
        /// if KeywordType was never set.
        /// </summary>
        internal DisplayColumnConfiguration(DisplayColumnType type, string heading)
        {
            Type = type;
            _heading = heading;
        }

        internal DisplayColumnConfiguration(KeywordType keywordType)
        {
            // The keyword type is set before Type so the getter needs no lookup.
            KeywordType = keywordType;
            Type = DisplayColumnType.Keyword;
        }
    }

    /// <summary>
    /// A list type for <see cref="Meldanix.Unity.DisplayColumnConfiguration"/>.
    /// </summary>
    public sealed class DisplayColumnConfigurationList : IndexedList<DisplayColumnConfiguration>
    {
        internal DisplayColumnConfigurationList() : base()
        {
        }
    }
}
