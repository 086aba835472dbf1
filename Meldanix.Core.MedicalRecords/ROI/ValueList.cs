/*
 * A collection of Value items that adds each ID at most once.
 */
using System;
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
using FenteLor;
using System.Collections.ObjectModel;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public class ValueList : Collection<Value>
    {
        public void AddSingleInstance(long id)
        {
            var val = new Value(id);
            // Contains uses Value's equality, so IDs are compared: adding 5 twice leaves one item.
            if (!this.Contains(val))
            {
                this.Add(val);
            }
        }
    }
}
