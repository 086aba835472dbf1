/*
 * Writes updated environment values into import rows. The constructor groups the values by the id
 * of the row they belong to. ApplyEnvironmentValueUpdates writes each valid, configured value into
 * its row's column, encrypting it first when its definition is an encrypted one, and then marks it
 * handled. ShouldCopyColumn reports whether a column that such a value targets should be copied,
 * and returns true for columns that no value targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.ChangeControl.Shared;
using Meldanix.ChangeControl.Shared.EnvironmentValue;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.ChangeControl.Shared.EnvironmentValue.ValueLocator;
using Meldanix.Common.Core.ChangeControl;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.Import {
    public class EnvironmentValueModifier {
        private readonly ILookup<Guid, ImportableEnvironmentValue> _rowToEV;
        private readonly IValueDefinitionIndex _valueIndex;
        private readonly ICryptoProvider _cryptoProvider;

        public EnvironmentValueModifier(IValueDefinitionIndex valueIndex, ICryptoProvider cryptoProvider,
            IEnumerable<ImportableEnvironmentValue> valuesToModify) {
            _valueIndex = valueIndex;
            _cryptoProvider = cryptoProvider;
            // A lookup rather than a dictionary, because one row may carry several values;
            // indexing a key that is absent yields an empty sequence, so ShouldCopyColumn needs no
            // Contains check.
            _rowToEV = valuesToModify.ToLookup(iev => iev.RowId);
        }

        public void ApplyEnvironmentValueUpdates(IEGenericDataObject rowToModify) {
            if (!_rowToEV.Contains(rowToModify.ObjectGuid)) {
                return;
            }

            foreach (ImportableEnvironmentValue evToModify in _rowToEV[rowToModify.ObjectGuid]) {
                IValueDefinition definition = _valueIndex.GetDefinition(evToModify.Type);
                string newValue = evToModify.UpdatedValue;
                IValueLocator valueLocator = definition.ValueLocator;

                // A value that is invalid, or whose locator is not set up for this row, leaves the
                // row untouched and stays unmarked.
                if (!evToModify.IsValidForImport ||
                    !valueLocator.IsConfiguredForEnvironmentValue(
                        DatabaseRow.FromGenericObject(rowToModify))) {
                    continue;
                }

                var encryptedValue = definition as IEncryptedValue;
                if (encryptedValue != null) {
                    // An encrypted value fills three columns: the ciphertext goes in the locator's
                    // column, the crypto type in the definition's type column, and the entropy in
                    // the init-vector column.
                    CryptoResult result = _cryptoProvider.EncryptValue(encryptedValue.Context, newValue);
                    rowToModify[valueLocator.ColumnName] = result.EncryptedValue;
                    rowToModify[encryptedValue.TypeColumn] = result.CryptoType;
                    rowToModify[licensetable.Columns.INITVECTORDATA] = result.Entropy;
                }
                else {
                    rowToModify[definition.ValueLocator.ColumnName] = newValue;
                }

                evToModify.SetHandledForImport();
            }
        }

        public bool ShouldCopyColumn(IReadOnlyRow rowToCheck, string columnName) {
            foreach (ImportableEnvironmentValue valueToModify in _rowToEV[rowToCheck.ObjectGuid]) {
                IValueLocator valueLocator = _valueIndex.GetDefinition(valueToModify.Type).ValueLocator;
                // The first value whose column matches, compared case-insensitively, decides the
                // result; later values for the same column are not checked.
                if (StringUtils.EqualsIgnoreCultureIgnoreCase(valueLocator.ColumnName, columnName)) {
                    return valueToModify.IsValidForImport &&
                           valueLocator.IsConfiguredForEnvironmentValue(DatabaseRow.FromGenericObject(rowToCheck));
                }
            }

            return true;
        }
    }
}
