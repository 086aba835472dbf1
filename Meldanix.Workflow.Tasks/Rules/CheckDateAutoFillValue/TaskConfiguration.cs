/*
 * Translates a date-comparison rule between its stored form and typed properties, and between
 * those properties and a studio configuration keyed by TaskConfigurationConstants. The stored form
 * is made of named configuration items, rule-table columns and a list of checked keyword values.
 * ReadOverride picks one of two decoding paths depending on whether a Flags item is present, and
 * maps the stored operator plus bit flags onto a DateComparisonType and a PeriodUnit.
 * WriteOverride performs the reverse mapping and always writes Flags, so anything it writes is
 * later read through the newer path. The studio conversions copy each property one to one,
 * wrapping ids as item ids.
 */
namespace Meldanix.Workflow.Tasks.Rules.CheckDateAutoFillValue
{
    using Meldanix.Keywords;
    using FenteLor;
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.DatabaseFlags;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;
    using System;
    using System.Globalization;
    using System.Linq;

    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Private Fields
        /// <summary>
        /// True when the stored rule had no Flags item. ReadOverride sets it and the studio
        /// conversions carry it, but WriteOverride never consults it.
        /// </summary>
        private bool _oldVersion;
        private long _keySetID;
        private long _secondaryKeyTypeID;
        private long _checkedKeyTypeID;
        private bool _compareAsDateTime;
        private bool _compareToCurrentDate;
        private bool _compareToConstValue;
        private bool _compareToKeyword;
        /// <summary>
        /// Fixed date compared against when CompareToConstValue is set; it is stored as the single
        /// checked-keyword value. It is read back as yyyy-MM-dd for Date keywords and verbatim for
        /// DateTime keywords.
        /// </summary>
        private string _constDateValue;
        private long _keywordTypeID;
        /// <summary>
        /// Length of the time period for period-based comparisons, stored in the NOTETYPENUM column
        /// only when the comparison uses a period; otherwise 0 is written there.
        /// </summary>
        private long _periods;
        private DateComparisonType _comparisonType;
        private PeriodUnit _periodUnit;
        private OperatorType _operatorType;
        #endregion

        #region Constructor
        public TaskConfiguration() { }
        #endregion

        #region TaskConfigurationBase Overides
        public bool OldVersion
        {
            get
            {
                return _oldVersion;
            }
            set
            {
                this.SetField(ref this._oldVersion, value);
            }
        }

        public long KeySetID
        {
            get
            {
                return _keySetID;
            }
            set
            {
                this.SetField(ref this._keySetID, value);
            }
        }

        public long SecondaryKeyTypeID
        {
            get
            {
                return _secondaryKeyTypeID;
            }
            set
            {
                this.SetField(ref this._secondaryKeyTypeID, value);
            }
        }

        public long CheckedKeyTypeID
        {
            get
            {
                return _checkedKeyTypeID;
            }
            set
            {
                this.SetField(ref this._checkedKeyTypeID, value);
            }
        }

        public bool CompareAsDateTime
        {
            get
            {
                return _compareAsDateTime;
            }
            set
            {
                this.SetField(ref this._compareAsDateTime, value);
            }
        }

        public bool CompareToCurrentDate
        {
            get
            {
                return _compareToCurrentDate;
            }
            set
            {
                this.SetField(ref this._compareToCurrentDate, value);
            }
        }

        public bool CompareToConstValue
        {
            get
            {
                return _compareToConstValue;
            }
            set
            {
                this.SetField(ref this._compareToConstValue, value);
            }
        }

        public bool CompareToKeyword
        {
            get
            {
                return _compareToKeyword;
            }
            set
            {
                this.SetField(ref this._compareToKeyword, value);
            }
        }

        public string ConstDateValue
        {
            get
            {
                return _constDateValue;
            }
            set
            {
                this.SetField(ref this._constDateValue, value);
            }
        }

        public long KeywordTypeID
        {
            get
            {
                return _keywordTypeID;
            }
            set
            {
                this.SetField(ref this._keywordTypeID, value);
            }
        }

        public long Periods
        {
            get
            {
                return _periods;
            }
            set
            {
                this.SetField(ref this._periods, value);
            }
        }

        public DateComparisonType ComparisonType
        {
            get
            {
                return _comparisonType;
            }
            set
            {
                this.SetField(ref this._comparisonType, value);
            }
        }

        public PeriodUnit PeriodUnit
        {
            get
            {
                return _periodUnit;
            }
            set
            {
                this.SetField(ref this._periodUnit, value);
            }
        }

        public OperatorType OperatorType
        {
            get
            {
                return _operatorType;
            }
            set
            {
                this.SetField(ref this._operatorType, value);
            }
        }

        /// <summary>
        /// KeySetID, KeywordTypeID and Periods are read the same way on both paths; everything else
        /// depends on whether the Flags item exists.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {         
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            // Column reads, checked keyword values and keyword data-type lookups all go through
            // this internal view of the same reader.
            var readerInternal = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // A missing keyset item reads as 0.
            this.KeySetID = reader.Get(ConfigurationItemKeys.KeysetNum, 0L);
            this.KeywordTypeID = readerInternal.ReadColumn<long>(ruletable.Columns.STATENUM);
            this.Periods = readerInternal.ReadColumn<long>(ruletable.Columns.NOTETYPENUM);

            // Only the first checked keyword entry is used. It is null when there are none, and
            // each later use checks for that.
            var keyCheckInfo = readerInternal.GetTaskxCheckKeywordValues().FirstOrDefault();

            long flags;
            var hasFlag = reader.TryGetValue(ConfigurationItemKeys.Flags, out flags);
            // A missing Flags item marks a rule stored in the older layout. The flags value is
            // only tested on the newer path.
            OldVersion = !hasFlag;
            if (!OldVersion)
            {
                this.SecondaryKeyTypeID = reader.Get(ConfigurationItemKeys.SecondKeyTypeNum, 0L);

                if (keyCheckInfo != null)
                {
                    this.CheckedKeyTypeID = keyCheckInfo.Item1;

                    KeywordDataType dateDataType;
                    // True only when the data-type lookup succeeds and reports DateTime. Without a
                    // keyword entry, CompareAsDateTime keeps its current value.
                    this.CompareAsDateTime = readerInternal.TryGetKeywordDataType(keyCheckInfo.Item1, out dateDataType) 
                        && dateDataType == KeywordDataType.DateTime;
                }

                // ITEMTYPENUM holds the three compare-target bits that WriteOverride composes the
                // same way, and more than one may be set.
                var itemType = readerInternal.ReadColumn<long>(ruletable.Columns.ITEMTYPENUM);
                this.CompareToCurrentDate = (itemType & PropertyFlags.CompareToCurrentDate) != 0;
                this.CompareToConstValue = (itemType & PropertyFlags.CompareToSpecificDate) != 0;
                this.CompareToKeyword = (itemType & PropertyFlags.CompareToKeyword) != 0;

                this.OperatorType = (OperatorType)readerInternal.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);

                // The operator gives the direction and the IsMoreThan or IsLessThan bit gives the
                // sense, with IsMoreThan tested first. For example, LessThan with IsLessThan
                // yields Date1IsFewerThanTimePeriodAfterDate2. If a period operator has neither
                // bit, or the operator is unlisted, ComparisonType is left unchanged.
                switch (OperatorType)
                {
                    case OperatorType.GreaterThan:
                        if ((flags & PropertyFlags.IsMoreThan) != 0)
                        {
                            this.ComparisonType = DateComparisonType.Date1IsGreaterThanTimePeriodBeforeDate2;
                        }
                        else if ((flags & PropertyFlags.IsLessThan) != 0)
                        {
                            this.ComparisonType = DateComparisonType.Date1IsFewerThanTimePeriodBeforeDate2;
                        }
                        break;
                    case OperatorType.LessThan:
                        if ((flags & PropertyFlags.IsMoreThan) != 0)
                        {
                            this.ComparisonType = DateComparisonType.Date1IsGreaterThanTimePeriodAfterDate2;
                        }
                        else if ((flags & PropertyFlags.IsLessThan) != 0)
                        {
                            this.ComparisonType = DateComparisonType.Date1IsFewerThanTimePeriodAfterDate2;
                        }
                        break;
                    case OperatorType.LessThanDate:
                        this.ComparisonType = DateComparisonType.Date1IsBeforeDate2;
                        break;
                    case OperatorType.EqualDate:
                        this.ComparisonType = DateComparisonType.Date1IsEqualToDate2;
                        break;
                    case OperatorType.GreaterThanDate:
                        this.ComparisonType = DateComparisonType.Date1IsAfterDate2;
                        break;
                }

                // Unit bits are tested in a fixed order, so the first match wins if several are
                // set. With none set, PeriodUnit is left unchanged.
                if ((flags & PropertyFlags.BusinessDays) != 0)
                {
                    this.PeriodUnit = PeriodUnit.BusinessDays;
                }
                else if ((flags & PropertyFlags.Days) != 0)
                {
                    this.PeriodUnit = PeriodUnit.Days;
                }
                else if ((flags & PropertyFlags.Hours) != 0)
                {
                    this.PeriodUnit = PeriodUnit.Hours;
                }
                else if ((flags & PropertyFlags.Minutes) != 0)
                {
                    this.PeriodUnit = PeriodUnit.Minutes;
                }
                else if ((flags & PropertyFlags.Years) != 0)
                {
                    this.PeriodUnit = PeriodUnit.Years;
                }
                else if ((flags & PropertyFlags.Months) != 0)
                {
                    this.PeriodUnit = PeriodUnit.Months;
                }
            }
            else
            {
                // The older layout stores the secondary key type under KeyTypeNum and the checked
                // key type under SecondKeyTypeNum. It falls back to the first checked keyword
                // entry when the checked key type is 0.
                this.SecondaryKeyTypeID = reader.Get(ConfigurationItemKeys.KeyTypeNum, 0L);
                this.CheckedKeyTypeID = reader.Get(ConfigurationItemKeys.SecondKeyTypeNum, 0L);
                if (CheckedKeyTypeID == 0L && keyCheckInfo != null)
                    CheckedKeyTypeID = keyCheckInfo.Item1;

                KeywordDataType dataType;
                // A checked keyword whose type is known but is neither Date nor DateTime is
                // dropped by zeroing the id. If the type lookup fails, the id is kept.
                if (CheckedKeyTypeID != 0 &&  
                    readerInternal.TryGetKeywordDataType(CheckedKeyTypeID, out dataType) && dataType != KeywordDataType.Date && dataType != KeywordDataType.DateTime)
                    CheckedKeyTypeID = 0;

                // Older rules carry no unit or DateTime choice, so they are fixed to a date
                // comparison in days.
                this.CompareAsDateTime = false;
                this.PeriodUnit = PeriodUnit.Days;

                // On this path the compare-target bits come from the FLAGS column via
                // RuleTableFlags, not from ITEMTYPENUM.
                var dateCheckFlags = readerInternal.ReadColumn<long>(ruletable.Columns.FLAGS);
                this.CompareToKeyword = FlagUtility.IsFlagSet(dateCheckFlags, RuleTableFlags.UseKeyword);
                this.CompareToConstValue = FlagUtility.IsFlagSet(dateCheckFlags, RuleTableFlags.OnSpecificDay);
                this.CompareToCurrentDate = FlagUtility.IsFlagSet(dateCheckFlags, RuleTableFlags.OnCurrentDay);

                this.OperatorType = (OperatorType)readerInternal.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);
                // Without direction bits, both period operators map to the GreaterThan variants,
                // so the FewerThan comparisons never arise on this path.
                switch (OperatorType)
                {
                    case OperatorType.GreaterThan:
                        this.ComparisonType = DateComparisonType.Date1IsGreaterThanTimePeriodBeforeDate2;
                        break;
                    case OperatorType.LessThan:
                        this.ComparisonType = DateComparisonType.Date1IsGreaterThanTimePeriodAfterDate2;
                        break;
                    case OperatorType.LessThanDate:
                        this.ComparisonType = DateComparisonType.Date1IsBeforeDate2;
                        break;
                    case OperatorType.EqualDate:
                        this.ComparisonType = DateComparisonType.Date1IsEqualToDate2;
                        break;
                    case OperatorType.GreaterThanDate:
                        this.ComparisonType = DateComparisonType.Date1IsAfterDate2;
                        break;
                }
            }

            // Reset first so the value stays empty whenever any condition below fails, such as an
            // unknown keyword type or an empty stored value.
            this.ConstDateValue = string.Empty;
            if (this.CompareToConstValue && keyCheckInfo != null && keyCheckInfo.Item2.Length > 0 && CheckedKeyTypeID != 0)
            {

                KeywordDataType dataType;
                if (readerInternal.TryGetKeywordDataType(CheckedKeyTypeID, out dataType))
                {
                    // For Date keywords the stored text is normalised to yyyy-MM-dd, or becomes
                    // empty if it cannot be parsed. Keyword types other than Date and DateTime
                    // leave the value empty.
                    if (dataType == KeywordDataType.Date)
                        ConstDateValue = TruncateDateTimeStringToDBDate(keyCheckInfo.Item2);

                    else if (dataType == KeywordDataType.DateTime)
                        ConstDateValue = keyCheckInfo.Item2;
                }
            }
        }

        /// <summary>
        /// Encodes the properties back into the stored layout. Because OldVersion is ignored, the
        /// output is always the newer layout, with the Flags item written last.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            var writerInternal = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            writer.Set(ConfigurationItemKeys.KeysetNum, this.KeySetID);

            // Zero or negative ids are omitted, so a later read gets the 0 default from
            // reader.Get.
            if (SecondaryKeyTypeID > 0)
                writer.Set(ConfigurationItemKeys.SecondKeyTypeNum, SecondaryKeyTypeID);

            // The checked keyword entry always holds exactly one value: the constant date when
            // comparing to a fixed date, otherwise an empty string. Nothing is written when no
            // checked keyword type is set.
            if (CheckedKeyTypeID > 0)
            {
                if (CompareToConstValue == false)
                    writerInternal.SetRulexCheckKeywordValues(CheckedKeyTypeID, new string[] { string.Empty });
                else
                    writerInternal.SetRulexCheckKeywordValues(CheckedKeyTypeID, new string[] { ConstDateValue });
            }

            long flag = 0;
            long itemType = 0;

            // Each compare target sets its own bit, mirroring how the newer read path tests
            // ITEMTYPENUM.
            itemType = FlagUtility.SetFlag(itemType, PropertyFlags.CompareToKeyword, this.CompareToKeyword);
            itemType = FlagUtility.SetFlag(itemType, PropertyFlags.CompareToSpecificDate, this.CompareToConstValue);
            itemType = FlagUtility.SetFlag(itemType, PropertyFlags.CompareToCurrentDate, this.CompareToCurrentDate);

            writerInternal.WriteColumn(ruletable.Columns.ITEMTYPENUM, itemType);

            // KeywordTypeID is kept only when comparing against a keyword; otherwise the column is
            // cleared and a later read returns 0.
            if (this.CompareToKeyword)
                writerInternal.WriteColumn(ruletable.Columns.STATENUM, KeywordTypeID);
            else
                writerInternal.WriteColumn(ruletable.Columns.STATENUM, 0L);

            bool useNotetype = false;
            OperatorType opType;
            // This reverses the read mapping. Period comparisons set useNotetype and a direction
            // bit, while plain date comparisons only choose an operator. For example,
            // Date1IsFewerThanTimePeriodAfterDate2 with 3 Days writes LessThan, puts IsLessThan
            // plus Days in Flags and stores 3 in NOTETYPENUM. ReadOverride decodes that back to
            // the same settings.
            switch (this.ComparisonType)
            {
                case  DateComparisonType.Date1IsGreaterThanTimePeriodBeforeDate2:
                    useNotetype = true;
                    opType = OperatorType.GreaterThan;
                    flag = FlagUtility.SetFlag(flag, PropertyFlags.IsMoreThan, true);
                    break;
                case DateComparisonType.Date1IsGreaterThanTimePeriodAfterDate2:
                    useNotetype = true;
                    opType = OperatorType.LessThan;
                    flag = FlagUtility.SetFlag(flag, PropertyFlags.IsMoreThan, true);
                    break;
                case DateComparisonType.Date1IsBeforeDate2:
                    opType = OperatorType.LessThanDate;
                    break;
                case DateComparisonType.Date1IsAfterDate2:
                    opType = OperatorType.GreaterThanDate;
                    break;
                case DateComparisonType.Date1IsFewerThanTimePeriodBeforeDate2:
                    useNotetype = true;
                    opType = OperatorType.GreaterThan;
                    flag = FlagUtility.SetFlag(flag, PropertyFlags.IsLessThan, true);
                    break;
                case DateComparisonType.Date1IsFewerThanTimePeriodAfterDate2:
                    useNotetype = true;
                    opType = OperatorType.LessThan;
                    flag = FlagUtility.SetFlag(flag, PropertyFlags.IsLessThan, true);
                    break;
                case DateComparisonType.Date1IsEqualToDate2:
                // Any unlisted comparison value is written as an equality check.
                default:
                    opType = OperatorType.EqualDate;
                    break;
            }

            writerInternal.WriteColumn(ruletable.Columns.KEYOPERATOR, (long)opType);

            // An unlisted unit adds no unit bit, so reading the rule back leaves PeriodUnit at its
            // current value.
            switch (PeriodUnit)
            {
                case PeriodUnit.BusinessDays:
                    flag = FlagUtility.SetFlag(flag, PropertyFlags.BusinessDays, true);
                    break;
                case PeriodUnit.Days:
                    flag = FlagUtility.SetFlag(flag, PropertyFlags.Days, true);
                    break;
                case PeriodUnit.Hours:
                    flag = FlagUtility.SetFlag(flag, PropertyFlags.Hours, true);
                    break;
                case PeriodUnit.Minutes:
                    flag = FlagUtility.SetFlag(flag, PropertyFlags.Minutes, true);
                    break;
                case PeriodUnit.Years:
                    flag = FlagUtility.SetFlag(flag, PropertyFlags.Years, true);
                    break;
                case PeriodUnit.Months:
                    flag = FlagUtility.SetFlag(flag, PropertyFlags.Months, true);
                    break;
            }

            // Periods is stored only for period-based comparisons; otherwise 0 is written
            // regardless of the property.
            if (useNotetype)
            {
                writerInternal.WriteColumn(ruletable.Columns.NOTETYPENUM, Periods);
            }
            else
            {
                writerInternal.WriteColumn(ruletable.Columns.NOTETYPENUM, 0L);
            }
            // Always written, even as 0, so a later read treats the rule as the newer layout.
            writer.Set(ConfigurationItemKeys.Flags, flag);
        }

        /// <summary>
        /// Each studio key is optional, and a missing key leaves the property unchanged. Item-id
        /// values are reduced to their numeric ID, and enums arrive as longs.
        /// </summary>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            if (configuration.TryGetValue<bool>(TaskConfigurationConstants.OldVersion, out var oldVersion))
            {
                this.OldVersion = oldVersion;
            }
            if (configuration.TryGetValue<IItemID>(TaskConfigurationConstants.KeySetID, out var keySetID))
            {
                this.KeySetID = keySetID.ID;
            }
            if (configuration.TryGetValue<IItemID>(TaskConfigurationConstants.SecondaryKeyTypeID, out var secondaryKeyTypeID))
            {
                this.SecondaryKeyTypeID = secondaryKeyTypeID.ID;
            }
            if (configuration.TryGetValue<IItemID>(TaskConfigurationConstants.CheckedKeyTypeID, out var checkedKeyTypeID))
            {
                this.CheckedKeyTypeID = checkedKeyTypeID.ID;
            }
            if (configuration.TryGetValue<bool>(TaskConfigurationConstants.CompareAsDateTime, out var compareAsDateTime))
            {
                this.CompareAsDateTime = compareAsDateTime;
            }
            if (configuration.TryGetValue< bool>(TaskConfigurationConstants.CompareToCurrentDate, out var compareToCurrentDate))
            {
                this.CompareToCurrentDate = compareToCurrentDate;
            }
            if (configuration.TryGetValue<bool>(TaskConfigurationConstants.CompareToConstValue, out var compareToConstValue))
            {
                this.CompareToConstValue = compareToConstValue;
            }
            if (configuration.TryGetValue<bool>(TaskConfigurationConstants.CompareToKeyword, out var compareToKeyword))
            {
                this.CompareToKeyword = compareToKeyword;
            }
            if (configuration.TryGetValue<string>(TaskConfigurationConstants.ConstDateValue, out var constDateValue))
            {
                this.ConstDateValue = constDateValue;
            }
            if (configuration.TryGetValue<IItemID>(TaskConfigurationConstants.KeywordTypeID, out var keywordTypeID))
            {
                this.KeywordTypeID = keywordTypeID.ID;
            }
            if (configuration.TryGetValue<long>(TaskConfigurationConstants.Periods, out var periods))
            {
                this.Periods = periods;
            }
            if (configuration.TryGetValue<long>(TaskConfigurationConstants.ComparisonType, out var comparisonType))
            {
                this.ComparisonType = (DateComparisonType)comparisonType;
            }
            if (configuration.TryGetValue<long>(TaskConfigurationConstants.PeriodUnit, out var periodUnit))
            {
                this.PeriodUnit = (PeriodUnit)periodUnit;
            }
            if (configuration.TryGetValue<long>(TaskConfigurationConstants.OperatorType, out var operatorType))
            {
                this.OperatorType = (OperatorType)operatorType;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            // ctx is required here because item ids are built through ctx.ItemID.
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            configuration.Set(TaskConfigurationConstants.OldVersion, this.OldVersion);
            configuration.Set(TaskConfigurationConstants.KeySetID, ctx.ItemID.Create(IDType.Keyset, this.KeySetID));
            // A zero secondary key type becomes the empty item id. By contrast, CheckedKeyTypeID
            // is wrapped even when 0, and KeywordTypeID is left out when 0.
            if (SecondaryKeyTypeID == 0)
            {
                configuration.Set(TaskConfigurationConstants.SecondaryKeyTypeID, ctx.ItemID.None);
            }
            else
            {
                configuration.Set(TaskConfigurationConstants.SecondaryKeyTypeID, ctx.ItemID.Create(IDType.KeywordType, this.SecondaryKeyTypeID));
            }
            configuration.Set(TaskConfigurationConstants.CheckedKeyTypeID, ctx.ItemID.Create(IDType.KeywordType, this.CheckedKeyTypeID));
            configuration.Set(TaskConfigurationConstants.CompareAsDateTime, this.CompareAsDateTime);
            configuration.Set(TaskConfigurationConstants.CompareToCurrentDate, this.CompareToCurrentDate);
            configuration.Set(TaskConfigurationConstants.CompareToConstValue, this.CompareToConstValue);
            configuration.Set(TaskConfigurationConstants.CompareToKeyword, this.CompareToKeyword);
            configuration.Set(TaskConfigurationConstants.ConstDateValue, this.ConstDateValue);
            if (this.KeywordTypeID != 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
            }
            configuration.Set(TaskConfigurationConstants.Periods, this.Periods);
            configuration.Set(TaskConfigurationConstants.ComparisonType, (long)(this.ComparisonType));
            configuration.Set(TaskConfigurationConstants.PeriodUnit, (long)(this.PeriodUnit));
            configuration.Set(TaskConfigurationConstants.OperatorType, (long)(this.OperatorType));
        }

        /// <summary>
        /// Parses with DateTime.TryParse under the current culture and formats the date part as
        /// yyyy-MM-dd with the invariant culture. Any time of day is dropped, and unparsable input
        /// gives an empty string.
        /// </summary>
        public static string TruncateDateTimeStringToDBDate(string strDateTime)
        {
            var returnValue = string.Empty;
            DateTime dtResult;
            if ( DateTime.TryParse(strDateTime, out dtResult))
            {
                returnValue = dtResult.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }

            return returnValue;
        }
        #endregion

        #region ConstsAndEnums
        /// <summary>
        /// Keys for the studio configuration. Some differ from their property names (KeySet,
        /// SecondaryKeyType, CheckedKeyType, KeywordType, Operator), so renaming a property must
        /// not change these strings.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string OldVersion = "OldVersion";
            public const string KeySetID = "KeySet";
            public const string SecondaryKeyTypeID = "SecondaryKeyType";
            public const string CheckedKeyTypeID = "CheckedKeyType";
            public const string CompareAsDateTime = "CompareAsDateTime";
            public const string CompareToCurrentDate = "CompareToCurrentDate";
            public const string CompareToConstValue = "CompareToConstValue";
            public const string CompareToKeyword = "CompareToKeyword";
            public const string ConstDateValue = "ConstDateValue";
            public const string KeywordTypeID = "KeywordType";
            public const string Periods = "Periods";
            public const string ComparisonType = "ComparisonType";
            public const string PeriodUnit = "PeriodUnit";
            public const string OperatorType = "Operator";
        }

        /// <summary>
        /// Bit masks tested against the Flags item (direction and unit bits) and the ITEMTYPENUM
        /// column (compare-target bits). As uint values, they promote to long when combined with
        /// the long values read and written.
        /// </summary>
        private class PropertyFlags
        {
            public const uint IsMoreThan = 0x10000000;
            public const uint Falls = 0x20000000;
            public const uint IsLessThan = 0x40000000;

            public const uint Days = 0x1000000;
            public const uint Hours = 0x2000000;
            public const uint Minutes = 0x4000000;
            public const uint BusinessDays = 0x8000000;
            public const uint Years = 0x100000;
            public const uint Months = 0x200000;

            public const uint CompareQueueDate = 0x10000;

            public const uint CompareKeyword = 0x20000;
            public const uint CompareProperty = 0x40000;


            public const uint CompareToCurrentDate = 0x100;
            public const uint CompareToSpecificDate = 0x200;
            public const uint CompareToKeyword = 0x400;
            public const uint CompareToProperty = 0x800;

            public const uint OnCurrentDay = 0x100;
            public const uint OnSpecificDay = 0x200;
            public const uint UseKeyword = 0x40000;
        }
        #endregion
    }
}
