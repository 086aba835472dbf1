/*
 * Expands keysets into keyword data for a patient's records and finds the keyset tied to a chart
 * metadata type. ExpandAllKeysets passes each wrapped keyset to one of three MedicalKeysetLookup
 * calls, chosen by the keyset's level, drops null results and sorts the rest.
 * GetKeysetForChartMetaData follows metadata to keyword type to keyset. Every lookup uses the data
 * source name of the session given to the constructor, which is the only state the class keeps.
 */
using System;
using System.Linq;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Logging;
using System.Collections.Generic;
using Meldanix;
using Guard = Meldanix.Common.Guard;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    internal sealed class MedicalKeysetGenerator : IMedicalKeysetGenerator
    {
        private readonly Session _session;

        public MedicalKeysetGenerator(Session session)
        {
            Guard.VerifyArgumentNotNull(session);
            _session = session;
        }

        /// <summary>
        /// Only mpi must be non-null. mrn and chart are cast to their concrete types, so a null
        /// passes through, but a non-null argument of another implementing type throws
        /// InvalidCastException.
        /// </summary>
        public IEnumerable<IKeysetData> ExpandAllKeysets(IEnumerable<IWrappedKeyset> keysetsToExpand, IMasterPatientIndex mpi, IMedicalRecord mrn, IChart chart)
        {
            Guard.VerifyArgumentNotNull(keysetsToExpand, "keysetsToExpand");
            Guard.VerifyArgumentNotNull(mpi, "mpi");
            var expandedKeysets = new List<KeysetData>();

            foreach (var keyset in keysetsToExpand)
            {
                var expandedKeyset = expandKeyset(keyset, (MasterPatientIndex)mpi, (MedicalRecord)mrn, (Chart)chart);
                if (expandedKeyset != null)
                {
                    expandedKeysets.Add(expandedKeyset);
                }
            }

            // Order the keyset data by the primary keyword type then sort - keysets with lower IDs should
            // take priority
            expandedKeysets.Sort(keysetComparison);

            return expandedKeysets;
        }

        /// <summary>
        /// Orders by the primary value's keyword type ID, then by keyset ID. For example, type IDs
        /// 3 and 5 put the type 3 keyset first. With type 5 on both and keyset IDs 12 and 7, keyset
        /// 7 comes first.
        /// </summary>
        private int keysetComparison(KeysetData ks1, KeysetData ks2)
        {
            var intVal = ks1.PrimaryValue.KeywordType.ID.CompareTo(ks2.PrimaryValue.KeywordType.ID);
            if (intVal == 0)
            {
                return ks1.Keyset.ID.CompareTo(ks2.Keyset.ID);
            }

            return intVal;
        }

        /// <summary>
        /// The checks run in a fixed order: chart, then medical record, then master patient index.
        /// A keyset flagged at more than one level is therefore expanded at the first matching
        /// level.
        /// </summary>
        private KeysetData expandKeyset(IWrappedKeyset keyset, MasterPatientIndex mpi, MedicalRecord mrn, Chart chart)
        {
            if (keyset.ChartBased)
            {
                return expandChartKeyset(keyset, mpi, mrn, chart);
            }
            else if (keyset.MedicalRecordBased)
            {
                return expandMRNKeyset(keyset, mpi, mrn);
            }
            else if (keyset.MasterPatientIndexBased)
            {
                return expandMPIKeyset(keyset, mpi);
            }
            // A keyset at none of the three levels yields null.
            return null;
        }

        private KeysetData expandMPIKeyset(IWrappedKeyset keyset, MasterPatientIndex mpi)
        {
            return MedicalKeysetLookup<MasterPatientIndex, FenteLor.mstrptindex>.GetKeywordsForMPI(_session, keyset.keyset, mpi);
        }

        private KeysetData expandMRNKeyset(IWrappedKeyset keyset, MasterPatientIndex mpi, MedicalRecord mrn)
        {
            return MedicalKeysetLookup<MedicalRecord, FenteLor.medrec>.GetKeywordsForMRN(_session, keyset.keyset, mpi, mrn);
        }

        private KeysetData expandChartKeyset(IWrappedKeyset keyset, MasterPatientIndex mpi, MedicalRecord mrn, Chart cht)
        {
            return MedicalKeysetLookup<Chart, FenteLor.chart>.GetKeywordsForChart(_session, keyset.keyset, mpi, mrn, cht, cht.ChartExtension.ChartExtension);
        }



        /// <summary>
        /// A null keyset yields null rather than an empty wrapper, and callers test for that null
        /// before adding the keyset.
        /// </summary>
        public IWrappedKeyset GetKeysetForChartMetaData(ChartMetaDataType type)
        {
            var md = ChartMetaData.GetChartMetaData(_session.DataSourceName)[type];
            var keywordType = KeywordType.GetKeywordTypes(_session.DataSourceName).Find(md.KeywordTypeID);
            var keyset = Keyset.GetKeysets(_session.DataSourceName).Find(keywordType.KeysetID);
            return keyset is null ? null : new WrappedKeyset(keyset);
        }
    }
}
