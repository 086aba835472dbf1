/*
 * Holds the settings of a rule that compares two dates and translates them between a rule-table
 * record and a studio configuration. ReadOverride decides which record layout it has by whether a
 * "Flags" value is present. In the newer layout, source and target choices are bits in
 * ITEMTYPENUM, and the operator and period unit are split between KEYOPERATOR and Flags. In the
 * older layout, choices and operator are packed into NOTETYPENUM. WriteOverride always writes the
 * newer layout, including the Flags value that ReadOverride tests. The two studio conversion
 * methods copy each property to or from a named entry.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Rules.CheckDatePropertyValue
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Fields

        /// <summary>
        /// True when the record read had no "Flags" value, meaning it was decoded from the older
        /// packed layout.
        /// </summary>
        bool _oldVersion;
        bool _compareFromProperty;
        string _propertyName = string.Empty;
        bool _compareFromQueueDate;
        bool _compareToProperty;
        string _againstPropertyName = string.Empty;
        bool _compareToKeyword;
        bool _compareToConstantValue;
        string _constDateValue = string.Empty;
        bool _compareToCurrentDate;
        /// <summary>
        /// Keyword type identifier, read from the STATENUM column in the newer layout or from
        /// "KeyTypeNum" in the older one; zero is treated as "no keyword type" when converting to
        /// the studio form.
        /// </summary>
        long _keywordTypeID;
        bool _compareAsDateTime;
        /// <summary>
        /// Amount of time for the period comparisons, measured in _periodUnit and stored in the
        /// NOTETYPENUM column by WriteOverride.
        /// </summary>
        long _period;
        DateComparisonType _comparisonType;
        PeriodUnit _periodUnit;
        /// <summary>
        /// Day count used only by the older layout, where ReadOverride copies it into _period;
        /// WriteOverride does not store it.
        /// </summary>
        long _days;
        /// <summary>
        /// Operator code decoded only by the older-layout read and by studio conversion;
        /// WriteOverride derives the operator from _comparisonType instead.
        /// </summary>
        OperatorType _operatorType;

        /// <summary>
        /// Keys for the studio configuration entries. The record read and write use other literal
        /// names for the second property name, the constant date and the keyword type, so only
        /// PropertyName shares its key across both forms.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string OldVersion = "OldVersion";
            public const string CompareFromProperty = "CompareFromProperty";
            public const string PropertyName = "PropertyName";
            public const string CompareFromQueueDate = "CompareFromQueueDate";
            public const string CompareToProperty = "CompareToProperty";
            public const string AgainstPropertyName = "AgainstPropertyName";
            public const string CompareToKeyword = "CompareToKeyword";
            public const string CompareToConstantValue = "CompareToConstantValue";
            public const string ConstDateValue = "ConstDateValue";
            public const string CompareToCurrentDate = "CompareToCurrentDate";
            public const string KeywordType = "KeywordType";
            public const string CompareAsDateTime = "CompareAsDateTime";
            public const string Period = "Period";
            public const string ComparisonType = "ComparisonType";
            public const string PeriodUnit = "PeriodUnit";
            public const string Days = "Days";
            public const string OperatorType = "OperatorType";
        }

        /// <summary>
        /// Bit masks for two separate words: the Compare* masks apply to the ITEMTYPENUM column,
        /// while IsMoreThan, IsLessThan and the unit masks apply to the "Flags" value. Some masks
        /// share a bit value, such as CompareToCurrentDate and OnCurrentDay, so a mask is
        /// meaningful only against the word it belongs to.
        /// </summary>
        private class PropertyFlags
        {
            public const uint IsMoreThan = 0x10000000;
            public const uint Falls = 0x20000000;
            public const uint IsLessThan = 0x40000000;
            public const uint Days = 0x01000000;
            public const uint Hours = 0x02000000;
            public const uint Minutes = 0x04000000;
            public const uint BusinessDays = 0x08000000;
            public const uint Years = 0x00100000;
            public const uint Months = 0x00200000;
            public const uint CompareQueueDate = 0x00010000;
            public const uint CompareKeyword = 0x00020000;
            public const uint CompareProperty = 0x00040000;
            public const uint CompareToCurrentDate = 0x00000100;
            public const uint CompareToSpecificDate = 0x00000200;
            public const uint CompareToKeyword = 0x00000400;
            public const uint CompareToProperty = 0x00000800;
            public const uint OnCurrentDay = 0x00000100;
            public const uint OnSpecificDay = 0x00000200;
            public const uint UseKeyword = 0x00040000;
        }

        #endregion

        public TaskConfiguration()
        {
        }

        #region Properties

        /// <summary>
        /// Set by ReadOverride from the presence of "Flags" and carried through the studio form;
        /// WriteOverride does not consult it.
        /// </summary>
        public bool OldVersion
        {
            get { return _oldVersion; }
            set
            {
                SetField(ref _oldVersion, value);
            }
        }

        public bool CompareFromProperty
        {
            get { return _compareFromProperty; }
            set
            {
                SetField(ref _compareFromProperty, value);
            }
        }

        /// <summary>
        /// Name of the property that supplies the first date when CompareFromProperty is set.
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
            set
            {
                SetField(ref _propertyName, value);
            }
        }

        public bool CompareFromQueueDate
        {
            get { return _compareFromQueueDate; }
            set
            {
                SetField(ref _compareFromQueueDate, value);
            }
        }

        public bool CompareToProperty
        {
            get { return _compareToProperty; }
            set
            {
                SetField(ref _compareToProperty, value);
            }
        }

        /// <summary>
        /// Name of the property that supplies the second date when CompareToProperty is set; stored
        /// in the record as "PropertyName2".
        /// </summary>
        public string AgainstPropertyName
        {
            get { return _againstPropertyName; }
            set
            {
                SetField(ref _againstPropertyName, value);
            }
        }

        public bool CompareToKeyword
        {
            get { return _compareToKeyword; }
            set
            {
                SetField(ref _compareToKeyword, value);
            }
        }

        public bool CompareToConstantValue
        {
            get { return _compareToConstantValue; }
            set
            {
                SetField(ref _compareToConstantValue, value);
            }
        }

        /// <summary>
        /// Constant second date kept as text, stored in the record as "ConstantDate"; nothing here
        /// parses it.
        /// </summary>
        public string ConstDateValue
        {
            get { return _constDateValue; }
            set
            {
                SetField(ref _constDateValue, value);
            }
        }

        public bool CompareToCurrentDate
        {
            get { return _compareToCurrentDate; }
            set
            {
                SetField(ref _compareToCurrentDate, value);
            }
        }

        public long KeywordTypeID
        {
            get { return _keywordTypeID; }
            set
            {
                SetField(ref _keywordTypeID, value);
            }
        }

        /// <summary>
        /// Whether the comparison includes the time of day. In the newer layout, ReadOverride
        /// derives it from the period unit or from the "SignKeyType" value.
        /// </summary>
        public bool CompareAsDateTime
        {
            get { return _compareAsDateTime; }
            set
            {
                SetField(ref _compareAsDateTime, value);
            }
        }

        public long Period
        {
            get { return _period; }
            set
            {
                SetField(ref _period, value);
            }
        }

        public DateComparisonType ComparisonType
        {
            get { return _comparisonType; }
            set
            {
                SetField(ref _comparisonType, value);
            }
        }

        public PeriodUnit PeriodUnit
        {
            get { return _periodUnit; }
            set
            {
                SetField(ref _periodUnit, value);
            }
        }

        /// <summary>
        /// Only filled from the older layout's "Count" value, or from the studio form.
        /// </summary>
        public long Days
        {
            get { return _days; }
            set
            {
                SetField(ref _days, value);
            }
        }

        public OperatorType OperatorType
        {
            get { return _operatorType; }
            set
            {
                SetField(ref _operatorType, value);
            }
        }

        #endregion

        /// <summary>
        /// Only reader is checked; ctx is not used by this method.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // The internal reader gives access to raw rule-table columns, while reader supplies
            // named values.
            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            long flags;
            // A missing "Flags" value marks the older layout; flags stays unused in that branch.
            bool hasFlags = reader.TryGetValue("Flags", out flags);
            OldVersion = !hasFlags;

            if (!OldVersion)
            {
                // Each Compare* bit maps to one boolean. For example, itemTypeNum 0x00040100 sets
                // CompareFromProperty (0x00040000) and CompareToCurrentDate (0x00000100), and
                // leaves the other choices false.
                long itemTypeNum = internalReader.ReadColumn<long>(FenteLor.ruletable.Columns.ITEMTYPENUM);

                CompareFromProperty = (itemTypeNum & PropertyFlags.CompareProperty) != 0;
                PropertyName = reader.Get(TaskConfigurationConstants.PropertyName, string.Empty);
                CompareFromQueueDate = (itemTypeNum & PropertyFlags.CompareQueueDate) != 0;
                CompareToProperty = (itemTypeNum & PropertyFlags.CompareToProperty) != 0;
                AgainstPropertyName = reader.Get("PropertyName2", string.Empty);
                CompareToKeyword = (itemTypeNum & PropertyFlags.CompareToKeyword) != 0;
                CompareToConstantValue = (itemTypeNum & PropertyFlags.CompareToSpecificDate) != 0;
                ConstDateValue = reader.Get("ConstantDate", string.Empty);
                CompareToCurrentDate = (itemTypeNum & PropertyFlags.CompareToCurrentDate) != 0;

                KeywordTypeID = internalReader.ReadColumn<long>(FenteLor.ruletable.Columns.STATENUM);

                // Held in a local, so the OperatorType property is not updated when reading this
                // layout.
                var opType = (OperatorType)internalReader.ReadColumn<long>(FenteLor.ruletable.Columns.KEYOPERATOR);

                // Period operators are refined by the IsMoreThan or IsLessThan bit in flags.
                // IsMoreThan is tested first, so it wins if both are set. If neither bit is set,
                // or the operator code is not listed, ComparisonType keeps its previous value.
                switch (opType)
                {
                    case OperatorType.PeriodBefore:
                        {
                            if ((flags & PropertyFlags.IsMoreThan) != 0)
                            {
                                ComparisonType = DateComparisonType.Date1IsGreaterThanTimePeriodBeforeDate2;
                            }
                            else if ((flags & PropertyFlags.IsLessThan) != 0)
                            {
                                ComparisonType = DateComparisonType.Date1IsFewerThanTimePeriodBeforeDate2;
                            }
                            break;
                        }

                    case OperatorType.PeriodAfter:
                        {
                            if ((flags & PropertyFlags.IsMoreThan) != 0)
                            {
                                ComparisonType = DateComparisonType.Date1IsGreaterThanTimePeriodAfterDate2;
                            }
                            else if ((flags & PropertyFlags.IsLessThan) != 0)
                            {
                                ComparisonType = DateComparisonType.Date1IsFewerThanTimePeriodAfterDate2;
                            }
                            break;
                        }

                    case OperatorType.LessThan:
                        {
                            ComparisonType = DateComparisonType.Date1IsBeforeDate2;
                            break;
                        }

                    case OperatorType.EqualTo:
                        {
                            ComparisonType = DateComparisonType.Date1IsEqualToDate2;
                            break;
                        }

                    case OperatorType.GreaterThan:
                        {
                            ComparisonType = DateComparisonType.Date1IsAfterDate2;
                            break;
                        }
                }

                // The first matching bit in the order BusinessDays, Days, Hours, Minutes, Years,
                // Months picks the unit; if none match, PeriodUnit is left unchanged. For example,
                // flags 0x11000000 with PeriodBefore gives Days and
                // Date1IsGreaterThanTimePeriodBeforeDate2.
                if ((flags & PropertyFlags.BusinessDays) != 0)
                {
                    PeriodUnit = PeriodUnit.BusinessDays;
                }
                else if ((flags & PropertyFlags.Days) != 0)
                {
                    PeriodUnit = PeriodUnit.Days;
                }
                else if ((flags & PropertyFlags.Hours) != 0)
                {
                    PeriodUnit = PeriodUnit.Hours;
                }
                else if ((flags & PropertyFlags.Minutes) != 0)
                {
                    PeriodUnit = PeriodUnit.Minutes;
                }
                else if ((flags & PropertyFlags.Years) != 0)
                {
                    PeriodUnit = PeriodUnit.Years;
                }
                else if ((flags & PropertyFlags.Months) != 0)
                {
                    PeriodUnit = PeriodUnit.Months;
                }

                // In this layout NOTETYPENUM holds the period amount; the older layout uses the
                // same column as its packed flag word.
                Period = internalReader.ReadColumn<long>(FenteLor.ruletable.Columns.NOTETYPENUM);

                // For period comparisons, time of day matters only when the unit is smaller than a
                // day, so Minutes or Hours turn it on.
                if ((ComparisonType == DateComparisonType.Date1IsGreaterThanTimePeriodAfterDate2) ||
                    (ComparisonType == DateComparisonType.Date1IsGreaterThanTimePeriodBeforeDate2) ||
                    (ComparisonType == DateComparisonType.Date1IsFewerThanTimePeriodAfterDate2) ||
                    (ComparisonType == DateComparisonType.Date1IsFewerThanTimePeriodBeforeDate2))
                {
                    CompareAsDateTime = PeriodUnit == PeriodUnit.Minutes || PeriodUnit == PeriodUnit.Hours;
                }
                else
                {
                    // Bit 0 of "SignKeyType" marks a date that carries time; a missing value
                    // defaults to 0 and reads as false.
                    bool subtypeContainsTime = (reader.Get("SignKeyType", 0L) & 1L) != 0;

                    // Time is compared only when the first date comes from a property whose value
                    // carries time.
                    CompareAsDateTime = CompareFromProperty && subtypeContainsTime;
                }
            }
            else
            {
                // In the older layout this single word carries the source and target choices, the
                // more-than marker, and the operator code in its low bits.
                long flag = internalReader.ReadColumn<long>(FenteLor.ruletable.Columns.NOTETYPENUM);

                CompareFromProperty = FlagUtility.IsFlagSet(flag, RuleTableFlags.PropCompareProp);
                PropertyName = reader.Get(TaskConfigurationConstants.PropertyName, string.Empty);
                CompareFromQueueDate = FlagUtility.IsFlagSet(flag, RuleTableFlags.PropCompareQueueDate);
                CompareToProperty = FlagUtility.IsFlagSet(flag, RuleTableFlags.PropCompareToProperty);
                AgainstPropertyName = reader.Get("PropertyName2", string.Empty);
                CompareToKeyword = FlagUtility.IsFlagSet(flag, RuleTableFlags.PropCompareToKeyword);
                CompareToConstantValue = FlagUtility.IsFlagSet(flag, RuleTableFlags.PropCompareToConstValue);
                ConstDateValue = reader.Get("ConstantDate", string.Empty);
                CompareToCurrentDate = FlagUtility.IsFlagSet(flag, RuleTableFlags.PropCompareToCurDate);
                // "Count" is read only when the more-than flag is set; otherwise Days keeps its
                // previous value, which is 0 on a fresh instance.
                if (FlagUtility.IsFlagSet(flag, RuleTableFlags.PropIsMoreThan))
                {
                    Days = reader.Get("Count", 0L);
                }

                // Older records express periods only in whole days, so Days becomes the period and
                // the unit is fixed.
                Period = Days;
                PeriodUnit = PeriodUnit.Days;

                KeywordTypeID = reader.Get("KeyTypeNum", 0L);

                // The mask keeps the low 23 bits of the word as the operator code and drops the
                // flag bits above them.
                OperatorType = (OperatorType)(flag & 0x7FFFFFL);

                // Both period operators map to their greater-than variants, because this layout
                // has no way to mark a fewer-than period.
                switch (OperatorType)
                {
                    case OperatorType.GreaterThan:
                        {
                            ComparisonType = DateComparisonType.Date1IsAfterDate2;
                            break;
                        }

                    case OperatorType.LessThan:
                        {
                            ComparisonType = DateComparisonType.Date1IsBeforeDate2;
                            break;
                        }

                    case OperatorType.EqualTo:
                        {
                            ComparisonType = DateComparisonType.Date1IsEqualToDate2;
                            break;
                        }

                    case OperatorType.PeriodBefore:
                        {
                            ComparisonType = DateComparisonType.Date1IsGreaterThanTimePeriodBeforeDate2;
                            break;
                        }

                    case OperatorType.PeriodAfter:
                        {
                            ComparisonType = DateComparisonType.Date1IsGreaterThanTimePeriodAfterDate2;
                            break;
                        }
                }

                // Older records always compare dates without time.
                CompareAsDateTime = false;
            }

        }

        /// <summary>
        /// Always writes the newer layout, whatever OldVersion says, so a record read in the older
        /// layout is upgraded when written back.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            // Only writer is checked; ctx is not used.
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Builds the ITEMTYPENUM word. For example, CompareFromQueueDate and
            // CompareToCurrentDate alone give 0x00010000 | 0x00000100 = 0x00010100.
            long flags = 0;

            flags = FlagUtility.SetFlag(flags, PropertyFlags.CompareProperty, CompareFromProperty);
            flags = FlagUtility.SetFlag(flags, PropertyFlags.CompareQueueDate, CompareFromQueueDate);
            writer.Set(TaskConfigurationConstants.PropertyName, PropertyName);
            flags = FlagUtility.SetFlag(flags, PropertyFlags.CompareToProperty, CompareToProperty);
            flags = FlagUtility.SetFlag(flags, PropertyFlags.CompareToKeyword, CompareToKeyword);
            flags = FlagUtility.SetFlag(flags, PropertyFlags.CompareToSpecificDate, CompareToConstantValue);
            flags = FlagUtility.SetFlag(flags, PropertyFlags.CompareToCurrentDate, CompareToCurrentDate);

            writer.Set("PropertyName2", AgainstPropertyName);
            writer.Set("ConstantDate", ConstDateValue);

            // ReadOverride reads these two columns back through ITEMTYPENUM and STATENUM in its
            // newer-layout branch.
            internalWriter.WriteColumn(FenteLor.ruletable.Columns.ITEMTYPENUM, flags);
            internalWriter.WriteColumn(FenteLor.ruletable.Columns.STATENUM, KeywordTypeID);

            // Both stay 0 when ComparisonType matches no case below, which writes operator code 0
            // and no direction bit.
            long opType = 0;
            long opFlags = 0;

            // Reverses the newer-layout read. Each period comparison is split into the operator
            // code, written to KEYOPERATOR, and an IsMoreThan or IsLessThan bit kept in opFlags.
            switch (ComparisonType)
            {
                case DateComparisonType.Date1IsAfterDate2:
                    {
                        opType = (long)OperatorType.GreaterThan;
                        break;
                    }

                case DateComparisonType.Date1IsBeforeDate2:
                    {
                        opType = (long)OperatorType.LessThan;
                        break;
                    }

                case DateComparisonType.Date1IsEqualToDate2:
                    {
                        opType = (long)OperatorType.EqualTo;
                        break;
                    }

                case DateComparisonType.Date1IsGreaterThanTimePeriodBeforeDate2:
                    {
                        opType = (long)OperatorType.PeriodBefore;
                        opFlags = FlagUtility.SetFlag(opFlags, PropertyFlags.IsMoreThan, true);
                        break;
                    }

                case DateComparisonType.Date1IsFewerThanTimePeriodBeforeDate2:
                    {
                        opType = (long)OperatorType.PeriodBefore;
                        opFlags = FlagUtility.SetFlag(opFlags, PropertyFlags.IsLessThan, true);
                        break;
                    }

                case DateComparisonType.Date1IsGreaterThanTimePeriodAfterDate2:
                    {
                        opType = (long)OperatorType.PeriodAfter;
                        opFlags = FlagUtility.SetFlag(opFlags, PropertyFlags.IsMoreThan, true);
                        break;
                    }

                case DateComparisonType.Date1IsFewerThanTimePeriodAfterDate2:
                    {
                        opType = (long)OperatorType.PeriodAfter;
                        opFlags = FlagUtility.SetFlag(opFlags, PropertyFlags.IsLessThan, true);
                        break;
                    }
            }

            internalWriter.WriteColumn(FenteLor.ruletable.Columns.KEYOPERATOR, opType);

            // The unit bit is added to the same opFlags word as the direction bit. For example,
            // Date1IsFewerThanTimePeriodAfterDate2 with Hours gives opType PeriodAfter and opFlags
            // 0x40000000 | 0x02000000 = 0x42000000.
            switch (PeriodUnit)
            {
                case PeriodUnit.Years:
                    {
                        opFlags = FlagUtility.SetFlag(opFlags, PropertyFlags.Years, true);
                        break;
                    }

                case PeriodUnit.Months:
                    {
                        opFlags = FlagUtility.SetFlag(opFlags, PropertyFlags.Months, true);
                        break;
                    }

                case PeriodUnit.BusinessDays:
                    {
                        opFlags = FlagUtility.SetFlag(opFlags, PropertyFlags.BusinessDays, true);
                        break;
                    }

                case PeriodUnit.Days:
                    {
                        opFlags = FlagUtility.SetFlag(opFlags, PropertyFlags.Days, true);
                        break;
                    }

                case PeriodUnit.Hours:
                    {
                        opFlags = FlagUtility.SetFlag(opFlags, PropertyFlags.Hours, true);
                        break;
                    }

                case PeriodUnit.Minutes:
                    {
                        opFlags = FlagUtility.SetFlag(opFlags, PropertyFlags.Minutes, true);
                        break;
                    }
            }

            // Only Period is stored; Days and the OperatorType property are not written.
            internalWriter.WriteColumn(FenteLor.ruletable.Columns.NOTETYPENUM, Period);

            // Written even when zero, because its presence is what makes ReadOverride take the
            // newer-layout branch.
            writer.Set("Flags", opFlags);

            // Only the true case is written. ReadOverride consults "SignKeyType" only for
            // non-period comparisons, and only when the first date comes from a property.
            if (CompareAsDateTime)
            {
                writer.Set("SignKeyType", 1L);
            }
        }

        /// <summary>
        /// Each entry is applied only when present with the expected type; missing entries leave
        /// the current value untouched.
        /// </summary>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (configuration.TryGetValue("OldVersion", out bool oldVersion))
            {
                OldVersion = oldVersion;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.CompareFromProperty, out bool compareFromProperty))
            {
                CompareFromProperty = compareFromProperty;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out string propertyName))
            {
                PropertyName = propertyName;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.CompareFromQueueDate, out bool compareFromQueueDate))
            {
                CompareFromQueueDate = compareFromQueueDate;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.CompareToProperty, out bool compareToProperty))
            {
                CompareToProperty = compareToProperty;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.AgainstPropertyName, out string againstPropertyName))
            {
                AgainstPropertyName = againstPropertyName;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.CompareToKeyword, out bool compareToKeyword))
            {
                CompareToKeyword = compareToKeyword;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.CompareToConstantValue, out bool compareToConstantValue))
            {
                CompareToConstantValue = compareToConstantValue;
            }

            // Uses a literal key with the same text as TaskConfigurationConstants.ConstDateValue.
            if (configuration.TryGetValue("ConstDateValue", out string constDateValue))
            {
                ConstDateValue = constDateValue;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.CompareToCurrentDate, out bool compareToCurrentDate))
            {
                CompareToCurrentDate = compareToCurrentDate;
            }

            // The studio form carries the keyword type as an item identifier, and only its numeric
            // ID is kept.
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordType, out IItemID keywordType))
            {
                KeywordTypeID = keywordType.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.CompareAsDateTime, out bool compareAsDateTime))
            {
                CompareAsDateTime = compareAsDateTime;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.Period, out long period))
            {
                Period = period;
            }

            // Enums travel as long values and are cast back without a range check, matching the
            // casts in ConvertToStudioTaskConfigurationOverride.
            if (configuration.TryGetValue(TaskConfigurationConstants.ComparisonType, out long comparisonType))
            {
                ComparisonType = (DateComparisonType)comparisonType;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.PeriodUnit, out long periodUnit))
            {
                PeriodUnit = (PeriodUnit)periodUnit;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.Days, out long days))
            {
                Days = days;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.OperatorType, out long operatorType))
            {
                OperatorType = (OperatorType)operatorType;
            }
        }

        /// <summary>
        /// ctx is checked as well, because it is needed to build the keyword type identifier.
        /// </summary>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            configuration.Set(TaskConfigurationConstants.OldVersion, OldVersion);
            configuration.Set(TaskConfigurationConstants.CompareFromProperty, CompareFromProperty);
            configuration.Set(TaskConfigurationConstants.PropertyName, PropertyName);
            configuration.Set(TaskConfigurationConstants.CompareFromQueueDate, CompareFromQueueDate);
            configuration.Set(TaskConfigurationConstants.CompareToProperty, CompareToProperty);
            configuration.Set(TaskConfigurationConstants.AgainstPropertyName, AgainstPropertyName);
            configuration.Set(TaskConfigurationConstants.CompareToKeyword, CompareToKeyword);
            configuration.Set(TaskConfigurationConstants.CompareToConstantValue, CompareToConstantValue);
            configuration.Set(TaskConfigurationConstants.ConstDateValue, ConstDateValue);
            configuration.Set(TaskConfigurationConstants.CompareToCurrentDate, CompareToCurrentDate);

            // A zero identifier is written as an absent entry. Converting back then leaves
            // KeywordTypeID at its current value rather than setting it to zero.
            if (KeywordTypeID != 0L)
            {
                configuration.Set(TaskConfigurationConstants.KeywordType, ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            }

            configuration.Set(TaskConfigurationConstants.CompareAsDateTime, CompareAsDateTime);
            configuration.Set(TaskConfigurationConstants.Period, Period);
            // Enums are written as long so that ConvertFromStudioTaskConfigurationOverride can
            // read them with its long-typed lookups.
            configuration.Set(TaskConfigurationConstants.ComparisonType, (long)ComparisonType);
            configuration.Set(TaskConfigurationConstants.PeriodUnit, (long)PeriodUnit);
            configuration.Set(TaskConfigurationConstants.Days, Days);
            configuration.Set(TaskConfigurationConstants.OperatorType, (long)OperatorType);
        }
    }
}
