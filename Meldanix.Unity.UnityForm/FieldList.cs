/*
 * Holds value fields, repeaters and nested tables together and derives filtered views of them on
 * demand. Each view property keeps one list instance, and every read clears and refills it from
 * the current contents, so a reference a caller kept earlier changes with later reads. Find
 * matches definitions by name and falls back to the repeater that owns a matching inner field
 * definition. Clone copies each field member-wise into a new list.
 */
namespace Meldanix.Unity.UnityForm
{
    /// <summary>
    /// A SearchableList of <see cref="Field" /> objects.
    /// </summary>
    public sealed class FieldList : SearchableIndexedList<Field>
    {
        /// <summary>
        /// Created on the first read of OldFields and reused after that.
        /// </summary>
        private FieldList _oldFields;
        private readonly RepeaterList _oldRepeaterFields = new RepeaterList();
        private RepeaterList _repeaterFields = new RepeaterList();
        private ValueFieldList _valueFields = new ValueFieldList();
        private NestedTableList _nestedTableFields = new NestedTableList();

        /// <summary>
        /// A list of all nested table fields in this field list.
        /// </summary>
        public NestedTableList NestedTableFields
        {
            // Rebuilt on every read: the cached list is emptied, then each NestedTable in this
            // list is added in enumeration order.
            get
            {
                _nestedTableFields.Clear();

                foreach (Field @field in this)
                {
                    if (@field is NestedTable nestedTable)
                    {
                        _nestedTableFields.Add(nestedTable);
                    }
                }

                return _nestedTableFields;
            }
            // The assigned list becomes the instance that the next read clears and refills, so its
            // previous contents do not survive a read.
            internal set
            {
                _nestedTableFields = value;
            }
        }

        /// <summary>
        /// FieldList containing only repeater fields
        /// </summary>
        public RepeaterList RepeaterFields
        {
            // Same clear-and-refill pattern as NestedTableFields, keeping only Repeater entries.
            get
            {
                _repeaterFields.Clear();
                foreach (Field @field in this)
                {
                    if (@field is Repeater)
                    {
                        _repeaterFields.Add(@field as Repeater);
                    }
                }
                return _repeaterFields;
            }
            internal set { _repeaterFields = value; }
        }

        /// <summary>
        /// A list of all value fields in this field list.
        /// </summary>
        public ValueFieldList ValueFields
        {
            get
            {
                _valueFields.Clear();
                foreach (Field @field in this)
                {
                    if (@field is ValueField)
                    {
                        _valueFields.Add(@field as ValueField);
                    }
                }
                return _valueFields;
            }
            internal set { _valueFields = value; }
        }

        /// <summary>
        /// Lists fields whose definition has an InternalSource equal to Old. A field whose
        /// InternalSource is null is skipped rather than compared.
        /// </summary>
        internal FieldList OldFields
        {
            get
            {
                if (_oldFields == null)
                {
                    _oldFields = new FieldList();
                }
                _oldFields.Clear();
#pragma warning disable CS0618 // Type or member is obsolete, InternalSource and FieldSource are noted as obsolete, but only for end developer consumption
                foreach (Field @field in this)
                {
                    if (@field.FieldDefinition.InternalSource is not null)
                    {
                        if (@field.FieldDefinition.InternalSource.Value == InternalFieldSource.Old)
                        {
                            _oldFields.Add(@field);
                        }
                    }
                }
#pragma warning restore CS0618 // Type or member is obsolete
                return _oldFields;
            }
        }

        /// <summary>
        /// Same filter as OldFields, narrowed to repeaters; the readonly backing list means every
        /// read returns the same instance.
        /// </summary>
        internal RepeaterList OldRepeaterFields
        {
            get
            {
                _oldRepeaterFields.Clear();
#pragma warning disable CS0618 // Type or member is obsolete, InternalSource and FieldSource are noted as obsolete, but only for end developer consumption
                foreach (Field @field in this)
                {
                    if (@field is Repeater repeater)
                    {
                        if (repeater.FieldDefinition.InternalSource is not null)
                        {
                            if (repeater.FieldDefinition.InternalSource.Value == InternalFieldSource.Old)
                            {
                                _oldRepeaterFields.Add(repeater);
                            }
                        }
                    }
                }
#pragma warning restore CS0618 // Type or member is obsolete
                return _oldRepeaterFields;
            }
        }

        internal FieldList() { }

        internal FieldList(ValueFieldList valueFields)
        {
            foreach (ValueField valueField in valueFields)
            {
                Add(valueField);
            }
        }

        /// <summary>
        /// Fields are added in three blocks: value fields, then repeaters, then nested tables. This
        /// order is the enumeration order Find walks, so it decides which entry wins when names
        /// repeat.
        /// </summary>
        internal FieldList(ValueFieldList valueFields, RepeaterList repeaterFieldList,
            NestedTableList nestedTableFieldList)
        {
            foreach (ValueField valueField in valueFields)
            {
                Add(valueField);
            }

            foreach (Repeater repeater in repeaterFieldList)
            {
                Add(repeater);
            }

            foreach (NestedTable nestedTable in nestedTableFieldList)
            {
                Add(nestedTable);
            }
        }

        /// <summary>
        /// Compares names with string.Compare, which is case-sensitive. A direct match on any field
        /// is returned first. Only when no top-level field matches are repeaters searched, and then
        /// the repeater itself is returned. Example: for a repeater "Lines" whose definition holds
        /// "Qty", Find on a definition named "Qty" returns the Lines repeater.
        /// </summary>
        public Field Find(FieldDefinition definition)
        {
            if (definition == null) throw ArgumentExceptions.ObjectNull("definition");

            RepeaterList repeatersToCheck = new RepeaterList();
            foreach (Field field in this)
            {
                if (string.Compare(field.FieldDefinition.Name, definition.Name) == 0)
                {
                    return field;
                }
                if (field is Repeater repeater)
                {
                    repeatersToCheck.Add(repeater);
                }
            }

            // Repeaters are checked in the order they were met, so the first repeater whose
            // AllFieldDefinitions contains the name wins.
            foreach (Repeater repeater in repeatersToCheck)
            {
                foreach (FieldDefinition fieldDefinition in repeater.FieldDefinition.AllFieldDefinitions)
                {
                    if (string.Compare(fieldDefinition.Name, definition.Name) == 0)
                        return repeater;
                }
            }

            return null;
        }

        /// <summary>
        /// Each entry goes through Field.Clone, a MemberwiseClone, so references held by a field,
        /// such as its FieldDefinition, are shared with the original.
        /// </summary>
        internal FieldList Clone()
        {
            FieldList clone = new FieldList();
            foreach (Field field in this)
            {
                clone.Add(field.Clone());
            }
            return clone;
        }
    }
}
