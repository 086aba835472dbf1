/*
 * Holds the column and sort setup for one deficiency list in a single UI context, backed by a
 * medical records provider. Construction loads the display columns with the user's saved settings,
 * takes the context's default sort, and builds a comparer from it. Changing the sort rebuilds both
 * the comparer and the columns' sort keys. Column widths are changed in memory and written back
 * only on disposal, and only when some width is dirty. After disposal, DisplayColumns and
 * UpdateColumnWidths throw ObjectDisposedException.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// Provides configuration for the deficiency list based on the user's display column configuration and the specified UI context type.
    /// </summary>
    internal sealed class DeficiencyListConfigurationProvider : IDeficiencyListConfigurationProvider, IDisposable
    {
        private readonly UIContextType _uiContextType;
        private readonly IMedicalRecordsProvider _medicalRecordsProvider;
        /// <summary>
        /// Loaded once in the constructor; this same instance is returned to callers and updated in
        /// place by the width and sort-key methods.
        /// </summary>
        private readonly DisplayColumnCollection _displayColumns;

        private bool _isDisposed;
        /// <summary>
        /// Replaced by UpdateSortColumns. _deficiencyComparer is rebuilt from it each time it
        /// changes, so the two stay in step.
        /// </summary>
        private SortColumnList _sortColumns;
        private IComparer<IDeficiencyPopDeficiency> _deficiencyComparer;

        #region IDeficiencyListConfigurationProvider Properties

        public DisplayColumnCollection DisplayColumns
        {
            get
            {
                checkIfDisposed();
                return _displayColumns;
            }
        }

        public SortColumnList SortColumns => _sortColumns;

        #endregion IDeficiencyListConfigurationProvider Properties

        #region Constructor

        public DeficiencyListConfigurationProvider(IMedicalRecordsProvider medicalRecordsProvider, UIContextType uiContextType)
        {
            Guard.VerifyArgumentNotNull(medicalRecordsProvider, nameof(medicalRecordsProvider));

            _medicalRecordsProvider = medicalRecordsProvider;
            _uiContextType = uiContextType;
            // Display columns must exist before the comparer step, because that step writes sort
            // keys into them.
            _displayColumns = loadDisplayColumns();
            _sortColumns = _medicalRecordsProvider.GetSortColumnsForDefaultSort(_uiContextType);
            populateSortColumnKeysAndLoadComparer();
        }

        #endregion Constructor

        #region IDeficiencyListConfigurationProvider Methods

        public DisplayColumnCollection UpdateColumnWidths(UIContextType uiContext, string columnWidths)
        {
            checkIfDisposed();

            // Only the context this provider was built for can be changed; any other context
            // throws InvalidOperationException.
            if (uiContext != _uiContextType)
            {
                throw new InvalidOperationException($"Tried to update columnWidths for a UIContext {uiContext} that is not in use");
            }

            _displayColumns.UpdateColumnWidths(columnWidths);
            return _displayColumns;
        }

        public void UpdateSortColumns(SortColumnList sortColumns)
        {
            // An equal list leaves the current comparer and sort keys as they are and skips the
            // provider call.
            if (SortColumnListEqualityComparer.Instance.Equals(_sortColumns, sortColumns))
            {
                return;
            }

            _sortColumns = sortColumns;
            populateSortColumnKeysAndLoadComparer();
        }

        public IReadOnlyCollection<IDeficiencyPopDeficiency> SortDeficiencies(IEnumerable<IDeficiencyPopDeficiency> deficiencies)
        {
            // OrderBy is a stable sort, so deficiencies the comparer ranks equal keep their input
            // order. The result is materialized before it is returned.
            return deficiencies.OrderBy(deficiency => deficiency, _deficiencyComparer).ToReadOnlyCollection();
        }

        #endregion IDeficiencyListConfigurationProvider Methods

        #region Private Methods

        private void populateSortColumnKeysAndLoadComparer()
        {
            _displayColumns.PopulateSortColumnKeys(_sortColumns);
            _deficiencyComparer = _medicalRecordsProvider.GetDeficiencyComparisonForSortColumns(_sortColumns);
        }

        /// <summary>
        /// Fetches the column definitions for the context, then has the provider apply the user's
        /// stored column settings onto that same collection.
        /// </summary>
        private DisplayColumnCollection loadDisplayColumns()
        {
            var displayColumns = _medicalRecordsProvider.GetDisplayColumns(_uiContextType);
            _medicalRecordsProvider.GetAndInitializeDisplayColumns(displayColumns, _uiContextType);
            return displayColumns;
        }

        private void saveUserColumnWidths()
        {
            // Persist the column changes to the DB if any column changed size.
            if (_displayColumns.AnyWidthsDirty)
            {
                _medicalRecordsProvider.UpdateUserColumns(_displayColumns, _uiContextType);
            }
        }

        private void checkIfDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(nameof(DeficiencyListConfigurationProvider));
            }
        }
        #endregion Private Methods

        #region IDisposable Methods

        public void Dispose()
        {
            dispose(true);
        }

        /// <summary>
        /// A second call returns at once, so widths are saved at most once. Saving is skipped when
        /// isDisposing is false, and the object is marked disposed even if saving fails.
        /// </summary>
        private void dispose(bool isDisposing)
        {
            if (_isDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                try
                {
                    saveUserColumnWidths();
                }
                catch // Failures while saving the column widths are ignored.
                {
                }
            }

            _isDisposed = true;
        }
        #endregion IDisposable Methods
    }
}
