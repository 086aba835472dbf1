/*
 * Note list that ignores any note whose ID is already present.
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
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    internal class DeficiencyNoteList : DataObjectList<DeficiencyNote>
    {
        #region Methods

        /// <summary>
        /// Duplicates by ID are dropped silently, so the first note added with a given ID is the
        /// one kept.
        /// </summary>
        public override void Add(DeficiencyNote note)
        {
            if (this.Find(note.ID) == null)
            {
                base.Add(note);
            }
        }
        #endregion
    }
}
