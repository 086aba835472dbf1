using System;
using System.Collections.Generic;
using System.Collections;

namespace Meldanix.Entity
{
    /// <summary>
    /// Indexed version of generic field list
    /// so that fields, once added, can
    /// be found more rapidly.
    /// </summary>
    public class EntityFieldList : List<EntityField>, IEnumerable<EntityField>
    {
        /// <summary>
        /// Constructor that optionally suppresses the name index
        /// </summary>
        public EntityFieldList(bool suppressNameIndex)
        {
            SuppressIndexByName = suppressNameIndex;
        }

        public EntityFieldList()
        {
        }

        /// <summary>
        /// By default, we'll index by both Name and ID.
        /// If this is TRUE, we'll suppress indexing
        /// by name.  Good for field lists without
        /// names.
        /// </summary>
        public bool SuppressIndexByName { get; set; }

        /// <summary>
        /// Indexed dictionary by field ID
        /// </summary>
        private Dictionary<long, EntityField> _idToField = new Dictionary<long, EntityField>();

        /// <summary>
        /// Indexed dictionary by field name
        /// </summary>
        private Dictionary<string, EntityField> _nameToField =
            new Dictionary<string, EntityField>(StringComparer.InvariantCultureIgnoreCase);


        /// <summary>
        /// Clear out list
        /// </summary>
        public new void Clear()
        {
            // The list and both indexes are cleared together so that lookups never return fields
            // that are no longer in the list.
            base.Clear();

            _idToField.Clear();
            _nameToField.Clear();
        }

        /// <summary>
        /// Add a new field to this selection
        /// </summary>
        /// <param name="item"></param>
        public new void Add(EntityField item)
        {
            // ID 0 is never indexed by ID, so any number of fields with ID 0 can be added, and
            // Find(0) finds none of them.
            if (item.ID != 0)
            {
                // if a field with the same ID already exists
                // in the collection, fail immediately.
                if (_idToField.ContainsKey(item.ID))
                    throw new Exception(string.Format("Duplicate field ID encountered: #{0}-{1}", item.ID, item.ColumnName));
                // Both index checks run before the list is touched, so a field with a duplicate
                // name throws without reaching the list, and before its ID is indexed.
                if (SuppressIndexByName == false && _nameToField.ContainsKey(item.ColumnName))
                    throw new Exception(string.Format("Duplicate field name encountered: #{0}-{1}", item.ID, item.ColumnName));
                _idToField.Add(item.ID, item);
            }

            // When the name index is suppressed, names are never checked for duplicates, and
            // Find(string) and TryGetValue(string) return nothing.
            if (SuppressIndexByName == false)
            {
                // Names are matched ignoring case, so "Name" and "NAME" count as the same field.
                if (_nameToField.ContainsKey(item.ColumnName))
                    throw new Exception(string.Format("Duplicate field name encountered: #{0}-{1}", item.ID, item.ColumnName));
                _nameToField.Add(item.ColumnName, item);
            }

            // Entries are only added to the list after they have been indexed, so a field is never
            // in the list without its index entries.
            base.Add(item);
        }

        /// <summary>
        /// Find a field by its ID
        /// </summary>
        public EntityField Find(long id)
        {
            EntityField f = null;
            if (_idToField.TryGetValue(id, out f) == false)
                return null;
            else
                return f;
        }

        /// <summary>
        /// Find a field by its Name
        /// </summary>
        public EntityField Find(string name)
        {
            EntityField f = null;
            if (_nameToField.TryGetValue(name, out f) == false)
                return null;
            else
                return f;
        }


        /// <summary>
        /// Try to find entity field by name.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public bool TryGetValue(string name, out EntityField field)
        {
            return _nameToField.TryGetValue(name, out field);
        }

        /// <summary>
        /// Try to find entity field by id.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public bool TryGetValue(long id, out EntityField field)
        {
            return _idToField.TryGetValue(id, out field);
        }



        IEnumerator<EntityField> IEnumerable<EntityField>.GetEnumerator()
        {
            foreach (var p in this)
                yield return p;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }


        /// <summary>
        /// Add a range of entity fields to the collection.
        /// </summary>
        /// <param name="list"></param>
        public void AddRange(IEnumerable<EntityField> list)
        {
            // Each field goes through Add, so a duplicate throws partway through the range and the
            // fields before it stay added.
            foreach (EntityField p in list)
                this.Add(p);
        }


        /// <summary>
        /// Given a Data Source and Table Name, create
        /// an entityfield list from the columns
        /// in that table.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static EntityFieldList FromDBTable(string dataSourceName, string tableName)
        {
            EntityAdminDataAccess ds = new EntityAdminDataAccess(dataSourceName);
            return ds.GetEntityFieldsFromDatabaseTable(tableName);
        }

        /// <summary>
        /// Given two entity field lists (primary and other), return the 
        /// 'difference' of this list.
        ///   - Fields that are in the other list but not this list, will have maintenance mode Drop
        ///   - Fields that are in this list but not the other list will have maintenance mode Add
        ///   - Fields that are in both lists will have maintenance mode Update (assuming different)
        /// </summary>
        /// <param name="otherList">Other field list (e.g., actual database table fields)</param>
        /// <param name="ignoreNonPersistedTransients">Skip transient fields that are not persisted</param>
        /// <returns></returns>
        public EntityFieldList CreateDifferencesList(EntityFieldList otherList, bool ignoreNonPersistedTransients)
        {
            // The result has its name index on, so a name that appears twice in it throws.
            EntityFieldList differences = new EntityFieldList();

            // Step 1 - Find fields that are in this list, but not in the other list.
            //          They will get maintenance mode = set to Add.
            foreach (EntityField p in this)
            {
                // A field that is transient but not persisted has no column, so it is left out of
                // the comparison when asked.
                if (ignoreNonPersistedTransients == true &&
                    p.IsTransient == true && p.IsPersistentTransient == false)
                    continue;

                // If the exact name is not found, the upper-case name is tried as a second
                // attempt.
                EntityField targetField = otherList.Find(p.ColumnName);
                if (targetField == null)
                    targetField = otherList.Find(p.ColumnName.ToUpper());

                // If the target field is a non-persisted transient, we can bypass it.
                if (ignoreNonPersistedTransients == true &&
                    targetField != null &&
                    targetField.IsTransient == true && targetField.IsPersistentTransient == false)
                    continue;

                if (targetField != null)
                {
                    // Long_Text fields take the table's length before comparing, so a length
                    // mismatch alone never marks them for Update. This writes to the field held in
                    // this list, not to a copy.
                    if (p.DataType == Common.EntityFieldType.Long_Text)
                        p.Length = targetField.Length;

                    // A field that exists on both sides is listed only when its type or length
                    // differs. A field that matches on both adds no entry.
                    if (p.DataType != targetField.DataType || p.Length != targetField.Length)
                    {
                        // An Update entry is the same field object held in this list, so its
                        // MaintenanceMode is also set here. Add and Drop entries are new objects
                        // built from ToElement.
                        p.MaintenanceMode = EntityField.FieldMaintenanceMode.Update;
                        differences.Add(p);
                    }
                }
                else
                {
                    // The field is rebuilt from its element, so setting Add on it leaves the
                    // original field's MaintenanceMode unchanged.
                    EntityField addField = new EntityField(p.ToElement());
                    addField.MaintenanceMode = EntityField.FieldMaintenanceMode.Add;
                    differences.Add(addField);
                }
            }

            // Step 2 - Find fields that are in the other list, but not in this list.
            //          They will get maintenance mode = set to Drop
            foreach (EntityField p in otherList)
            {
                if (ignoreNonPersistedTransients == true &&
                    p.IsTransient == true && p.IsPersistentTransient == false)
                    continue;

                // We do NOT INCLUDE PRIMARY KEYS on this additional drop list.  If the primary key (ID)
                // is missing from the table, we want it to remain missing!  By doing this,
                // it allows us to update entities to non-table values (e.g., when a table is
                // dropped from the database and has no corresponding table metadata information).
                if (p.IsPrimary == true)
                    continue;

                // If the exact name is not found, the lower-case name is tried before the column
                // is treated as having no field.
                EntityField matchField = this.Find(p.ColumnName);

                if (matchField == null)
                    matchField = this.Find(p.ColumnName.ToLowerInvariant());

                if (matchField == null)
                {
                    // The field is rebuilt from its element, so setting Drop on it leaves the
                    // field in the other list unchanged.
                    EntityField dropField = new EntityField(p.ToElement());
                    dropField.MaintenanceMode = EntityField.FieldMaintenanceMode.Drop;
                    differences.Add(dropField);
                }

            }

            return differences;
        }


        /// <summary>
        /// Create a list of field differences when transient non-persisted fields are ignored
        /// by default.
        /// </summary>
        /// <param name="otherList"></param>
        /// <returns></returns>
        public EntityFieldList CreateDifferencesList(EntityFieldList otherList)
        {
            // Transient fields that are not persisted are skipped on both sides.
            return CreateDifferencesList(otherList, true);
        }

    }
}
