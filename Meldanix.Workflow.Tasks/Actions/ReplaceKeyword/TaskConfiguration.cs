/*
 * Holds the settings of a step that replaces a keyword value on a document and converts them
 * between two stores. One store is the action tree, handled by ReadOverride and WriteOverride; the
 * other is the studio configuration, handled by the two Convert overrides. In the tree, the
 * keyword type, old value, flag word and note type are columns, while the new value, currency
 * formats and property options are named values. The chosen system value is packed as a single
 * bit: one possible bit in the flag column and three in the note type column. On the studio side
 * each property has its own key, NewValueType is stored as a long, and item IDs carry the keyword
 * type and currency formats. Every setter goes through SetField.
 */
using System;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

// ReSharper disable SuggestBaseTypeForParameter

namespace Meldanix.Workflow.Tasks.Actions.ReplaceKeyword
{
    /// <summary>
    /// This class represents the Replace Keyword task configuration.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// The configuration keys the studio side reads and writes.
        /// </summary>
        /// <summary>The action type the task is registered under.</summary>
        public const ActionType ActionTypeID = ActionType.Key_ReplaceKeywordOnThisDocument;

        /// <summary>
        /// Public copies of the private studio keys, so other code can address these settings
        /// without the nested class.
        /// </summary>
        public const string KeywordTypeIDConfigurationKey = TaskConfigurationConstants.KeywordTypeID;
        public const string OldCurrencyFormatIDConfigurationKey = TaskConfigurationConstants.OldCurrencyFormatID;
        public const string NewCurrencyFormatIDConfigurationKey = TaskConfigurationConstants.NewCurrencyFormatID;
        public const string OldValuePropertyKey = TaskConfigurationConstants.OldValueProperty;
        public const string NewValuePropertyKey = TaskConfigurationConstants.NewValueProperty;
        public const string KeywordValueConfigurationKey = TaskConfigurationConstants.KeywordValue;
        public const string NewKeywordValueConfigurationKey = TaskConfigurationConstants.NewKeywordValue;

        #region Enums

        /// <summary>
        /// Enum for the different Replace Keyword new value types.
        /// </summary>
        public enum ReplaceKeywordNewValueType : long
        {
            /// <summary>
            /// Unknown value type.
            /// </summary>
            Unknown = 0,
            /// <summary>
            /// Value type to user the current date.
            /// </summary>
            CurrentDate = 1,
            /// <summary>
            /// Value type to use the UserID.
            /// </summary>
            UserID = 2,
            /// <summary>
            /// Value type to use the User Name.
            /// </summary>
            UserName = 3,
            /// <summary>
            /// Value type to use the user's real name.
            /// </summary>
            UserRealName = 4,
            /// <summary>
            /// These aliases share the numbers of the members above. A stored long therefore casts
            /// to the same value whichever name is used, and a switch cannot list an alias and its
            /// original as separate cases.
            /// </summary>
            CurrentUserID = UserID,
            CurrentUserName = UserName,
            CurrentUserRealName = UserRealName,
            // The names the task's execution reads: the data source time, and the real name.
            CurrentDateTime = CurrentDate,
            /// <summary>
            /// Differs from UserRealName only in letter case and has the same value.
            /// </summary>
            UserRealname = UserRealName,
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Stored in the tree as the ClearKeywords bit of the flag column.
        /// </summary>
        private bool _deleteAllExistingValues;
        private long _keywordTypeID;
        private long _oldCurrencyFormatID;
        private long _newCurrencyFormatID;
        /// <summary>
        /// Gates OldValueProperty: ReadOverride and WriteOverride handle the property name only
        /// when this flag is true.
        /// </summary>
        private bool _getOldValueFromProperty;
        private string _oldValueProperty;
        /// <summary>
        /// Has no tree value of its own. ReadOverride sets it when one of the four system-value
        /// bits is found, and WriteOverride writes the note type column only when it is true.
        /// </summary>
        private bool _useSystemValue;
        private bool _getNewValueFromProperty;
        private string _newValueProperty;
        private string _keywordValue;
        private string _newKeywordValue;
        /// <summary>
        /// Kept as a long on the studio side and as a single flag bit in the tree. A value outside
        /// the four named cases writes no bit.
        /// </summary>
        private ReplaceKeywordNewValueType _newValueType;

        #endregion // Private Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Meldanix.Workflow.Tasks.Actions.ReplaceKeyword.TaskConfiguration"/>
        /// class.
        /// </summary>
        public TaskConfiguration() { }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether this action deletes all
        /// existing values of the keyword that it changes.
        /// </summary>
        public bool DeleteAllExistingValues
        {
            get { return _deleteAllExistingValues; }
            set { SetField(ref _deleteAllExistingValues, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the keyword field that this action alters.
        /// </summary>
        public long KeywordTypeID
        {
            get { return _keywordTypeID; }
            set { SetField(ref _keywordTypeID, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the old currency format type to use.
        /// </summary>
        public long OldCurrencyFormatID
        {
            get { return _oldCurrencyFormatID; }
            set { SetField(ref _oldCurrencyFormatID, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the new currency format to use.
        /// </summary>
        public long NewCurrencyFormatID
        {
            get { return _newCurrencyFormatID; }
            set { SetField(ref _newCurrencyFormatID, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to get the old value from one of the
        /// inbound subtask's miscellaneous properties.
        /// </summary>
        public bool GetOldValueFromProperty
        {
            get { return _getOldValueFromProperty; }
            set { SetField(ref _getOldValueFromProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the property to use as the old value.
        /// </summary>
        public string OldValueProperty
        {
            get { return _oldValueProperty; }
            set { SetField(ref _oldValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a system value.
        /// </summary>
        public bool UseSystemValue
        {
            get { return _useSystemValue; }
            set { SetField(ref _useSystemValue, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to get the new value from one of the
        /// inbound subtask's miscellaneous properties.
        /// </summary>
        public bool GetNewValueFromProperty
        {
            get { return _getNewValueFromProperty; }
            set { SetField(ref _getNewValueFromProperty, value); }
        }

        /// <summary>
        /// Gets or sets a vlaue indicating the property to use as the new value.
        /// </summary>
        public string NewValueProperty
        {
            get { return _newValueProperty; }
            set { SetField(ref _newValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the old keyword value to change.
        /// </summary>
        public string KeywordValue
        {
            get { return _keywordValue; }
            set { SetField(ref _keywordValue, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the new keyword value.
        /// </summary>
        public string NewKeywordValue
        {
            get { return _newKeywordValue; }
            set { SetField(ref _newKeywordValue, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating what type of new keyword value this action
        /// uses.
        /// </summary>
        public ReplaceKeywordNewValueType NewValueType
        {
            get { return _newValueType; }
            set { SetField(ref _newValueType, value); }
        }

        #endregion // Public Properties

        #region TaskConfiguration Overrides

        /// <inheritdocs />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var actionTreeReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Columns are read directly; the flag word and note type are read as longs and tested
            // bit by bit below.
            KeywordTypeID = actionTreeReader.ReadColumn<long>(action.Columns.KEYTYPENUM);

            var noteType = actionTreeReader.ReadColumn<long>(action.Columns.NOTETYPENUM);
            var flags = actionTreeReader.ReadColumn<long>(action.Columns.FLAGS);

            // Apart from UseCurrentDate, ClearKeywords is the only bit read from the flag column.
            DeleteAllExistingValues = FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.ClearKeywords);

            // The checks run in priority order, so only the first bit found counts. A flag word
            // with UseCurrentDate set gives CurrentDate even if the note type also has a bit set.
            // The other three bits are tested against the note type column, which is where
            // WriteOverride sets them.
            var newValue = ReplaceKeywordNewValueType.Unknown;
            if (FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.UseCurrentDate))
            {
                newValue = ReplaceKeywordNewValueType.CurrentDate;
            }
            else if (FlagUtility.IsFlagSet(noteType, DatabaseFlags.ActionFlags.InheritKeywords))
            {
                newValue = ReplaceKeywordNewValueType.UserID;
            }
            else if (FlagUtility.IsFlagSet(noteType, DatabaseFlags.ActionFlags.UseUsersAddress))
            {
                newValue = ReplaceKeywordNewValueType.UserName;
            }
            else if (FlagUtility.IsFlagSet(noteType, DatabaseFlags.ActionFlags.BreakAll))
            {
                newValue = ReplaceKeywordNewValueType.UserRealName;
            }

            // When no system bit is found, NewValueType keeps its earlier value and only
            // UseSystemValue is cleared.
            if (newValue != ReplaceKeywordNewValueType.Unknown)
            {
                NewValueType = newValue;
                UseSystemValue = true;
            }
            else
            {
                UseSystemValue = false;
            }

            KeywordValue = actionTreeReader.ReadColumn<string>(action.Columns.KEYVALUECHAR);

            long oldCurrencyFormat;
            // Values of zero or below are ignored and leave the format ID unchanged. This matches
            // WriteOverride, which omits 0.
            if (reader.TryGetValue("OldCurrencyFormat", out oldCurrencyFormat) && oldCurrencyFormat > 0)
            {
                OldCurrencyFormatID = oldCurrencyFormat;
            }

            long newCurrencyFormat;
            if (reader.TryGetValue("NewCurrencyFormat", out newCurrencyFormat) && newCurrencyFormat > 0)
            {
                NewCurrencyFormatID = newCurrencyFormat;
            }

            // Reset before reading, and a stored null becomes empty, so NewKeywordValue is never
            // null after this method.
            NewKeywordValue = string.Empty;
            if (reader.TryGetValue("New Keyword", out string newKeyword))
            {
                NewKeywordValue = newKeyword ?? string.Empty;
            }

            // Reset first, so a missing value means false instead of an earlier value.
            GetOldValueFromProperty = false;
            if (reader.TryGetValue(TaskConfigurationConstants.GetOldValueFromProperty, out bool getOldValueFromProperty))
            {
                GetOldValueFromProperty = getOldValueFromProperty;
            }

            // The property name is read only when the flag is on. Otherwise OldValueProperty keeps
            // its earlier value, which may still be null.
            if (GetOldValueFromProperty)
            {
                OldValueProperty = string.Empty;
                if (reader.TryGetValue(TaskConfigurationConstants.OldValueProperty, out string oldValueProperty))
                {
                    OldValueProperty = oldValueProperty ?? string.Empty;
                }
            }

            GetNewValueFromProperty = false;
            if (reader.TryGetValue(TaskConfigurationConstants.GetNewValueFromProperty, out bool getNewValueFromProperty))
            {
                GetNewValueFromProperty = getNewValueFromProperty;
            }

            // Same gate as for the old value: with the flag off, NewValueProperty is left as it
            // was.
            if (GetNewValueFromProperty)
            {
                NewValueProperty = string.Empty;
                if (reader.TryGetValue(TaskConfigurationConstants.NewValueProperty, out string newValueProperty))
                {
                    NewValueProperty = newValueProperty ?? string.Empty;
                }
            }
        }

        /// <inheritdocs />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var actionTreeWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Empty or whitespace-only values are not written, so ReadOverride later yields an
            // empty string for them.
            if (!string.IsNullOrWhiteSpace(NewKeywordValue))
            {
                writer.Set("New Keyword", NewKeywordValue);
            }

            // A null KeywordValue is written as an empty string.
            actionTreeWriter.WriteColumn(action.Columns.KEYVALUECHAR, KeywordValue ?? string.Empty);

            // flags collects UseCurrentDate and ClearKeywords before the single column write at
            // the end, so the written value holds only these two bits.
            var flags = 0L;
            // When UseSystemValue is false, the note type column is not written at all.
            if (UseSystemValue)
            {
                var noteType = 0L;
                // Each named type sets exactly one bit: CurrentDate goes into flags and the three
                // user types into noteType, mirroring the tests in ReadOverride. For example,
                // UserName writes a noteType with only UseUsersAddress set. With UseCurrentDate
                // clear, ReadOverride maps that back to UserName with UseSystemValue true.
                switch (NewValueType)
                {
                    case ReplaceKeywordNewValueType.CurrentDate:
                        flags = FlagUtility.SetFlag(flags, DatabaseFlags.ActionFlags.UseCurrentDate, true);
                        break;
                    case ReplaceKeywordNewValueType.UserID:
                        noteType = FlagUtility.SetFlag(noteType, DatabaseFlags.ActionFlags.InheritKeywords, true);
                        break;
                    case ReplaceKeywordNewValueType.UserName:
                        noteType = FlagUtility.SetFlag(noteType, DatabaseFlags.ActionFlags.UseUsersAddress, true);
                        break;
                    case ReplaceKeywordNewValueType.UserRealName:
                        noteType = FlagUtility.SetFlag(noteType, DatabaseFlags.ActionFlags.BreakAll, true);
                        break;
                    // Unknown or any other value sets no bit, so noteType 0 is written, and
                    // ReadOverride later reports UseSystemValue as false.
                    default:
                        break;
                }
                actionTreeWriter.WriteColumn(action.Columns.NOTETYPENUM, noteType);
            }

            actionTreeWriter.WriteColumn(action.Columns.KEYTYPENUM, KeywordTypeID);
            // A zero format ID is omitted; ReadOverride also skips missing or nonpositive values.
            if (OldCurrencyFormatID != 0L)
            {
                writer.Set("OldCurrencyFormat", OldCurrencyFormatID);
            }

            if (NewCurrencyFormatID != 0L)
            {
                writer.Set("NewCurrencyFormat", NewCurrencyFormatID);
            }

            // The flag is written every time, and the property name only when the flag is on,
            // which is the same gate ReadOverride uses.
            writer.Set(TaskConfigurationConstants.GetOldValueFromProperty, GetOldValueFromProperty);
            if (GetOldValueFromProperty)
            {
                writer.Set(TaskConfigurationConstants.OldValueProperty, OldValueProperty ?? string.Empty);
            }

            writer.Set(TaskConfigurationConstants.GetNewValueFromProperty, GetNewValueFromProperty);
            if (GetNewValueFromProperty)
            {
                writer.Set(TaskConfigurationConstants.NewValueProperty, NewValueProperty ?? string.Empty);
            }

            // False leaves the ClearKeywords bit clear. The flag word is written last, after any
            // UseCurrentDate bit has been added.
            flags = FlagUtility.SetFlag(flags, DatabaseFlags.ActionFlags.ClearKeywords, DeleteAllExistingValues);
            actionTreeWriter.WriteColumn(action.Columns.FLAGS, flags);
        }

        /// <inheritdocs />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Every key is optional, and a missing key leaves its property unchanged, so this call
            // overlays the studio values on the current state. Unlike ReadOverride, it reads the
            // property names regardless of the Get…FromProperty flags.
            if (configuration.TryGetValue(TaskConfigurationConstants.DeleteAllExistingValues, out bool deleteAllExistingValues))
            {
                DeleteAllExistingValues = deleteAllExistingValues;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordTypeID))
            {
                KeywordTypeID = keywordTypeID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.OldCurrencyFormatID, out IItemID oldCurrencyFormatID))
            {
                OldCurrencyFormatID = oldCurrencyFormatID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.NewCurrencyFormatID, out IItemID newCurrencyFormatID))
            {
                NewCurrencyFormatID = newCurrencyFormatID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.GetOldValueFromProperty, out bool getOldValueFromProperty))
            {
                GetOldValueFromProperty = getOldValueFromProperty;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.OldValueProperty, out string oldValueProperty))
            {
                OldValueProperty = oldValueProperty;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.UseSystemValue, out bool useSystemValue))
            {
                UseSystemValue = useSystemValue;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.GetNewValueFromProperty, out bool getNewValueFromProperty))
            {
                GetNewValueFromProperty = getNewValueFromProperty;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.NewValueProperty, out string newValueProperty))
            {
                NewValueProperty = newValueProperty;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordValue, out string keywordValue))
            {
                KeywordValue = keywordValue;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.NewKeywordValue, out string newKeywordValue))
            {
                NewKeywordValue = newKeywordValue;
            }

            // Cast without a range check, so any stored long is kept. UseSystemValue comes from
            // its own key and is not derived from this value.
            if (configuration.TryGetValue(TaskConfigurationConstants.NewValueType, out long newValueType))
            {
                NewValueType = (ReplaceKeywordNewValueType)newValueType;
            }
        }

        /// <inheritdocs />
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // DeleteAllExistingValues, KeywordTypeID, the three booleans and NewValueType are
            // written every time. KeywordTypeID becomes a keyword-type item ID even when it is 0.
            configuration.Set(TaskConfigurationConstants.DeleteAllExistingValues, DeleteAllExistingValues);
            configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            // Currency formats are omitted at 0, as in WriteOverride.
            if (OldCurrencyFormatID != 0L)
            {
                configuration.Set(TaskConfigurationConstants.OldCurrencyFormatID, ctx.ItemID.Create(IDType.CurrencyFormat, OldCurrencyFormatID));
            }
            if (NewCurrencyFormatID != 0L)
            {
                configuration.Set(TaskConfigurationConstants.NewCurrencyFormatID, ctx.ItemID.Create(IDType.CurrencyFormat, NewCurrencyFormatID));
            }
            configuration.Set(TaskConfigurationConstants.GetOldValueFromProperty, GetOldValueFromProperty);
            // Null strings are omitted, so ConvertFromStudioTaskConfigurationOverride then leaves
            // the matching property as it was; empty strings are written.
            if (OldValueProperty != null)
            {
                configuration.Set(TaskConfigurationConstants.OldValueProperty, OldValueProperty);
            }
            configuration.Set(TaskConfigurationConstants.UseSystemValue, UseSystemValue);
            configuration.Set(TaskConfigurationConstants.GetNewValueFromProperty, GetNewValueFromProperty);
            if (NewValueProperty != null)
            {
                configuration.Set(TaskConfigurationConstants.NewValueProperty, NewValueProperty);
            }
            if (KeywordValue != null)
            {
                configuration.Set(TaskConfigurationConstants.KeywordValue, KeywordValue);
            }
            if (NewKeywordValue != null)
            {
                configuration.Set(TaskConfigurationConstants.NewKeywordValue, NewKeywordValue);
            }
            // Written as the underlying long, which ConvertFromStudioTaskConfigurationOverride
            // casts back without checking.
            configuration.Set(TaskConfigurationConstants.NewValueType, (long)NewValueType);
        }

        #endregion // TaskConfiguration Overrides

        #region Private Nested Class

        /// <summary>
        /// Represents the possible things that this step could write as a default value.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// Studio-side keys. ReadOverride and WriteOverride also use GetOldValueFromProperty,
            /// OldValueProperty, GetNewValueFromProperty and NewValueProperty as named values in
            /// the action tree.
            /// </summary>
            public const string DeleteAllExistingValues = "DeleteAllExistingValues";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string OldCurrencyFormatID = "OldCurrencyFormatID";
            public const string NewCurrencyFormatID = "NewCurrencyFormatID";
            public const string GetOldValueFromProperty = "GetOldValueFromProperty";
            public const string OldValueProperty = "OldValueProperty";
            public const string UseSystemValue = "UseSystemValue";
            public const string GetNewValueFromProperty = "GetNewValueFromProperty";
            public const string NewValueProperty = "NewValueProperty";
            public const string KeywordValue = "KeywordValue";
            public const string NewKeywordValue = "NewKeywordValue";
            public const string NewValueType = "NewValueType";
        }

        #endregion // Private Nested Class
    }
}
