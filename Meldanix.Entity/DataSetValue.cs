/*
 * Wraps one row of the entitydsvalue table as typed properties, each reading or writing its column
 * through the base item's GetLongValue, GetStringValue and SetValue. A new instance is built
 * either from a fresh item that the session's type repository creates for that table, or from an
 * existing item; either way that item's state is copied into this object.
 */
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Entity
{
    /// <summary>
    /// A single entry in a lookup value list.
    /// </summary>
    public class DataSetValue : EntityItem
    {
        /// <summary>
        /// Resolved once per process from the table definition, so each constructor call can look
        /// up the entity type by name without re-reading the definition.
        /// </summary>
        private static readonly string _entitydsvalueTableName = TableDefinitionManager.GetTableDefinition<entitydsvalue>(false).TableName;

        public long ID
        {
            // The getter reads only the column, not base.ID, so it reflects whatever was last
            // stored there.
            get => this.GetLongValue((string)(DatabaseColumn)entitydsvalue.Columns.ETDATASETVALUENUM);
            // Keeps the base ID and the value-number column in step so that lookups by either one
            // agree.
            set
            {
                base.ID = value;
                this.SetValue((string)(DatabaseColumn)entitydsvalue.Columns.ETDATASETVALUENUM, (object)value);
            }
        }

        public long DataSetID
        {
            get => this.GetLongValue((string)(DatabaseColumn)entitydsvalue.Columns.ETDATASETNUM);
            set => this.SetValue((string)(DatabaseColumn)entitydsvalue.Columns.ETDATASETNUM, (object)value);
        }

        public string Value
        {
            get => this.GetStringValue((string)(DatabaseColumn)entitydsvalue.Columns.ETDATASETNAME);
            set => this.SetValue((string)(DatabaseColumn)entitydsvalue.Columns.ETDATASETNAME, value);
        }

        public long Sequence
        {
            get => this.GetLongValue((string)(DatabaseColumn)entitydsvalue.Columns.SEQNUM);
            set => this.SetValue((string)(DatabaseColumn)entitydsvalue.Columns.SEQNUM, (object)value);
        }

        public long NumericValue
        {
            get => this.GetLongValue((string)(DatabaseColumn)entitydsvalue.Columns.ETNUMERICVALUE);
            set => this.SetValue((string)(DatabaseColumn)entitydsvalue.Columns.ETNUMERICVALUE, (object)value);
        }

        public long ParentValue
        {
            get => this.GetLongValue((string)(DatabaseColumn)entitydsvalue.Columns.ETPARENTVALUE);
            set => this.SetValue((string)(DatabaseColumn)entitydsvalue.Columns.ETPARENTVALUE, (object)value);
        }

        public DataSetValue(Meldanix.Core.Session session)
        {
            Guard.VerifyArgumentNotNull((object)session, "Session");
            // Each session has its own repository, so the type and new item come from the caller's
            // session.
            TypeRepository repository = TypeRepository.GetRepository((ISession)session);
            EntityType type = repository.GetType(DataSetValue._entitydsvalueTableName);
            // A constructor cannot return the repository's item, so its state is copied into this
            // instance instead.
            repository.CreateItem((ISession)session, type).Copy(this);
        }

        public DataSetValue(EntityItem entityItem)
        {
            Guard.VerifyArgumentNotNull((object)entityItem, "EntityItem");
            // Only copies state; no type check ties the given item to the entitydsvalue table.
            entityItem.Copy(this);
        }
    }
}
