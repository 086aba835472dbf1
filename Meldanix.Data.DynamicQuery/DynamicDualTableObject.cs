/*
 * Adapts DataObject for run-time table definitions in the same way as DynamicDataObject, and adds
 * an abstract InstanceID that each subclass must supply. GetTableDefinition returns the subclass's
 * TableDefinition, and the column value, key and key-generation members are sealed to throw
 * NotImplementedException.
 */
namespace Meldanix.Data.DynamicQuery
{
    using System;
    using System.Collections.Generic;


    public abstract class DynamicDualTableObject : DataObject, IDynamicDualTableObject
    {
        public abstract TableDefinition TableDefinition { get; }

        public abstract long InstanceID { get; }

        protected internal override TableDefinition GetTableDefinition()
        {
            return TableDefinition;
        }

        #region DataObject implementations to override

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public sealed override IEnumerable<ColumnValue> ColumnValues { get { throw new NotImplementedException(); } }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public sealed override void SetMaxnumKey(string dataSourceName)
        {
            throw new NotImplementedException();
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public sealed override bool UseNonStandardKeyGeneration { get { throw new NotImplementedException(); } }

        /// <summary>
        /// Unlike DynamicDataObject, this makes no null check and registers no map action on the
        /// builder.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {

        }
        #endregion
    }
}
