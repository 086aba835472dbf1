/*
 * Identifies a form's data source by a numeric ID; Empty stands for no source and reports ID 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;

namespace Meldanix.Common.Forms
{
    public abstract class DataSourceIdentifier
    {
        /// <summary>The identifier of no data source.</summary>
        public static readonly DataSourceIdentifier Empty = new EmptyDataSourceIdentifier();

        public abstract long ID { get; }

        /// <summary>
        /// The single instance behind Empty; its ID is always zero.
        /// </summary>
        private sealed class EmptyDataSourceIdentifier : DataSourceIdentifier
        {
            public override long ID
            {
                get { return 0; }
            }
        }
    }
}
