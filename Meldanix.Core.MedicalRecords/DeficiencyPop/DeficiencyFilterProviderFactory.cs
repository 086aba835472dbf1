/*
 * Builds the set of deficiency filters that is handed to a deficiency provider. The constructor
 * records whether external deficiencies are enabled and whether the filter parameters model has
 * filters. GetDeficiencyFilterProvider assembles a new filter collection from that state on each
 * call. ClearFilter turns parameter filtering off for later calls.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.DeficiencyPop;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class DeficiencyFilterProviderFactory
                    : IDeficiencyFilterProviderFactory
    {
        #region Private Class Members
            private readonly bool _areExternalDeficienciesEnabled;
            /// <summary>
            /// Not readonly because ClearFilter can switch it off. Nothing here switches it back
            /// on, so after ClearFilter only the external-deficiency filter can remain.
            /// </summary>
            private bool _isFiltering;
            private readonly FilterParametersModel _filterParametersModel;
            private readonly IMedicalRecordsProvider _medicalRecordsProvider;
        #endregion

        public DeficiencyFilterProviderFactory(
                        IMedicalRecordsProvider medicalRecordsProvider, bool areExternalDeficienciesEnabled,
                        FilterParametersModel filterParametersModel)
        {
            Guard.VerifyArgumentNotNull(medicalRecordsProvider, "medicalRecordsProvider");
            Guard.VerifyArgumentNotNull(filterParametersModel, "filterParametersModel");

            this._medicalRecordsProvider = medicalRecordsProvider;
            this._areExternalDeficienciesEnabled = areExternalDeficienciesEnabled;
            this._filterParametersModel = filterParametersModel;
            // HasFilters is consulted only once, here. Later calls rely on this snapshot unless
            // ClearFilter resets it.
            this._isFiltering = this._filterParametersModel.HasFilters();
        }
                
        public void ClearFilter()
        {
            this._isFiltering = false;
        }

        public IDeficiencyFilterProvider GetDeficiencyFilterProvider()
        {
            // Each call builds a new collection, so providers returned earlier keep the filters
            // they were made with. For example, with external deficiencies disabled and filters
            // present, the result holds two filters with the external exclusion first. With
            // external deficiencies enabled and no filters, the collection is empty.
            ICollection<IDeficiencyFilter> filters = new Collection<IDeficiencyFilter>();
            if(!_areExternalDeficienciesEnabled)
            {
                filters.Add(new ExcludeExternalDeficienciesDeficiencyFilter());
            }

            if (this._isFiltering)
            {
                filters.Add(
                    new FilterParametersDeficiencyFilter(this._medicalRecordsProvider,
                        this._filterParametersModel));
            }

            return new DefaultDeficiencyFilterProvider(filters);
        }

        /// <summary>
        /// Gets an instance of IDeficiencyFilterProvider.
        /// </summary>
        private class DefaultDeficiencyFilterProvider
                        : IDeficiencyFilterProvider
        {
            #region Private Class Members
                private readonly IEnumerable<IDeficiencyFilter> _filters;
            #endregion

            public DefaultDeficiencyFilterProvider(IEnumerable<IDeficiencyFilter> filters)
            {
                Guard.VerifyArgumentNotNull(filters);

                this._filters = filters;
            }

            public IEnumerable<IDeficiencyFilter> GetFilters()
            {
                return this._filters;
            }
        }
    }
}
