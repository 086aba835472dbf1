using Meldanix.Data.Legacy;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// Represents a collection of work items to be used when defining a document packet.
    /// </summary>
    public class DocPacketTemplateList : DataObjectList<DocPacketTemplate>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocPacketTemplateList"/> class.
        /// </summary>
        public DocPacketTemplateList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocPacketTemplateList"/> class.
        /// </summary>
        /// <param name="enumerator">A collection of work items to be used when defining a document packet.</param>
        public DocPacketTemplateList(IEnumerable<DocPacketTemplate> enumerator)
            : base(enumerator.ToList())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocPacketTemplateList"/> class.
        /// </summary>
        /// <param name="list">A list of work items to be used when defining a document packet.</param>
        public DocPacketTemplateList(List<DocPacketTemplate> list)
            : base(list)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the list is read-only.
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
