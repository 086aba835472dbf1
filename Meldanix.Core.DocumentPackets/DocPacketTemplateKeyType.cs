/*
 * Wraps one docpackettemplatekw row, which pairs a keyword type number with a value pattern for a
 * template. DocPacketTemplate reads these rows to build its keyword pattern list.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DocumentPackets
{
    public class DocPacketTemplateKeyType : CoreDataObjectContainerDataSourceBased< docpackettemplatekw >, IDataIndexedById, IEquatable< DocPacketTemplateKeyType >
    {
        /// <summary>
        /// ID is the keyword type number, so Equals treats two rows as equal whenever they name the
        /// same keyword type, even under different templates.
        /// </summary>
        public long ID { get { return ( this.KeywordTypeID ); } }


        public DocPacketTemplateKeyType()
        {
        }

        public bool Equals( DocPacketTemplateKeyType other )
        {
            return ( this.ID.Equals( other.ID ) );
        }

        public long DocPacketTemplateID
        {
            get { return ( this.dataObject.docpackettmplnum ); }
        }

        public string KeyValuePattern
        {
            get
            {
                return ( this.dataObject.keyvaluetokenstring );
            }
        }

        public long KeywordTypeID
        {
            get { return ( this.dataObject.keytypenum ); }
        }

        private readonly object _lock = new object();
    }
}
