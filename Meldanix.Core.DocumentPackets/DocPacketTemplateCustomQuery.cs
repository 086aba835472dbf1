/*
 * Wraps one docpackettmplxcustqry row, which links a document packet template number to a custom
 * query number and carries a flags value. Each instance keeps the data source name it was built
 * with.
 */
using System;

using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DocumentPackets
{
    public class DocPacketTemplateCustomQuery : CoreDataObjectContainerDataSourceBased< docpackettmplxcustqry >, IEquatable< DocPacketTemplateCustomQuery >
    {
        /// <summary>
        /// Obsolete as an error, so direct calls in source do not compile.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public DocPacketTemplateCustomQuery()
        {
        }

        internal DocPacketTemplateCustomQuery( string dataSourceName, docpackettmplxcustqry dataObject )
            : base( dataObject )
        {
            Guard.VerifyArgumentNotNull( dataObject, "dataobject" );
            Guard.VerifyArgumentNotNull( dataSourceName, "dataSourceName" );
            this.DataSourceName = dataSourceName;
        }

        public long DocPacketTemplateID
        {
            get { return ( this.dataObject.docpackettmplnum ); }
        }

        public long CustomQueryID
        {
            get { return ( this.dataObject.cqnum ); }
        }

        public long Flags
        {
            get { return ( this.dataObject.flags ); }
        }

        /// <summary>
        /// Equal only when both the template number and the custom query number match. Flags is not
        /// compared.
        /// </summary>
        public bool Equals( DocPacketTemplateCustomQuery other )
        {
            return ( ( this.DocPacketTemplateID == other.DocPacketTemplateID ) &&
                ( this.CustomQueryID == other.CustomQueryID ) );
        }
    }
}
