/*
 * Oracle index wrapper whose IsClustered always reports false, whatever the underlying
 * IndexDefinition says.
 */
using Meldanix.Data;
using System.Collections.Generic;

namespace Meldanix.ADCU.Comparison {

    /// <summary>
    /// Index definition.
    /// </summary>
    internal class OracleIndex : Index {

        internal OracleIndex(IndexDefinition indexDefinition, IEnumerable<OracleColumn> columns) : base(indexDefinition, columns) { }

        public override bool IsClustered {
            get { return false; }
        }

    }

}
