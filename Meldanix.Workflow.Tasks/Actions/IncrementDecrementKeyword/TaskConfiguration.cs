/*
 * Holds the settings for an action that raises or lowers a keyword value by an amount, optionally
 * using a calendar, and moves them between two stored forms. ReadOverride and WriteOverride map
 * the settings to raw columns, named values and a task type. The two studio conversion methods map
 * them to named values in an ITaskConfiguration instead. Direction has no column of its own:
 * WriteOverride encodes it in the task type, and ReadOverride recovers it from that type.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.IncrementDecrementKeyword
{
    /// <summary>
    /// Task configuration object representing the Increment/Decrement Keyword Action configuration.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Private Fields

        private Int64 _keywordTypeID;
        private Int64 _amount;
        /// <summary>
        /// A new instance means decrement until Increment is set or read as true.
        /// </summary>
        private Boolean _increment = false;
        private Boolean _useCalendar = false;
        /// <summary>
        /// This is only persisted by WriteOverride when UseCalendar is true and the ID is positive.
        /// </summary>
        private Int64 _calendarID;
        #endregion

        #region TaskConfigurationConstants Class

        /// <summary>
        /// This class provides constant strings for the names of the stored configuration values.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// These keys are shared by the reader and writer paths and the studio configuration
            /// paths, so renaming one changes both stored forms.
            /// </summary>
            public const String KeywordTypeID = "KeywordTypeID";
            public const String Amount = "Amount";
            public const String Increment = "Increment";
            public const String UseCalendar = "UseCalendar";
            public const String CalendarID = "CalendarID";
        }
        #endregion

        #region Public Interface

        #region KeywordTypeID

        /// <summary>
        /// Gets and sets the Id of the key type to increment.
        /// </summary>
        ///
        /// <returns>
        /// Number of keyword type.
        /// </returns>
        public Int64 KeywordTypeID
        {
            get { return _keywordTypeID; }
            set { SetField(ref _keywordTypeID, value); }
        }
        #endregion

        #region Amount

        /// <summary>
        /// Gets and sets the amount to increment.
        /// </summary>
        ///
        /// <returns>
        /// Amount to increment.
        /// </returns>
        public Int64 Amount
        {
            get { return _amount; }
            set { SetField(ref _amount, value); }
        }
        #endregion

        #region Increment

        /// <summary>
        /// Gets and sets whether we are incrementing or deincrementing the keyword.
        /// </summary>
        ///
        /// <returns>
        /// True for incremeting, false for decrementing.
        /// </returns>
        public Boolean Increment
        {
            get { return _increment; }
            set { SetField(ref _increment, value); }
        }
        #endregion

        #region UseCalendar

        /// <summary>
        /// If increment, whether to use the calendar.
        /// </summary>
        ///
        /// <returns>
        /// True if to use the calendar.
        /// </returns>
        public Boolean UseCalendar
        {
            get { return _useCalendar; }
            set { SetField(ref _useCalendar, value); }
        }
        #endregion

        #region CalendarID

        /// <summary>
        /// If UseCalendar, the ID of the calendar.
        /// </summary>
        ///
        /// <returns>
        /// Calendar ID.
        /// </returns>
        public Int64 CalendarID
        {
            get { return _calendarID; }
            set { SetField(ref _calendarID, value); }
        }
        #endregion
        #endregion

        #region Protected Interface

        /// <inheritdoc/>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            ITaskTypeConfigurationInternalReader internalReader;

            // The column and task-type reads below use the internal reader view of the same
            // reader, while the calendar values further down are read through the plain reader.
            internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            KeywordTypeID = internalReader.ReadColumn<Int64>(action.Columns.KEYTYPENUM);
            // Amount is read from the NOTETYPENUM column, and WriteOverride writes it to that same
            // column, so the two methods round-trip.
            Amount = internalReader.ReadColumn<Int64>(action.Columns.NOTETYPENUM);

            // Only the two increment task types give true; any other type, including both
            // decrement types, gives false.
            Increment = internalReader.GetTaskType<ActionType>() == ActionType.Key_IncrementKeywordOnThisDocument || internalReader.GetTaskType<ActionType>() == ActionType.Key_IncrementKeywordOnRelatedDocument;

            // If the value is absent, UseCalendar keeps its current value, which is false on a new
            // instance.
            if (reader.TryGetValue(TaskConfigurationConstants.UseCalendar, out Boolean value))
            {
                UseCalendar = value;
            }

            // When UseCalendar is false, or the stored ID reports IsNone, CalendarID is left
            // unchanged.
            if (UseCalendar == true && reader.TryGetValue(TaskConfigurationConstants.CalendarID, out IItemID calendarId) && calendarId.IsNone == false)
            {
                CalendarID = calendarId.ID;
            }
        }

        /// <inheritdoc/>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            ITaskTypeConfigurationInternalWriter internalWriter;

            internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            internalWriter.WriteColumn(action.Columns.KEYTYPENUM, KeywordTypeID);
            internalWriter.WriteColumn(action.Columns.NOTETYPENUM, Amount);

            // Direction is saved by choosing the task type rather than a column; with a related
            // configuration the related-document variant is written.
            if (Increment)
            {
                // For example, with Increment true and no RelatedConfiguration,
                // Key_IncrementKeywordOnThisDocument is written, and ReadOverride turns that type
                // back into Increment true.
                internalWriter.SetTaskType(RelatedConfiguration == null ? ActionType.Key_IncrementKeywordOnThisDocument : ActionType.Key_IncrementKeywordOnRelatedDocument);
            }
            else
            {
                internalWriter.SetTaskType(RelatedConfiguration == null ? ActionType.Key_DecrementKeywordOnThisDocument : ActionType.Key_DecrementKeywordOnRelatedDocument);
            }

            // Both values are written only together. UseCalendar true with a CalendarID of 0
            // writes neither, so reading the result into a new instance gives UseCalendar false.
            if (UseCalendar == true && CalendarID > 0)
            {
                writer.Set(TaskConfigurationConstants.UseCalendar, true);
                writer.Set(TaskConfigurationConstants.CalendarID, IDType.Calendar, CalendarID);
            }
        }

        /// <inheritdoc/>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Each value is copied only when present, so a missing key leaves the property as it
            // was. KeywordTypeID takes the numeric ID out of the item ID.
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordTypeItemID))
            {
                KeywordTypeID = keywordTypeItemID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.Amount, out Int64 amount))
            {
                Amount = amount;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.Increment, out Boolean increment))
            {
                Increment = increment;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.UseCalendar, out Boolean useCalendarValue))
            {
                UseCalendar = useCalendarValue;
            }

            // Unlike ReadOverride, the calendar ID is taken here whether or not UseCalendar is
            // true.
            if (configuration.TryGetValue(TaskConfigurationConstants.CalendarID, out IItemID calendarID))
            {
                CalendarID = calendarID.ID;
            }
        }

        /// <inheritdoc/>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // A KeywordTypeID of 0 is left out, so converting back from studio form leaves the
            // property at its default of 0.
            if (KeywordTypeID != 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            }
            // Amount and Increment are always written, even when they hold default values.
            configuration.Set(TaskConfigurationConstants.Amount, Amount);
            configuration.Set(TaskConfigurationConstants.Increment, Increment);
            // The calendar pair is gated on a nonzero CalendarID rather than on UseCalendar.
            // UseCalendar true with CalendarID 0 drops the flag here, while a negative ID is
            // written here even though WriteOverride would skip it.
            if (CalendarID != 0)
            {
                configuration.Set(TaskConfigurationConstants.UseCalendar, UseCalendar);
                configuration.Set(TaskConfigurationConstants.CalendarID, ctx.ItemID.Create(IDType.Calendar, CalendarID));
            }
        }

        #endregion
    }
}
