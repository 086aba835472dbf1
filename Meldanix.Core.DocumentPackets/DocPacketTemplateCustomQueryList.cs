/*
 * A DataObjectList of custom query links that can be switched between read-only and writable
 * through one ReadOnly property.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DocumentPackets
{
    public class DocPacketTemplateCustomQueryList : DataObjectList< DocPacketTemplateCustomQuery >
    {
        public DocPacketTemplateCustomQueryList()
        {
        }

        /// <summary>
        /// ToList copies the sequence once at construction, so later changes to the source are not
        /// seen.
        /// </summary>
        public DocPacketTemplateCustomQueryList( IEnumerable< DocPacketTemplateCustomQuery > enumerator ) : base(enumerator.ToList())
        {
        }

        public DocPacketTemplateCustomQueryList( List< DocPacketTemplateCustomQuery > list ) : base( list )
        {
        }

        public bool ReadOnly
        {
            get
            {
                return ( this.IsReadOnly );
            }
            // Calls MakeReadOnly or makeWritable only when the requested state differs from the
            // current one. Setting the same value twice does nothing.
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
