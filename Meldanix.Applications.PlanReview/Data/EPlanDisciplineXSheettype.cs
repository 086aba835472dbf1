/*
 * Wraps one row of the discipline-to-sheet-type cross-reference table and exposes its two IDs as
 * element fields. A list type holds collections of these rows.
 */
using System;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
    [ElementClass]
    public class EPlanDisciplineXSheettype : CoreDataObjectContainerSessionBased<eplandiscxsubtype>
    {
        [Obsolete]
        public EPlanDisciplineXSheettype()
        {
        }

        /// <summary>
        /// Binds an existing row and its session. The properties read and write the row's fields
        /// directly, without copying them.
        /// </summary>
        internal EPlanDisciplineXSheettype(Session session, eplandiscxsubtype dataObject)
        {
            Session = session;
            this.dataObject = dataObject;
        }

        [ElementField]
        public long SheetTypeID
        {
            get
            {
                return dataObject.epsubtypenum;
            }
            set
            {
                dataObject.epsubtypenum = value;
            }
        }

        [ElementField]
        public long DisciplineID
        {
            get
            {
                return dataObject.epdisciplinenum;
            }
            set
            {
                dataObject.epdisciplinenum = value;
            }
        }
    }

    [ElementClass]
    public class EPlanDisciplineXSheettypeList : DataObjectList<EPlanDisciplineXSheettype> { }
}
