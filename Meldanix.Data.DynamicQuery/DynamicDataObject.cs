/*
 * Adapts DataObject for models that describe their table at run time. A subclass supplies
 * TableDefinition, and GetTableDefinition hands it back. The column value, key and key-generation
 * members are sealed to throw, so no subclass can provide them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;


namespace Meldanix.Data.DynamicQuery
{
    public abstract class DynamicDataObject : DataObject, IDynamicDataObject
    {
        public abstract TableDefinition TableDefinition { get; }

        /// <summary>
        /// Returns whatever the subclass's TableDefinition property yields, read again on each
        /// call.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return TableDefinition;
        }

        #region DataObject implementations to override

        [ExcludeFromCodeCoverage]
        public sealed override IEnumerable<ColumnValue> ColumnValues { get { throw new NotImplementedException(); } }

        [ExcludeFromCodeCoverage]
        public sealed override void SetMaxnumKey(string dataSourceName)
        {
            throw new NotImplementedException();
        }

        [ExcludeFromCodeCoverage]
        public sealed override bool UseNonStandardKeyGeneration { get { throw new NotImplementedException(); } }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            Guard.VerifyArgumentNotNull(builder, nameof(builder));

            // The registered map action has an empty body, so it reads nothing from the object
            // mapper.
            builder.SetMapAction(objectMapper =>
            {
            });
        }
        #endregion
    }
}
