/*
 * A DataObjectList of template item sets. Its ReadOnly property switches the list between
 * read-only and writable, and it is the type that DocPacketTemplate.ItemSets caches.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DocumentPackets
{
    public class DocPacketTemplateItemSetList : DataObjectList< DocPacketTemplateItemSet >
    {
        public DocPacketTemplateItemSetList()
        {
        }

        /// <summary>
        /// The sequence is copied with ToList, so later changes to the source are not seen and a
        /// lazy source is enumerated only once.
        /// </summary>
        public DocPacketTemplateItemSetList( IEnumerable< DocPacketTemplateItemSet > enumerator ) : base(enumerator.ToList())
        {
        }

        public DocPacketTemplateItemSetList( List< DocPacketTemplateItemSet > list ) : base( list )
        {
        }

        public bool ReadOnly
        {
            get
            {
                return ( this.IsReadOnly );
            }
            // Calls MakeReadOnly or makeWritable only when the state actually changes, so
            // repeating a value does nothing.
            set
            {
                if( value )
                {
                    if( !this.IsReadOnly )
                    {
                        MakeReadOnly();
                    }
                }
                else
                {
                    if( this.IsReadOnly )
                    {
                        makeWritable();
                    }
                }
            }
        }
    }
}
