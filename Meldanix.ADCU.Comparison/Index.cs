using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace Meldanix.ADCU.Comparison {

    /// <summary>
    /// Index definition.
    /// </summary>
    public abstract class Index {

        /// <summary>
        /// Columns is stored as given. A lazy sequence is re-evaluated on each enumeration.
        /// </summary>
        internal Index(IndexDefinition indexDefinition, IEnumerable<Column> columns) {
            Guard.VerifyArgumentNotNull(indexDefinition, nameof(indexDefinition));
            Guard.VerifyArgumentNotNull(columns, nameof(columns));

            IndexDefinition = indexDefinition;
            Columns = columns;
        }

        /// <summary>
        /// Exposed internally so IndexDifferences can hand the raw definitions to the
        /// DatabaseBuilder.
        /// </summary>
        protected internal IndexDefinition IndexDefinition { get; }

        /// <summary>
        /// The name of the index.
        /// </summary>
        public string Name {
            get { return IndexDefinition.IndexName; }
        }

        /// <summary>
        /// A flag indicating if the index is unique.
        /// </summary>
        public bool IsUnique {
            get { return IndexDefinition.IsUnique; }
        }

        /// <summary>
        /// A flag indicating if the index is clustered.
        /// </summary>
        public virtual bool IsClustered {
            get { return IndexDefinition.IsClustered; }
        }

        /// <summary>
        /// The columns in the index.
        /// </summary>
        public IEnumerable<Column> Columns { get; }

    }

}
