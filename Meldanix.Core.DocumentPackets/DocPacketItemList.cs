using System.Collections.Generic;
using System.Linq;

using Meldanix.Data.Legacy;


namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// Represents a collection of DocPacketItem objects.
    /// </summary>
    public class DocPacketItemList : DataObjectList<DocPacketItem>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocPacketItemList"/> class.
        /// </summary>
        public DocPacketItemList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocPacketItemList"/> class.
        /// </summary>
        /// <param name="enumerator">A collection of DocPacketItem objects.</param>
        public DocPacketItemList(IEnumerable<DocPacketItem> enumerator)
            : base(enumerator.ToList())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocPacketItemList"/> class.
        /// </summary>
        /// <param name="list">A collection of DocPacketItem objects.</param>
        public DocPacketItemList(List<DocPacketItem> list)
            : base(list)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the list is readonly.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return IsReadOnly;
            }

            set
            {
                // Only switches state when it differs, so setting the current value again does
                // nothing.
                if (value)
                {
                    if (!IsReadOnly)
                    {
                        MakeReadOnly();
                    }
                }
                else
                {
                    if (IsReadOnly)
                    {
                        makeWritable();
                    }
                }
            }
        }
    }
}
