using System;
using System.Linq;

using Meldanix.Keywords;
using FenteLor;
using Meldanix.Workflow.Configuration;

namespace Meldanix.Workflow.Tasks.Rules.CheckDateKeyword
{
	/// <summary>
	/// The task configuration for a <see cref="CheckDateKeywordTask" />.
	/// </summary>
	public class TaskConfiguration : TaskConfigurationBase
	{
		private bool _targetOnRel;
		private bool _oldVersion;
		private bool _compareFromQueueDate;
		private bool _compareFromKeyword;
		private long _fromKeywordTypeID;
		private bool _compareToCurrentDate;
		private bool _compareToConstantValue;
		private bool _compareToKeyword;
		private long _toKeywordTypeID;
		private string _toKeyValueChar;
		private bool _compareAsDateTime;
		private long _period;
		private long _days;
		private DateComparisonType _comparisonType;
		private PeriodUnit _periodUnit;
		private OperatorType _operatorType;

		/// <summary>
		/// Initializes a new instance of the TaskConfiguration class.
		/// </summary>
		public TaskConfiguration()
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether to target on the rel.
		/// </summary>
		/// <value>TargetOnRel.</value>
		public bool TargetOnRel
		{
			get { return _targetOnRel; }
			set { SetField(ref _targetOnRel, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [old version].
		/// </summary>
		/// <value>true if [old version]; otherwise, false.</value>
		public bool OldVersion
		{
			get { return _oldVersion; }
			set { SetField(ref _oldVersion, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [compare from queue date].
		/// </summary>
		/// <value>true if [compare from queue date]; otherwise, false.</value>
		public bool CompareFromQueueDate
		{
			get { return _compareFromQueueDate; }
			set { SetField(ref _compareFromQueueDate, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [compare from keyword].
		/// </summary>
		/// <value>true if [compare from keyword]; otherwise, false.</value>
		public bool CompareFromKeyword
		{
			get { return _compareFromKeyword; }
			set { SetField(ref _compareFromKeyword, value); }
		}

		/// <summary>
		/// Gets or sets the type of the keyword of the keyword to check from.
		/// </summary>
		/// <value>The type of the keyword of the keyword to check from.</value>
		public long FromKeywordTypeID
		{
			get { return _fromKeywordTypeID; }
			set { SetField(ref _fromKeywordTypeID, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [compare to current date].
		/// </summary>
		/// <value>
		/// true if [compare to current date]; otherwise, false.
		/// </value>
		public bool CompareToCurrentDate
		{
			get { return _compareToCurrentDate; }
			set { SetField(ref _compareToCurrentDate, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [compare to constant value].
		/// </summary>
		/// <value>
		/// true if [compare to constant value]; otherwise, false.
		/// </value>
		public bool CompareToConstantValue
		{
			get { return _compareToConstantValue; }
			set { SetField(ref _compareToConstantValue, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [compare to keyword].
		/// </summary>
		/// <value>true if [compare to keyword]; otherwise, false.</value>
		public bool CompareToKeyword
		{
			get { return _compareToKeyword; }
			set { SetField(ref _compareToKeyword, value); }
		}

		/// <summary>
		/// Gets or sets the type of the keyword of the keyword to check to.
		/// </summary>
		/// <value>The type of the keyword of the keyword to check to.</value>
		public long ToKeywordTypeID
		{
			get { return _toKeywordTypeID; }
			set { SetField(ref _toKeywordTypeID, value); }
		}

		/// <summary>
		/// Gets or sets the value of the keyword to compare to specific day.
		/// </summary>
		/// <value>The value of the keyword to compare to specific day.</value>
		public string ToKeyValueChar
		{
			get { return _toKeyValueChar; }
			set { SetField(ref _toKeyValueChar, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [compare as date time].
		/// </summary>
		/// <value>true if [compare as date time]; otherwise, false.</value>
		public bool CompareAsDateTime
		{
			get { return _compareAsDateTime; }
			set { SetField(ref _compareAsDateTime, value); }
		}

		/// <summary>
		/// Gets or sets the period unit combination.
		/// </summary>
		/// <value>The period unit combination.</value>
		public long Period
		{
			get { return _period; }
			set { SetField(ref _period, value); }
		}

		/// <summary>
		/// Gets or sets the days unit combination.
		/// </summary>
		/// <value>The days unit combination.</value>
		public long Days
		{
			get { return _days; }
			set { SetField(ref _days, value); }
		}

		/// <summary>
		/// Gets or sets the type of the comparison.
		/// </summary>
		/// <value>The type of the comparison.</value>
		public DateComparisonType ComparisonType
		{
			get { return _comparisonType; }
			set { SetField(ref _comparisonType, value); }
		}

		/// <summary>
		/// Gets or sets the type of the period units.
		/// </summary>
		/// <value>The type of the period units.</value>
		public PeriodUnit PeriodUnit
		{
			get { return _periodUnit; }
			set { SetField(ref _periodUnit, value); }
		}

		/// <summary>
		/// Gets or sets the type of the operator.
		/// </summary>
		/// <value>The type of the operator.</value>
		public OperatorType OperatorType
		{
			get { return _operatorType; }
			set { SetField(ref _operatorType, value); }
		}

		/// <summary>
		/// Reads the configuration from the reader.
		/// </summary>
		/// <param name="ctx">The context.</param>
		/// <param name="reader">The reader.</param>
		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Shared.Guard.VerifyArgumentNotNull(reader, nameof(reader));

			var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

			long flags;
			var hasFlags = reader.TryGetValue(TaskConfigurationConstants.Flags, out flags);

			// A missing Flags value marks data stored before period units and more-than/less-than
			// flags existed, and such data is read by the simpler branch below.
			OldVersion = !hasFlags;

			var struFlags = internalReader.ReadColumn<long>(ruletable.Columns.FLAGS);

			// In this branch every setting comes from the Flags value and the rule columns; the
			// values the old branch fixes (days as unit, date-only comparison) are derived here
			// instead.
			if (!OldVersion)
			{
				CompareFromQueueDate = Shared.FlagUtility.IsFlagSet(struFlags, DatabaseFlags.RuleTableFlags.UseEntryDate);
				// Queue date and field are exclusive: exactly one of the two is true after
				// reading, decided by the single UseEntryDate bit.
				CompareFromKeyword = !Shared.FlagUtility.IsFlagSet(struFlags, DatabaseFlags.RuleTableFlags.UseEntryDate);

				// Only the first stored check-value entry is used; with none, FromKeywordTypeID
				// keeps its previous value and ToKeyValueChar stays null until the next step.
				var item = internalReader.GetTaskxCheckKeywordValues().FirstOrDefault();
				if (item != null)
				{
					FromKeywordTypeID = item.Item1;
					ToKeyValueChar = item.Item2;
				}

				// An absent value is normalised to an empty string, so later writes never pass
				// null in the value array; the old-data branch does not do this.
				if (ToKeyValueChar == null)
				{
					ToKeyValueChar = string.Empty;
				}

				CompareToKeyword = Shared.FlagUtility.IsFlagSet(struFlags,
					DatabaseFlags.RuleTableFlags.UseKeyword);
				CompareToConstantValue = Shared.FlagUtility.IsFlagSet(struFlags,
					DatabaseFlags.RuleTableFlags.OnSpecificDay);
				CompareToCurrentDate = Shared.FlagUtility.IsFlagSet(struFlags,
					DatabaseFlags.RuleTableFlags.OnCurrentDay);

				// The STATENUM column holds the field type to compare against, not a state number.
				ToKeywordTypeID = internalReader.ReadColumn<long>(ruletable.Columns.STATENUM);
				OperatorType = (OperatorType)internalReader.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);
				// The stored operator alone cannot tell "more than" from "less than" for period
				// comparisons; that choice comes from the Flags bits. If neither bit is set,
				// ComparisonType keeps its previous value.
				switch (OperatorType)
				{
					case OperatorType.DaysBefore:
						// IsMoreThan is tested first, so a value with both bits set reads as "more
						// than".
						if ((flags & PropertyFlags.IsMoreThan) != 0)
						{
							ComparisonType = DateComparisonType.Date1IsGreaterThanTimePeriodBeforeDate2;
						}
						else if ((flags & PropertyFlags.IsLessThan) != 0)
						{
							ComparisonType = DateComparisonType.Date1IsFewerThanTimePeriodBeforeDate2;
						}
						break;
					case OperatorType.DaysAfter:
						if ((flags & PropertyFlags.IsMoreThan) != 0)
						{
							ComparisonType = DateComparisonType.Date1IsGreaterThanTimePeriodAfterDate2;
						}
						else if ((flags & PropertyFlags.IsLessThan) != 0)
						{
							ComparisonType = DateComparisonType.Date1IsFewerThanTimePeriodAfterDate2;
						}
						break;
					case OperatorType.Before:
						ComparisonType = DateComparisonType.Date1IsBeforeDate2;
						break;
					case OperatorType.FallsOn:
						ComparisonType = DateComparisonType.Date1IsEqualToDate2;
						break;
					case OperatorType.After:
						ComparisonType = DateComparisonType.Date1IsAfterDate2;
						break;
				}

				// Unit bits are tested in this fixed order and the first match wins; with no unit
				// bit, PeriodUnit keeps its previous value.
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

				// The NOTETYPENUM column holds the period count, written back from Period on save.
				Period = internalReader.ReadColumn<long>(ruletable.Columns.NOTETYPENUM);

				// CompareAsDateTime starts true and is cleared by each rule below that makes the
				// time of day irrelevant.
				CompareAsDateTime = true;
				if (CompareFromQueueDate)
				{
					// The queue date compared with before, after or on uses only the date part;
					// period comparisons keep the time.
					if (OperatorType == OperatorType.Before ||
						OperatorType == OperatorType.After ||
						OperatorType == OperatorType.FallsOn)
					{
						CompareAsDateTime = false;
					}
				}
				else if (CompareFromKeyword)
				{
					// Negative IDs denote built-in fields; of these only the document date is
					// treated as a date without time.
					if (FromKeywordTypeID < 0L)
					{
						if (FromKeywordTypeID == Convert.ToInt64(DefaultKeywordTypes.DocumentDate))
						{
							CompareAsDateTime = false;
						}
					}
					else
					{
						KeywordDataType keyType;
						// For user fields the data type decides; a type that cannot be found
						// leaves the time part in use.
						if (internalReader.TryGetKeywordDataType(FromKeywordTypeID, out keyType))
						{
							if (KeywordDataType.Date == keyType)
							{
								CompareAsDateTime = false;
							}
						}
					}
				}
				// Period comparisons in days, business days, months or years ignore the time part
				// even when the source has one; only hours and minutes keep it.
				if (CompareAsDateTime)
				{
					if (OperatorType == OperatorType.DaysAfter ||
						OperatorType == OperatorType.DaysBefore)
					{
						if (PeriodUnit != PeriodUnit.Hours &&
							PeriodUnit != PeriodUnit.Minutes)
						{
							CompareAsDateTime = false;
						}
					}
				}
			}
			else
			{
				// Stored data without Flags has no period unit or more/less choice, so fixed
				// defaults are applied below.
				CompareFromQueueDate = Shared.FlagUtility.IsFlagSet(struFlags,
					DatabaseFlags.RuleTableFlags.UseEntryDate);
				CompareFromKeyword = !Shared.FlagUtility.IsFlagSet(struFlags,
					DatabaseFlags.RuleTableFlags.UseEntryDate);

				var item = internalReader.GetTaskxCheckKeywordValues().FirstOrDefault();
				if (item != null)
				{
					FromKeywordTypeID = item.Item1;
					ToKeyValueChar = item.Item2;
				}

				CompareToKeyword = Shared.FlagUtility.IsFlagSet(struFlags,
					DatabaseFlags.RuleTableFlags.UseKeyword);
				CompareToConstantValue = Shared.FlagUtility.IsFlagSet(struFlags,
					DatabaseFlags.RuleTableFlags.OnSpecificDay);
				CompareToCurrentDate = Shared.FlagUtility.IsFlagSet(struFlags,
					DatabaseFlags.RuleTableFlags.OnCurrentDay);

				ToKeywordTypeID = internalReader.ReadColumn<long>(ruletable.Columns.STATENUM);
				OperatorType = (OperatorType)internalReader.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);
				switch (OperatorType)
				{
					case OperatorType.Before:
						ComparisonType = DateComparisonType.Date1IsBeforeDate2;
						break;
					case OperatorType.After:
						ComparisonType = DateComparisonType.Date1IsAfterDate2;
						break;
					case OperatorType.FallsOn:
						ComparisonType = DateComparisonType.Date1IsEqualToDate2;
						break;
					// Older data only knew "more than", so both period operators map to the
					// greater-than comparisons.
					case OperatorType.DaysBefore:
						ComparisonType = DateComparisonType.Date1IsGreaterThanTimePeriodBeforeDate2;
						break;
					case OperatorType.DaysAfter:
						ComparisonType = DateComparisonType.Date1IsGreaterThanTimePeriodAfterDate2;
						break;
				}

				// Older data stores a day count; it is copied to Period with Days as the unit so
				// both shapes expose the same count.
				Days = internalReader.ReadColumn<long>(ruletable.Columns.NOTETYPENUM);
				Period = Days;
				PeriodUnit = PeriodUnit.Days;
				// Older rules always compare dates without the time part.
				CompareAsDateTime = false;
			}

			// Derived from whether a related configuration exists, not from stored data, so it
			// overrides any earlier value.
			TargetOnRel = (RelatedConfiguration != null);
		}

		/// <summary>
		/// Writes the configuration using the writer.
		/// </summary>
		/// <param name="ctx">Context in which serialization is performed.</param>
		/// <param name="writer">The writer.</param>
		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Shared.Guard.VerifyArgumentNotNull(writer, nameof(writer));

			var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
			long propFlags = 0;
			long flags = 0;

			// These bits go into the rule FLAGS column, separate from propFlags, which are stored
			// under the Flags key; the reader tells new data from old by that key, so it is always
			// written here.
			flags = Shared.FlagUtility.SetFlag(flags, DatabaseFlags.RuleTableFlags.UseEntryDate, CompareFromQueueDate);

		    // The value is wrapped in a one-item array, matching the reader, which uses only the
		    // first entry.
		    internalWriter.SetRulexCheckKeywordValues(FromKeywordTypeID, new[] { ToKeyValueChar });

			flags = Shared.FlagUtility.SetFlag(flags, DatabaseFlags.RuleTableFlags.UseKeyword, CompareToKeyword);
			flags = Shared.FlagUtility.SetFlag(flags, DatabaseFlags.RuleTableFlags.OnSpecificDay, CompareToConstantValue);
			flags = Shared.FlagUtility.SetFlag(flags, DatabaseFlags.RuleTableFlags.OnCurrentDay, CompareToCurrentDate);

			internalWriter.WriteColumn<long>(ruletable.Columns.STATENUM, ToKeywordTypeID);

			// Each comparison type maps back to the operator the reader expects; period types also
			// set exactly one of IsMoreThan or IsLessThan so the reader can restore them. An
			// unknown type writes operator 0 and no direction bit.
			long operatorTypeGuid = 0;
			switch (ComparisonType)
			{
				case DateComparisonType.Date1IsBeforeDate2:
					operatorTypeGuid = (long)OperatorType.Before;
					break;
				case DateComparisonType.Date1IsAfterDate2:
					operatorTypeGuid = (long)OperatorType.After;
					break;
				case DateComparisonType.Date1IsEqualToDate2:
					operatorTypeGuid = (long)OperatorType.FallsOn;
					break;
				case DateComparisonType.Date1IsGreaterThanTimePeriodBeforeDate2:
					operatorTypeGuid = (long)OperatorType.DaysBefore;
					propFlags = Shared.FlagUtility.SetFlag(propFlags, PropertyFlags.IsMoreThan, true);
					break;
				case DateComparisonType.Date1IsGreaterThanTimePeriodAfterDate2:
					operatorTypeGuid = (long)OperatorType.DaysAfter;
					propFlags = Shared.FlagUtility.SetFlag(propFlags, PropertyFlags.IsMoreThan, true);
					break;
				case DateComparisonType.Date1IsFewerThanTimePeriodBeforeDate2:
					operatorTypeGuid = (long)OperatorType.DaysBefore;
					propFlags = Shared.FlagUtility.SetFlag(propFlags, PropertyFlags.IsLessThan, true);
					break;
				case DateComparisonType.Date1IsFewerThanTimePeriodAfterDate2:
					operatorTypeGuid = (long)OperatorType.DaysAfter;
					propFlags = Shared.FlagUtility.SetFlag(propFlags, PropertyFlags.IsLessThan, true);
					break;
			}

			internalWriter.WriteColumn<long>(ruletable.Columns.KEYOPERATOR, operatorTypeGuid);

			// Exactly one unit bit is set, matching the reader's first-match order; an unknown
			// unit sets none.
			switch (PeriodUnit)
			{
				case PeriodUnit.Days:
					propFlags = Shared.FlagUtility.SetFlag(propFlags, PropertyFlags.Days, true);
					break;
				case PeriodUnit.Hours:
					propFlags = Shared.FlagUtility.SetFlag(propFlags, PropertyFlags.Hours, true);
					break;
				case PeriodUnit.Minutes:
					propFlags = Shared.FlagUtility.SetFlag(propFlags, PropertyFlags.Minutes, true);
					break;
				case PeriodUnit.BusinessDays:
					propFlags = Shared.FlagUtility.SetFlag(propFlags, PropertyFlags.BusinessDays, true);
					break;
				case PeriodUnit.Years:
					propFlags = Shared.FlagUtility.SetFlag(propFlags, PropertyFlags.Years, true);
					break;
				case PeriodUnit.Months:
					propFlags = Shared.FlagUtility.SetFlag(propFlags, PropertyFlags.Months, true);
					break;
			}

			// Period, not Days, is saved; after reading old data both hold the same value.
			internalWriter.WriteColumn<long>(ruletable.Columns.NOTETYPENUM, Period);
			writer.Set(TaskConfigurationConstants.Flags, propFlags);

			internalWriter.WriteColumn<long>(ruletable.Columns.FLAGS, flags);

			// Rules targeting a related document are stored under a different rule type.
			if (RelatedConfiguration != null)
			{
				internalWriter.SetTaskType(RuleType.Key_CheckDateKeywordOnRelatedDocument);
			}
		}

		/// <summary>
		/// Converts from Studio task configuration.
		/// </summary>
		/// <param name="ctx">The context.</param>
		/// <param name="configuration">The configuration.</param>
		protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Shared.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			bool targetOnRel;
			// Each setting is applied only when the design tool supplies it, so missing keys keep
			// the current values.
			if (configuration.TryGetValue(TaskConfigurationConstants.TargetOnRel, out targetOnRel))
			{
				TargetOnRel = targetOnRel;
			}

			bool oldVersion;
			if (configuration.TryGetValue(TaskConfigurationConstants.OldVersion, out oldVersion))
			{
				OldVersion = oldVersion;
			}

			bool compareFromQueueDate;
			if (configuration.TryGetValue(TaskConfigurationConstants.CompareFromQueueDate, out compareFromQueueDate))
			{
				CompareFromQueueDate = compareFromQueueDate;
			}

			bool compareFromKeyword;
			if (configuration.TryGetValue(TaskConfigurationConstants.CompareFromKeyword, out compareFromKeyword))
			{
				CompareFromKeyword = compareFromKeyword;
			}

			IItemID fromKeywordTypeID;
			if (configuration.TryGetValue(TaskConfigurationConstants.FromKeywordTypeID, out fromKeywordTypeID))
			{
				// The design tool passes IDs as item objects; only their numeric ID is kept.
				FromKeywordTypeID = fromKeywordTypeID.ID;
			}

			bool compareToCurrentDate;
			if (configuration.TryGetValue(TaskConfigurationConstants.CompareToCurrentDate, out compareToCurrentDate))
			{
				CompareToCurrentDate = compareToCurrentDate;
			}

			bool compareToConstantValue;
			if (configuration.TryGetValue(TaskConfigurationConstants.CompareToConstantValue, out compareToConstantValue))
			{
				CompareToConstantValue = compareToConstantValue;
			}

			bool compareToKeyword;
			if (configuration.TryGetValue(TaskConfigurationConstants.CompareToKeyword, out compareToKeyword))
			{
				CompareToKeyword = compareToKeyword;
			}

			IItemID toKeywordTypeID;
			if (configuration.TryGetValue(TaskConfigurationConstants.ToKeywordTypeID, out toKeywordTypeID))
			{
				ToKeywordTypeID = toKeywordTypeID.ID;
			}

			string toKeyValueChar;
			if (configuration.TryGetValue(TaskConfigurationConstants.ToKeyValueChar, out toKeyValueChar))
			{
				ToKeyValueChar = toKeyValueChar;
			}

			bool compareAsDateTime;
			if (configuration.TryGetValue(TaskConfigurationConstants.CompareAsDateTime, out compareAsDateTime))
			{
				CompareAsDateTime = compareAsDateTime;
			}

			long period;
			if (configuration.TryGetValue(TaskConfigurationConstants.Period, out period))
			{
				Period = period;
			}

			long days;
			if (configuration.TryGetValue(TaskConfigurationConstants.Days, out days))
			{
				Days = days;
			}

			long comparisonType;
			if (configuration.TryGetValue(TaskConfigurationConstants.ComparisonType, out comparisonType))
			{
				// Enumerations travel as long values and are cast back without range checks.
				ComparisonType = (DateComparisonType)comparisonType;
			}

			long periodUnit;
			if (configuration.TryGetValue(TaskConfigurationConstants.PeriodUnit, out periodUnit))
			{
				PeriodUnit = (PeriodUnit)periodUnit;
			}

			long operatorType;
			if (configuration.TryGetValue(TaskConfigurationConstants.OperatorType, out operatorType))
			{
				OperatorType = (OperatorType)operatorType;
			}
		}

		/// <summary>
		/// Converts to Studio task configuration.
		/// </summary>
		/// <param name="ctx">Context in which serialization is performed.</param>
		/// <param name="configuration">The configuration.</param>
		protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Shared.Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
			Shared.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			configuration.Set(TaskConfigurationConstants.TargetOnRel, TargetOnRel);
			configuration.Set(TaskConfigurationConstants.OldVersion, OldVersion);
			configuration.Set(TaskConfigurationConstants.CompareFromQueueDate, CompareFromQueueDate);
			configuration.Set(TaskConfigurationConstants.CompareFromKeyword, CompareFromKeyword);
			// Field type IDs are sent only when the matching comparison is chosen, so unused IDs
			// never reach the design tool as item references.
			if (CompareFromKeyword)
			{
				configuration.Set(TaskConfigurationConstants.FromKeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, FromKeywordTypeID));
			}

			configuration.Set(TaskConfigurationConstants.CompareToCurrentDate, CompareToCurrentDate);
			configuration.Set(TaskConfigurationConstants.CompareToConstantValue, CompareToConstantValue);
			configuration.Set(TaskConfigurationConstants.CompareToKeyword, CompareToKeyword);
			if (CompareToKeyword)
			{
				configuration.Set(TaskConfigurationConstants.ToKeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, ToKeywordTypeID));
			}

			// Sent even when null, unlike the field type IDs.
			configuration.Set(TaskConfigurationConstants.ToKeyValueChar, ToKeyValueChar);
			configuration.Set(TaskConfigurationConstants.CompareAsDateTime, CompareAsDateTime);
			configuration.Set(TaskConfigurationConstants.Period, Period);
			configuration.Set(TaskConfigurationConstants.Days,Days);
			configuration.Set(TaskConfigurationConstants.ComparisonType, (long)ComparisonType);
			configuration.Set(TaskConfigurationConstants.PeriodUnit, (long)PeriodUnit);
			configuration.Set(TaskConfigurationConstants.OperatorType, (long)OperatorType);
		}

		/// <summary>
		/// Class for property flags.
		/// </summary>
		private class PropertyFlags
		{
			/// <summary>
			/// The first date is more than time periods before the second date
			/// </summary>
			public const uint IsMoreThan = 0x10000000;
			/// <summary>
			/// The first date falls before X time periods or after current date
			/// </summary>
			public const uint Falls = 0x20000000;
			/// <summary>
			/// The first date is less than time periods before the second date
			/// </summary>
			public const uint IsLessThan = 0x40000000;

			/// <summary>
			/// The second date is a day
			/// </summary>
			public const uint Days = 0x01000000;
			/// <summary>
			/// The second date is a hour
			/// </summary>
			public const uint Hours = 0x02000000;
			/// <summary>
			/// The second date is a minute
			/// </summary>
			public const uint Minutes = 0x04000000;
			/// <summary>
			/// The second date is a business day
			/// </summary>
			public const uint BusinessDays = 0x08000000;
			/// <summary>
			/// The second date is a year
			/// </summary>
			public const uint Years = 0x00100000;
			/// <summary>
			/// The second date is a month
			/// </summary>
			public const uint Months = 0x00200000;

			/// <summary>
			/// Compare the queue date
			/// </summary>
			public const uint CompareQueueDate = 0x00010000;
			/// <summary>
			/// Compare the keyword
			/// </summary>
			public const uint CompareKeyword = 0x00020000;
			/// <summary>
			/// Compare the property
			/// </summary>
			public const uint CompareProperty = 0x00040000;

			/// <summary>
			/// To the second date compare the current date
			/// </summary>
			public const uint CompareToCurrentDate = 0x00000100;
			/// <summary>
			/// To the second date compare the specific date
			/// </summary>
			public const uint CompareToSpecificDate = 0x00000200;
			/// <summary>
			/// To the second date compare the keyword
			/// </summary>
			public const uint CompareToKeyword = 0x00000400;
			/// <summary>
			/// To the second date compare the property
			/// </summary>
			public const uint CompareToProperty = 0x00000800;
			/// <summary>
			/// if the compare criterion specific date is:On Current Day
			/// </summary>
			public const uint OnCurrentDay = 0x00000100;
			/// <summary>
			  /// Usekeyword flag
			  /// </summary>
			public const uint UseKeyword = 0x00040000;
			/// <summary>
			/// if the compare criterion specific date is:On Specific Day
			/// </summary>
			public const uint OnSpecificDay = 0x00000200;
		}

		/// <summary>
		/// The task configuration constants.
		/// </summary>
		static private class TaskConfigurationConstants
		{
			public const string Flags = "Flags";
			public const string TargetOnRel = "TargetOnRel";
			public const string OldVersion = "OldVersion";
			public const string CompareFromQueueDate = "CompareFromQueueDate";
			public const string CompareFromKeyword = "CompareFromKeyword";
			public const string FromKeywordTypeID = "FromKeywordTypeID";
			public const string CompareToCurrentDate = "CompareToCurrentDate";
			public const string CompareToConstantValue = "CompareToConstantValue";
			public const string CompareToKeyword = "CompareToKeyword";
			public const string ToKeywordTypeID = "ToKeywordTypeID";
			public const string ToKeyValueChar = "ToKeyValueChar";
			public const string CompareAsDateTime = "CompareAsDateTime";
			public const string Period = "Period";
			public const string Days = "Days";
			public const string ComparisonType = "ComparisonType";
			public const string PeriodUnit = "PeriodUnit";
			public const string OperatorType = "OperatorType";
		}

		/// <summary>
		/// Negative IDs name built-in document fields, as opposed to user-defined field types.
		/// </summary>
		enum DefaultKeywordTypes
		{
			DocumentDate = -6,
		}
	}
}
