/*
 * Typed list of RecipientXDist items, as returned by RecipientXDist.GetRecipientXDistInfo;
 * ReadOnly toggles the base list between read-only and writable.
 */
using Meldanix.Data.Legacy;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.CustomerInformation
{
    public class RecipientXDistList : Meldanix.Data.Legacy.DataObjectList<RecipientXDist>
    {
        public RecipientXDistList() {}
        /// <summary>
        /// Copies the sequence with ToList; this is how the first row taken from a larger result
        /// becomes a list of its own.
        /// </summary>
        public RecipientXDistList(IEnumerable<RecipientXDist> enumerator) : base(enumerator.ToList()) {}
        public RecipientXDistList(List<RecipientXDist> list) : base(list) {}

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
