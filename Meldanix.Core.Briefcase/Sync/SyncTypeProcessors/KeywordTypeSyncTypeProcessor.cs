/*
 * Turns a keyword type into its disconnected data object and lists the configuration it needs
 * offline. That list holds its own currency format when one is set, then always the default
 * currency format. It also holds one ordered data set value per keyword when the type uses a data
 * set or requires values to exist. The data object copies the flags and settings one to one, and
 * reads mask details only from masked types.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core.Briefcase.Sync.Wrapper;
using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.Sync;
using CurrencyFormat = Meldanix.Common.Core.CurrencyFormat;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    /// <summary>
    /// A Synchronization Type Processor for the <see cref="KeywordType"/> type.
    /// </summary>
    internal sealed class KeywordTypeSyncTypeProcessor : AbstractSyncTypeProcessor<KeywordType, KeywordTypeDataObject>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="KeywordTypeSyncTypeProcessor"/> class.
        /// </summary>
        public KeywordTypeSyncTypeProcessor() : 
            base(WrappedObjectType.KeywordType)
        {

        }

        /// <inheritdoc />
        public override bool ShouldBeCached => true;


        /// <inheritdoc />
        protected override IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, KeywordType keywordType)
        {
            // A currency format ID of 0 means none is assigned, so no specific format is
            // requested.
            if (keywordType.CurrencyFormatID != 0)
            {
                yield return Session.CurrencyFormatProvider.GetCurrencyFormatByID(keywordType.CurrencyFormatID);
            }
            // The default format is yielded in every case, even when it may be the same one
            // yielded just above.
            yield return CurrencyFormat.GetDefault(Session.DataSourceName);

            // Either flag restricts input to existing values, so the data set must travel with the
            // type.
            if (keywordType.UsesDataSet || keywordType.MustExist)
            {
                // Positions are zero-based and follow the data set's enumeration order. With three
                // keywords they are 0, 1 and 2, because the postfix increment stores the value
                // before raising it.
                int count = 0;
                foreach (Keyword keyword in KeywordDataSet.GetDataSet(Session, keywordType, null))
                {
                    yield return new Meldanix.Disconnected.Core.DataSetValue
                    {
                        Position = count++,
                        KeywordTypeID = keywordType.ID,
                        RawValue = keyword.GetNormalizedString()
                    };
                }
            }
        }

        /// <inheritdoc />
        protected override KeywordTypeDataObject InnerBuildDisconnectedObject(SyncQuery query, KeywordType keywordType)
        {
            // Every field is copied from the keyword type except FillCharacter and Text.
            // MaskedString is read only when Masked is true; otherwise those two fields become a
            // space and an empty string.
            KeywordTypeDataObject kt = new KeywordTypeDataObject
            {
                LocalID = keywordType.ID,
                Name = keywordType.Name,
                DataType = keywordType.DataType,
                Mask = keywordType.Mask,
                Static = keywordType.Static,
                DataLength = keywordType.DataLength,
                KeysetID = keywordType.KeysetID,
                CurrencyFormatID = keywordType.CurrencyFormatID,
                RawKeyTypeFlags = keywordType.RawKeyTypeFlags,
                keytypeflags2 = keywordType.RawKeyTypeFlags2,
                Invisible = keywordType.Invisible,
                UsesDataSet = keywordType.UsesDataSet,
                MustExist = keywordType.MustExist,
                MustBeUnique = keywordType.MustBeUnique,
                InformationOnly = keywordType.InformationOnly,
                CaseSensitive = keywordType.CaseSensitive,
                ProcessFileName = keywordType.ProcessFileName,
                DistributionType = keywordType.DistributionType,
                NotForRetrieval = keywordType.NotForRetrieval,
                DropDownList = keywordType.DropDownList,
                FullFieldRequired = keywordType.FullFieldRequired,
                AutoIncrement = keywordType.IsAutoIncrement,
                StoreMask = keywordType.StoreMask,
                Masked = keywordType.Masked,
                FillCharacter = keywordType.Masked ? keywordType.MaskedString.FillCharacter : ' ',
                Text = keywordType.Masked ? keywordType.MaskedString.Text : string.Empty,
                IsSecurityMasked = keywordType.IsSecurityMasked
            };
            return kt;
        }
    }
}
