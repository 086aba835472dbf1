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
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Collection class for Medical Unit.
    /// </summary>
    public class MedicalUnitList : DataObjectList<MedicalUnit>
    {
        /// <see cref="DataObjectListBase{MedicalUnit}.Add(MedicalUnit)"/>
        public override void Add(MedicalUnit item)
        {
            // Duplicate IDs are ignored silently, so users assigned the same unit twice see it
            // only once.
            if (Find(item.ID) == null)
                base.Add(item);
        }

        /// <summary>
        /// Sort the Medical Units by unit name ascending
        /// </summary>
        /// <returns>sorted medicalunits</returns>
        public MedicalUnitList SortByName()
        {
            // The shallow clone is sorted and returned, and the result is used in place of this
            // list.
            MedicalUnitList mul = this.MemberwiseClone() as MedicalUnitList;
            ((DataObjectListBase<MedicalUnit>)mul).SortByName();
            return mul;
        }

        /// <summary>
        /// GetMedicalUnitForHL7Name -go to fetch the medical unit matching the HL7 Name that matches the unitname passed
        /// HL7 name for a medical unit is the unit name from BFS that was sent via the HL7 interface and
        /// needed to be mapped to a medical unit so that locked record forms are properly associated with 
        /// the medical unit.
        /// </summary>
        /// <param name="unitName">hl7 unit name</param>
        public MedicalUnit GetMedicalUnitForHL7Name(string unitName)
        {
            MedicalUnit mu = null;
            foreach (MedicalUnit medicalUnit in this)
            {
                // Case-insensitive compare. The first match wins, and no match returns null.
                if (string.Compare(medicalUnit.HL7Name, unitName, true) == 0)
                {
                    mu = medicalUnit;
                    break;
                }
            }
            return mu;
        }

        /// <summary>
        /// GetMedicalUnitForUnitName - go to fetch the medical unit matching the Name that matches the unitName passed
        /// </summary>
        /// <param name="unitName">unit name</param>
        public MedicalUnit GetMedicalUnitByName(string unitName)
        {
            MedicalUnit mu = null;
            foreach (MedicalUnit medicalUnit in this)
            {
                // Case-insensitive compare on the display name. The first match is returned, or
                // null if there is none.
                if (string.Compare(medicalUnit.Name, unitName, true) == 0)
                {
                    mu = medicalUnit;
                    break;
                }
            }
            return mu;
        }

        public MedicalUnitList()
            : base()
        { }
    }
}
