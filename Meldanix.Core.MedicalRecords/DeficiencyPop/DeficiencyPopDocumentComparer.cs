/*
 * Orders deficiency pop documents for sorting. It ranks them first by the position of their type
 * ID in a list set through SetDocumentTypeOrder, then by type name, then by clinically relevant
 * day with the newest first, then by document ID with the highest first. Each step runs only when
 * the earlier ones tie.
 */
using System;
using System.Linq;
using Meldanix;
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
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal class DeficiencyPopDocumentComparer : IDeficiencyPopDocumentComparer, IComparer<DeficiencyPopDocument>
    {
        private List<long> _docTypeIdList;

        public void SetDocumentTypeOrder(List<long> docTypeIdList)
        {
            Guard.VerifyArgumentNotNull(docTypeIdList,
                nameof(docTypeIdList));

            _docTypeIdList = docTypeIdList;
        }

        public int Compare(DeficiencyPopDocument x, DeficiencyPopDocument y)
        {
            var comparisonResult = 0;

            if (_docTypeIdList != null && _docTypeIdList.Count > 0)
            {
                // IndexOf gives -1 for types not in the list, so with order [30, 10] a type 20
                // document sorts before type 30, which sorts before type 10.
                var xIndex = _docTypeIdList.IndexOf(x.DocumentTypeID);
                var yIndex = _docTypeIdList.IndexOf(y.DocumentTypeID);

                comparisonResult = xIndex.CompareTo(yIndex);
            }

            if (comparisonResult == 0)
            {
                comparisonResult = x.DocumentTypeName.CompareTo(y.DocumentTypeName);
            }

            if (comparisonResult == 0)
            {
                // The arguments are swapped for descending order, and .Date drops the time, so
                // documents from the same day tie here.
                comparisonResult = y.ClinicallyRelevantDate.Date.CompareTo(x.ClinicallyRelevantDate.Date);
            }

            if (comparisonResult == 0)
            {
                comparisonResult = y.DocumentID.CompareTo(x.DocumentID);
            }
            
            return comparisonResult;
        }
    }
}
