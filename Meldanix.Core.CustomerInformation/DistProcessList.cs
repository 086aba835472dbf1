/*
 * Typed list of DistProcess items whose ReadOnly property switches the base list between read-only
 * and writable states.
 */
using Meldanix.Data.Legacy;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.CustomerInformation
{
    public class DistProcessList : Meldanix.Data.Legacy.DataObjectList<DistProcess>
    {
        public DistProcessList() { }
        public DistProcessList(IEnumerable<DistProcess> enumerator) : base(enumerator.ToList()) { }
        public DistProcessList(List<DistProcess> list) : base(list) { }

        public bool ReadOnly
        {
            get { return this.IsReadOnly; }
            set
            {
                // Each base call is made only when the state actually changes, so setting the
                // current value again does nothing.
                if (value)
                {
                    if (!this.IsReadOnly)
                        this.MakeReadOnly();
                }
                else
                {
                    if (this.IsReadOnly)
                        this.makeWritable();
                }
            }
        }
    }
}
