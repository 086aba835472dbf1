/*
 * A list of physicians with helpers to split it by resident status, look up one physician by full
 * name, sort by full name, and copy it entry by entry through each physician's Clone.
 */
using System;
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
    using System.Collections.Generic;
    using Meldanix.Core;
    using Meldanix.Data.Legacy;
    using System.Linq;

    public class PhysicianList : DataObjectList<Physician>
    {
        #region Constructors

        public PhysicianList()
            : base()
        {
        }

        /// <summary>
        /// The sequence is materialised with ToList before the base list receives it, so a null
        /// argument throws ArgumentNullException.
        /// </summary>
        public PhysicianList(IEnumerable<Physician> physician) : base(physician.ToList())
        {
        }
        #endregion

        #region Public Instance Methods

        /// <summary>
        /// Builds a new plain PhysicianList in the current order, even when called on a
        /// DistinctPhysicianList.
        /// </summary>
        public PhysicianList GetResidents()
        {
            PhysicianList result = new PhysicianList();

            for (int i = 0; i < this.Count; i++)
                if (this[i].IsResident)
                    result.Add(this[i]);

            return result;
        }

        /// <summary>
        /// Complement of GetResidents: every entry lands in exactly one of the two results.
        /// </summary>
        public PhysicianList GetNonresidents()
        {
            PhysicianList result = new PhysicianList();

            for (int i = 0; i < this.Count; i++)
                if (!this[i].IsResident)
                    result.Add(this[i]);

            return result;
        }

        /// <summary>
        /// Matches the full name case-insensitively. The first match in list order is returned, and
        /// null is returned when nothing matches.
        /// </summary>
        public Physician GetPhysicianForFullName(string physicianName)
        {
            foreach (Physician physician in this)
            {
                if (string.Compare(physician.FullName, physicianName, true) == 0)
                    return physician;
            }
            return null;
        }

        /// <summary>
        /// Sorts in place by full name through PhysicianFullNameComparer.
        /// </summary>
        public void Sort()
        {
            IComparer<Physician> comparer = new PhysicianFullNameComparer();
            Sort(comparer);
        }

        #endregion

        #region Static and Instance Methods

        /// <summary>
        /// Copy and Clone build the same result: a new list holding each entry's Clone, cast to
        /// Physician.
        /// </summary>
        public static PhysicianList Copy(PhysicianList currentList)
        {
            PhysicianList list = new PhysicianList();

            foreach (Physician physician in currentList)
                list.Add(physician.Clone() as Physician);

            return list;
        }

        public override object Clone()
        {
            PhysicianList list = new PhysicianList();

            foreach (Physician physician in this)
                list.Add(physician.Clone() as Physician);

            return list;
        }
        #endregion
    }
}
