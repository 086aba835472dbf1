/*
 * Holds the settings of an action that fills a keyword value from an AutoFill keyset: a keyset ID
 * and two keyword type IDs. ReadOverride and WriteOverride move these settings between the stored
 * action and this object. In the stored action, the keyset number sits in the property bag under
 * "KeysetNum" and the two keyword types sit in the KEYTYPENUM2 and KEYTYPENUM columns. The two
 * Convert methods move the same values to and from a studio configuration as typed item IDs. Every
 * property setter routes through the base class SetField, and 0 means an unset ID in all four
 * methods.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.SetKeywordValueFromAutoFillValue
{
    /// <summary>
    /// Task configuration object to hold the Set Keyword Value From AutoFill action.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Constructors

        /// <summary>
        /// A default constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Zero means no keyset. WriteOverride writes nothing at all unless this is positive, so
        /// the two keyword type IDs are only stored together with a keyset.
        /// </summary>
        private long _keySetID = 0;
        /// <summary>
        /// A long holding the keyset ID.
        /// </summary>
        public long KeySetID
        {
            get => _keySetID;
            set => SetField(ref _keySetID, value);
        }

        private long _keywordTypeID = 0;
        /// <summary>
        /// A long holding the keyword type ID.
        /// </summary>
        public long KeywordTypeID
        {
            get => _keywordTypeID;
            set => SetField(ref _keywordTypeID, value);
        }

        private long _secondKeywordTypeID = 0;
        /// <summary>
        /// A long holding the second keyword type ID.
        /// </summary>
        public long SecondKeywordTypeID
        {
            get => _secondKeywordTypeID;
            set => SetField(ref _secondKeywordTypeID, value);
        }
        #endregion Properties

        #region Private Constants
        /// <summary>
        /// These keys are used only for the studio configuration. The stored action uses the
        /// literal "KeysetNum" and two table columns instead.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string KeySetID = "KeySetID";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string SecondKeywordTypeID = "SecondKeywordTypeID";
        }
        #endregion Private Constants

        #region ITxoTaskConfiguration methods.

        /// <summary>
        /// Implement reading the given reader.
        /// </summary>
        /// <param name="ctx">Service Provider</param>
        /// <param name="reader"></param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // A missing "KeysetNum" entry yields the default 0, which the positive check below
            // ignores, so KeySetID keeps its previous value rather than being reset.
            long keySetID = reader.Get("KeysetNum", 0L);

            if (keySetID > 0)
            {
                KeySetID = keySetID;
            }

            // The first keyword type is read from KEYTYPENUM2 and the second from KEYTYPENUM.
            // WriteOverride uses the same crossed mapping, so changing only one side would swap
            // the two IDs on a round trip.
            long keyTypeID = internalReader.ReadColumn<long>(action.Columns.KEYTYPENUM2);

            if (keyTypeID > 0)
            {
                KeywordTypeID = keyTypeID;
            }

            // Unlike the first ID, this one is assigned without a positive check, so a stored 0
            // clears any earlier second keyword type.
            SecondKeywordTypeID = internalReader.ReadColumn<long>(action.Columns.KEYTYPENUM);
        }
        /// <summary>
        /// Implement writing to the given writer.
        /// </summary>
        /// <param name="ctx">Service Provider</param>
        /// <param name="writer">The reader to get configuration info from.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            //WriteColumns should be included for Task.SetTaskModelFromTaskConfiguration to have the data saved.
            ITaskTypeConfigurationInternalWriter internalWriter =
                (ITaskTypeConfigurationInternalWriter)GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            // With KeySetID at 0 or below, neither the columns nor the keyset entry are written.
            // For example, KeySetID 12, KeywordTypeID 5 and SecondKeywordTypeID 0 write 5 to
            // KEYTYPENUM2, 0 to KEYTYPENUM and 12 under "KeysetNum".
            if (KeySetID > 0)
            {
                internalWriter.WriteColumn(action.Columns.KEYTYPENUM2, KeywordTypeID);
                internalWriter.WriteColumn(action.Columns.KEYTYPENUM, SecondKeywordTypeID);

                writer.Set("KeysetNum", KeySetID);
            }
        }

        /// <summary>
        /// Implement reading the given configuration.
        /// </summary>
        /// <param name="ctx">Service Provider</param>
        /// <param name="configuration">The configuration object.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
          ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Each value is applied only when its key is present, so absent keys leave the current
            // property values untouched.
            if (configuration.TryGetValue(
                TaskConfigurationConstants.KeySetID, out IItemID keyset))
            {
                KeySetID = keyset.ID;
            }

            if (configuration.TryGetValue(
                TaskConfigurationConstants.KeywordTypeID,
                out IItemID kwt))
            {
                KeywordTypeID = kwt.ID;
            }

            if (
                configuration.TryGetValue(
                    TaskConfigurationConstants.
                        SecondKeywordTypeID,
                    out IItemID kwt2))
            {
                // A none item ID means there is no second keyword type and maps back to 0. This
                // mirrors ConvertToStudio, which emits ItemID.None for 0.
                if (kwt2.IsNone)
                {
                    SecondKeywordTypeID = 0;
                }
                else
                {
                    SecondKeywordTypeID = kwt2.ID;
                }
            }
        }

        /// <summary>
        /// Implement writing to the given configuration.
        /// </summary>
        /// <param name="ctx">Task Configuration Serialization Context</param>
        /// <param name="configuration">Service Provider</param>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The keyset and the first keyword type are left out when not positive, so
            // ConvertFromStudio finds no key for them and keeps the current values.
            if (KeySetID > 0)
            {
                configuration.Set(
                    TaskConfigurationConstants.KeySetID,
                    ctx.ItemID.Create(IDType.Keyset, KeySetID));
            }

            if (KeywordTypeID > 0)
            {
                configuration.Set(
                    TaskConfigurationConstants.KeywordTypeID,
                    ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            }

            // The second keyword type key is always written: 0 becomes ItemID.None and any other
            // value becomes a KeywordType item ID, which pairs with the IsNone check on the way
            // back in.
            if (SecondKeywordTypeID == 0)
            {
                configuration.Set(
                    TaskConfigurationConstants.
                        SecondKeywordTypeID,
                    ctx.ItemID.None);
            }
            else
            {
                configuration.Set(
                    TaskConfigurationConstants.
                        SecondKeywordTypeID,
                    ctx.ItemID.Create(IDType.KeywordType,
                        SecondKeywordTypeID));
            }
        }
        #endregion ITxoTaskConfiguration methods.
    }
}
