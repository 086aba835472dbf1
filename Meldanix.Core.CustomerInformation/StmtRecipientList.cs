/*
 * Typed list of StmtRecipient items whose ReadOnly property reports and switches the base list's
 * read-only state.
 */
using Meldanix.Data.Legacy;
using System.Collections.Generic;

namespace Meldanix.Core.CustomerInformation
{
    public class StmtRecipientList : Meldanix.Data.Legacy.DataObjectList<StmtRecipient>
    {
        public StmtRecipientList() { }
        /// <summary>
        /// Passes the sequence to the base constructor as is, without the ToList copy that the
        /// sibling list classes make.
        /// </summary>
        public StmtRecipientList(IEnumerable<StmtRecipient> enumerator) : base(enumerator) { }
        public StmtRecipientList(List<StmtRecipient> list) : base(list) { }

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
