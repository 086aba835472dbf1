/*
 * Typed list of ProcessClass items; ReadOnly reports the base list's IsReadOnly and, when set,
 * calls MakeReadOnly or makeWritable to match.
 */
using Meldanix.Data.Legacy;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.CustomerInformation
{
    public class ProcessClassList : Meldanix.Data.Legacy.DataObjectList<ProcessClass>
    {
        public ProcessClassList() { }
        /// <summary>
        /// The sequence is copied with ToList before the base constructor runs, so a lazy query is
        /// evaluated once, here.
        /// </summary>
        public ProcessClassList(IEnumerable<ProcessClass> enumerator) : base(enumerator.ToList()) { }
        public ProcessClassList(List<ProcessClass> list) : base(list) { }

        public bool ReadOnly
        {
            get { return this.IsReadOnly; }
            set
            {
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
