/*
 * Wraps an entitydataset record as a lockable entity item, reading and writing its columns through
 * the base class's value accessors. Data sets and their values are carried in a pipe-delimited
 * resource text: FromResource and ValueFromResource parse it, and ToResource writes it using the
 * same field positions. Save writes the data set first so its ID can be stamped onto value rows
 * before they are stored, then refreshes the repository's cached copy. Locking works at two
 * levels: a per-data-set lock keyed by ID, and a configuration-wide lock keyed by 0 that counts as
 * covering every data set.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Logging.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.Entity
{
    public class DataSet : LockableEntityItem
    {
        /// <summary>
        /// Resolved once from the table definition; the session constructor uses it to look up the
        /// matching entity type.
        /// </summary>
        private static readonly string _entitydatasetTableName = TableDefinitionManager.GetTableDefinition<entitydataset>(false).TableName;

        public long ID
        {
            get => (long)this.GetLongValue((string)(DatabaseColumn)entitydataset.Columns.ETDATASETNUM);
            // Private because IDs come from the database: Save assigns the value that Insert
            // returns.
            private set => this.SetValue((string)(DatabaseColumn)entitydataset.Columns.ETDATASETNUM, (object)value);
        }

        public string Name
        {
            get => this.GetStringValue((string)(DatabaseColumn)entitydataset.Columns.ETDATASETNAME);
            set => this.SetValue((string)(DatabaseColumn)entitydataset.Columns.ETDATASETNAME, value);
        }

        public string SchemaName
        {
            get => this.GetStringValue((string)(DatabaseColumn)entitydataset.Columns.ETSCHEMANAME);
            set => this.SetValue((string)(DatabaseColumn)entitydataset.Columns.ETSCHEMANAME, value);
        }

        /// <summary>
        /// True only when a parent name is set and the flags column reads as true; with no parent
        /// name the flags are not consulted.
        /// </summary>
        public bool ExcludeValuesWithParentWhenNoParentIsSpecified => StringUtils.IsNotNullOrEmpty(this.GetStringValue((string)(DatabaseColumn)entitydataset.Columns.ETPARENTNAME)) && this.GetBooleanValue((string)(DatabaseColumn)entitydataset.Columns.FLAGS);

        /// <summary>
        /// Reads the same flags column as a long and casts it to the flag enumeration.
        /// </summary>
        public Meldanix.Entity.Common.DataSetFlags Flags => (Meldanix.Entity.Common.DataSetFlags)this.GetLongValue("flags");

        /// <summary>
        /// Positions 0 to 7 of the resource line map to number, name, description, flags, parent
        /// name, secure values, schema name and visibility; visibility is optional and defaults to
        /// 0.
        /// </summary>
        public static DataSet FromResource(TypeRepository repo, string resource)
        {
            EntityItem entityItem = new EntityItem()
            {
                Type = repo.GetType("entitydataset")
            };
            ResourceEntry resourceEntry = new ResourceEntry(resource);
            entityItem["etdatasetnum"] = (object)resourceEntry.GetLongAt(0);
            entityItem["etdatasetname"] = (object)resourceEntry.GetStringAt(1);
            entityItem["etdescription"] = (object)resourceEntry.GetStringAt(2);
            entityItem["flags"] = (object)resourceEntry.GetLongAt(3);
            entityItem["etsecurevalues"] = (object)resourceEntry.GetLongAt(5);
            entityItem["etschemaname"] = (object)resourceEntry.GetStringAt(6);
            entityItem["etvisibility"] = (object)resourceEntry.GetOptionalLong(7, 0L);
            string str = resourceEntry.GetStringAt(4);
            // A parent name that parses as the number 0 means no parent and is stored as empty:
            // "0" and "00" become "", while "12" or "abc" are kept.
            if (!string.IsNullOrEmpty(str))
            {
                long result = 0;
                if (long.TryParse(str, out result) && result == 0L)
                    str = string.Empty;
            }
            entityItem["etparentname"] = (object)str;
            return new DataSet(entityItem);
        }

        /// <summary>
        /// Builds a row of type entitydsvalue for the given data set from positions 0 to 5: value
        /// number, sequence number, name, numeric value, flags and parent value.
        /// </summary>
        public static EntityItem ValueFromResource(
          TypeRepository repo,
          string resource,
          long dataSetID)
        {
            EntityItem entityItem = (EntityItem)new DataSet();
            entityItem.Type = repo.GetType("entitydsvalue");
            ResourceEntry resourceEntry = new ResourceEntry(resource);
            entityItem["etdatasetnum"] = (object)dataSetID;
            entityItem.ID = resourceEntry.GetLongAt(0);
            entityItem["etdatasetvaluenum"] = (object)entityItem.ID;
            entityItem["seqnum"] = (object)resourceEntry.GetLongAt(1);
            entityItem["etdatasetname"] = (object)resourceEntry.GetStringAt(2);
            entityItem["etnumericvalue"] = (object)resourceEntry.GetLongAt(3);
            entityItem["flags"] = (object)resourceEntry.GetLongAt(4);
            entityItem["etparentvalue"] = (object)resourceEntry.GetLongAt(5);
            // ToResource writes 0 in the first position of every value line, so on reading back
            // the ID comes from the sequence number; with sequence 7, ID becomes 7 while
            // etdatasetvaluenum, set earlier, stays 0.
            if (entityItem.ID == 0L)
                entityItem.ID = resourceEntry.GetLongAt(1);
            return entityItem;
        }

        public DataSet()
        {
        }

        /// <summary>
        /// Builds an empty data set from the repository bound to the session; session must not be
        /// null.
        /// </summary>
        public DataSet(Meldanix.Core.Session session)
        {
            Meldanix.Types.Guard.VerifyArgumentNotNull(session, "Session");
            TypeRepository repository = TypeRepository.GetRepository((ISession)session);
            EntityType type = repository.GetType(DataSet._entitydatasetTableName);
            repository.CreateItem((ISession)session, type).Copy(this);
        }

        /// <summary>
        /// Takes its values from an existing item, as FromResource does after filling one in.
        /// </summary>
        public DataSet(EntityItem source) => source.Copy(this);

        /// <summary>
        /// The data set is written first so a new one has an ID, deletes run next, then every
        /// insert and update value is stamped with that ID before being written. A new value with
        /// ID 0 and numeric value 0 gets the next numeric value, counting up from the largest
        /// already stored under this data set name; starting is passed by ref so consecutive
        /// inserts get distinct numbers. The repository's cached copy is refreshed last so it sees
        /// every change.
        /// </summary>
        public void Save(
          EntityDataAccess eda,
          IList<DataSetValue> deleteList,
          IList<DataSetValue> insertList,
          IList<DataSetValue> updateList)
        {
            TypeRepository repository = TypeRepository.GetRepository(eda.DataSourceName);
            // An ID above 0 means the row already exists.
            if (this.ID > 0L)
                eda.Update((EntityItem)this);
            else
                this.ID = eda.Insert((EntityItem)this);
            foreach (EntityItem delete in (IEnumerable<DataSetValue>)deleteList)
                eda.Delete(delete);
            EnumerableUtils.Action<DataSetValue>(insertList.Concat<DataSetValue>((IEnumerable<DataSetValue>)updateList), (Action<DataSetValue>)(p => p.DataSetID = this.ID));
            foreach (EntityItem update in (IEnumerable<DataSetValue>)updateList)
                eda.Update(update);
            long starting = repository.GetLargestDataSetValueNum(this.Name);
            foreach (DataSetValue insert in (IEnumerable<DataSetValue>)insertList)
            {
                if (insert.ID == 0L && insert.NumericValue == 0L)
                    insert.NumericValue = repository.GetNextDataSetValueNum((DataSet)this, ref starting);
                eda.Insert((EntityItem)insert);
            }
            repository.RefreshDataSet(this.ID, eda);
        }

        /// <summary>
        /// Writes a header line starting with "*" and one line per stored value starting with "$",
        /// in the positions FromResource and ValueFromResource read. Neither format string refers
        /// to {0}, so the first field is always the literal 0. Values are looked up by data set
        /// name, not ID. Names, description and parent name are escaped; schema name is not.
        /// </summary>
        public string ToResource()
        {
            EntityItemList dataSetValues = this.Repository.GetDataSetValues(this.GetStringValue("etdatasetname"));
            // Capacity estimate of 64 characters per value line.
            StringBuilder stringBuilder = new StringBuilder(dataSetValues.Count * 64);
            stringBuilder.AppendFormat("\r\n*0|{1}|{2}|{3}|{4}|{5}|{6}|{7}\r\n", (object)this.ID, (object)ResourceEntry.EscapeResourceData(this.Name), (object)ResourceEntry.EscapeResourceData(this.GetStringValue("etdescription")), (object)this.GetLongValue("flags"), (object)ResourceEntry.EscapeResourceData(this.GetStringValue("etparentname")), (object)this.GetLongValue("etsecurevalues"), (object)this.GetStringValue("etschemaname"), (object)this.GetLongValue("etvisibility"));
            foreach (EntityItem entityItem in (List<EntityItem>)dataSetValues)
                stringBuilder.AppendFormat("$0|{1}|{2}|{3}|{4}|{5}\r\n", (object)entityItem.GetLongValue("etdatasetvaluenum"), (object)entityItem.GetLongValue("seqnum"), (object)ResourceEntry.EscapeResourceData(entityItem.GetStringValue("etdatasetname")), (object)entityItem.GetLongValue("etnumericvalue"), (object)entityItem.GetLongValue("flags"), (object)entityItem.GetLongValue("etparentvalue"));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Forces the number to 0 so the row is inserted as new, then stores the number the insert
        /// returns.
        /// </summary>
        internal void PersistAsNew(string dataSourceName)
        {
            EntityDataAccess eda = new EntityDataAccess(dataSourceName);
            EntityType type = TypeRepository.GetRepository(dataSourceName).GetType("entitydataset");
            this["etdatasetnum"] = (object)0;
            long num = eda.Insert((EntityItem)this);
            this["etdatasetnum"] = (object)num;
        }

        /// <summary>
        /// The lock key is this data set's ID.
        /// </summary>
        protected override ILockable GetLockable()
        {
            return (ILockable)new DataSet.EntityDataSetConfigurationLock(this.ID);
        }

        /// <summary>
        /// Counts as locked by this session if it holds the configuration-wide lock or an
        /// upgradable lock on this data set.
        /// </summary>
        internal bool IsLocked(Meldanix.Core.Session session)
        {
            return this.AreAllDataSetsLockedByCurrentSession(session) || this.IsLocked(session, LockStatus.ThisSessionUpgradable);
        }

        /// <summary>
        /// Releases the configuration-wide lock first when this session holds it, then this data
        /// set's own lock.
        /// </summary>
        internal void Unlock(Meldanix.Core.Session session)
        {
            LockManager lockManager = new LockManager(session);
            if (this.AreAllDataSetsLockedByCurrentSession(session))
                lockManager.Unlock(new LockableItem(session, (ILockable)new DataSet.EntityDataSetConfigurationLock(0L)));
            lockManager.Unlock(new LockableItem(session, this.GetLockable()));
        }

        /// <summary>
        /// The configuration-wide lock uses key 0 and counts only when its status shows this
        /// session holds it upgradably.
        /// </summary>
        internal bool AreAllDataSetsLockedByCurrentSession(Meldanix.Core.Session session)
        {
            LockableItem itemToCheck;
            return new LockManager(session).IsLocked(new LockableItem(session, (ILockable)new DataSet.EntityDataSetConfigurationLock(0L)), out itemToCheck) && itemToCheck.LockStatus == LockStatus.ThisSessionUpgradable;
        }

        internal class EntityDataSetConfigurationLock : ILockable
        {
            public EntityDataSetConfigurationLock(long id) => this.LockKeyID = id;

            public long LockKeyID { get; set; }

            public LockType LockType => LockType.EntityDatasetConfiguration;

            /// <summary>
            /// Reports the current time on each read rather than a stored time.
            /// </summary>
            public DateTime LockTime => DateTime.Now;
        }
    }
}
