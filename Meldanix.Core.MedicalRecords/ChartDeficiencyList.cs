/*
 * Holds a collection of chart deficiencies that stays free of duplicate IDs and can be narrowed by
 * status, deficiency type or document type. Each filter walks the current list and copies the
 * matching entries into a new list. The original list is never changed. Because the copies go
 * through the overridden Add, the duplicate check also applies to filtered results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    public class ChartDeficiencyList : Meldanix.Data.Legacy.DataObjectList<ChartDeficiency>
    {
        /// <summary>
        /// Checks item.ID with Find and appends only when no entry with that ID is already present,
        /// so a second add with the same ID is silently ignored.
        /// </summary>
        public override void Add(ChartDeficiency item)
        {
            // don't allow duplicates
            if (Find(item.ID) == null)
            {
                base.Add(item);
            }
        }

        public ChartDeficiencyList FilterByStatus(DeficiencyStatus status)
        {
            return FilterByStatus(status, false);
        }

        public ChartDeficiencyList FilterByStatus(DeficiencyStatus status, bool exclude)
        {
            ChartDeficiencyList list = new ChartDeficiencyList();
            for (int i = 0; i < this.Count; i++)
            {
                ChartDeficiency def = this[i];
                // Comparing the flag with the match result serves both modes: when exclude is
                // false, only matching entries are kept; when exclude is true, only non-matching
                // entries are kept.
                if (exclude != (def.Status == status))
                {
                    list.Add(def);
                }
            }

            return list;
        }

        public ChartDeficiencyList FilterByType(DeficiencyFilterType filterType)
        {
            return FilterByType(filterType, false);
        }

        public ChartDeficiencyList FilterByType(DeficiencyFilterType filterType, bool exclude)
        {
            ChartDeficiencyList list = new ChartDeficiencyList();
            foreach (ChartDeficiency def in this)
            {
                // Both enums are cast to long so that the two different enum types are compared by
                // their numeric values.
                if (exclude != ((long)def.Type == (long)filterType))
                {
                    list.Add(def);
                }
            }

            return list;
        }

        public ChartDeficiencyList FilterByDocumentTypeID(long documentTypeID)
        {
            return FilterByDocumentTypeID(documentTypeID, false);
        }

        public ChartDeficiencyList FilterByDocumentTypeID(long documentTypeID, bool exclude)
        {
            ChartDeficiencyList list = new ChartDeficiencyList();
            foreach (ChartDeficiency def in this)
            {
                // A document type ID of 5 with exclude set to true returns every deficiency whose
                // DocumentTypeID is not 5.
                if (exclude != (def.DocumentTypeID == documentTypeID))
                {
                    list.Add(def);
                }
            }

            return list;
        }
    }
}
