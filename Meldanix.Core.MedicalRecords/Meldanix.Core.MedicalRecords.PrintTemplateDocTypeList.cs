/*
 * Holds the template-to-document-type mapping rows. GetSubsetForTemplate copies the rows for one
 * template into a new list, keeping their order and leaving this list unchanged. It returns an
 * empty list when no row matches.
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
namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Data.Legacy;

    public class PrintTemplateDocTypeList : DataObjectList<PrintTemplateDocType>
    {
        public PrintTemplateDocTypeList GetSubsetForTemplate(long printTemplateID)
        {
            PrintTemplateDocTypeList retList = new PrintTemplateDocTypeList();
            for (int i = 0; i < this.Count; i++)
            {
                PrintTemplateDocType item = this[i];
                // The comparison uses PrintTemplateID because ID on these rows is the document
                // type number.
                if (item.PrintTemplateID == printTemplateID)
                {
                    retList.Add(item);
                }
            }

            return retList;
        }
    }
}
