/*
 * Wraps the item, clinical metadata, page and lock records of one document together with its type
 * name. Its read-only values are computed from these records on each access. It decides whether a
 * deficiency may be created on the document and which date counts as clinically relevant.
 */
using System.Collections.Generic;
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
using System;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal class DeficiencyPopDocumentDataModel
    {
        private readonly itemdata _itemDataDto;
        private readonly clinicalmetadata _clinicalmetadataDto;
        private readonly itemdatapage _itemdatapage;
        private readonly doclock _doclock;

        public DeficiencyPopDocumentDataModel(itemdata itemdataDto, clinicalmetadata clinicalmetadataDto, itemdatapage itemdatapage, doclock doclock, string docTypeName)
        {
            _itemDataDto = itemdataDto;
            _clinicalmetadataDto = clinicalmetadataDto;
            _itemdatapage = itemdatapage;
            _doclock = doclock;
            DocumentTypeName = docTypeName;
        }

        public long ID => _itemDataDto.itemnum;

        public long DocumentTypeID => _itemDataDto.itemtypenum;

        /// <summary>
        /// True only for extracted CCDA, native or extracted HL7 file types, and only when the lock
        /// reason is not Archive.
        /// </summary>
        public bool CanCreateDeficiency => (_itemdatapage.filetypenum == (long) FileType.ExtractedCCDA ||
                                            _itemdatapage.filetypenum == (long) FileType.Native ||
                                            _itemdatapage.filetypenum == (long) FileType.ExtractedHL7) &&
                                            _doclock.lockreason != (int) ObjectLockReason.Archive;

        public string DocumentTypeName { get; }

        public DateTime DocumentDate => _itemDataDto.itemdate;

        /// <summary>
        /// The metadata's relevant date is used only when its item number matches this item's; a
        /// metadata record for another item falls back to the document date.
        /// </summary>
        public DateTime ClinicallyRelevantDate
            => _clinicalmetadataDto.itemnum != _itemDataDto.itemnum ? DocumentDate : _clinicalmetadataDto.relevantdate;
    }
}
