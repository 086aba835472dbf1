namespace Meldanix.Unity.UnityForm
{
    using System;
    using System.ComponentModel;
    using System.Xml;

    /// <summary>
    /// Contains the list of form fields.
    /// </summary>
    public sealed class FieldDefinitionList : SearchableIndexedList<FieldDefinition>
    {
        /// <summary>
        /// All nested table field definitions.
        /// </summary>
        private readonly NestedTableDefinitionList _nestedTableFieldDefinitions = new NestedTableDefinitionList();

        /// <summary>
        /// All repeater field definitions.
        /// </summary>
        private readonly RepeaterDefinitionList _repeaterFieldDefinitions = new RepeaterDefinitionList();

        /// <summary>
        /// All value field definitions.
        /// </summary>
        private readonly ValueFieldDefinitionList _valueFieldDefinitions = new ValueFieldDefinitionList();

        /// <summary>
        /// The old field definitions for backwards compatibility.
        /// </summary>
        private FieldDefinitionList _oldFieldDefinitions;

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldDefinitionList"/> class.
        /// </summary>
        internal FieldDefinitionList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldDefinitionList"/> class.
        /// </summary>
        /// <param name="valueFieldDefinitionList">The value field definition list.</param>
        /// <param name="repeaterDefinitionList">The repeater definition list.</param>
        /// <param name="nestedTableDefinitionList">The nested table definition list.</param>
        internal FieldDefinitionList(
            ValueFieldDefinitionList valueFieldDefinitionList,
            RepeaterDefinitionList repeaterDefinitionList,
            NestedTableDefinitionList nestedTableDefinitionList)
        {
            // Items are added in this order: value fields, then repeaters, then nested tables.
            // Enumeration order follows it.
            foreach (var d in valueFieldDefinitionList)
            {
                Add(d);
            }

            // No null check is made here, so the value and repeater lists must not be null. Only
            // the nested table list may be null.
            foreach (var d in repeaterDefinitionList)
            {
                Add(d);
            }
            if (nestedTableDefinitionList != null)
            {
                foreach (var d in nestedTableDefinitionList)
                {
                    Add(d);
                }
            }
        }

        /// <summary>
        /// Gets the nested table definitions in the definition list.
        /// </summary>
        /// <value>The nested table definitions.</value>
        public NestedTableDefinitionList NestedTableDefinitions
        {
            get
            {
                // The cached list is cleared and filled again on every get. A reference a caller
                // holds changes on the next access, and enumerating it while reading this property
                // again breaks.
                _nestedTableFieldDefinitions.Clear();

                // The variable is named repeater, but it holds NestedTableDefinition entries.
                foreach (var @field in this)
                {
                    var repeater = @field as NestedTableDefinition;
                    if (repeater != null)
                    {
                        _nestedTableFieldDefinitions.Add(repeater);
                    }
                }

                return _nestedTableFieldDefinitions;
            }
        }

        /// <summary>
        /// Gets the repeater definitions in the definition list.
        /// </summary>
        /// <value>The repeater definitions.</value>
        public RepeaterDefinitionList RepeaterDefinitions
        {
            get
            {
                // The list is rebuilt on each access, as with NestedTableDefinitions, so earlier
                // returned references are refreshed as well.
                _repeaterFieldDefinitions.Clear();

                foreach (var @field in this)
                {
                    var repeater = @field as RepeaterDefinition;
                    if (repeater != null)
                    {
                        _repeaterFieldDefinitions.Add(repeater);
                    }
                }

                return _repeaterFieldDefinitions;
            }
        }

        /// <summary>
        /// Gets the value field definitions in the definition list.
        /// </summary>
        /// <value>The value field definitions.</value>
        public ValueFieldDefinitionList ValueFieldDefinitions
        {
            get
            {
                // The list is rebuilt on each access, and the same instance is returned each time.
                _valueFieldDefinitions.Clear();

                foreach (var @field in this)
                {
                    if (@field is ValueFieldDefinition)
                    {
                        _valueFieldDefinitions.Add(@field as ValueFieldDefinition);
                    }
                }

                return _valueFieldDefinitions;
            }
        }

        /// <summary>
        /// Gets the old field definitions.
        /// </summary>
        /// <remarks>Left in for backwards compatibility.</remarks>
        internal FieldDefinitionList OldFieldDefinitions
        {
            get
            {
                if (_oldFieldDefinitions == null)
                {
                    _oldFieldDefinitions = new FieldDefinitionList();
                }
                else
                {
                    // The list is reused and refilled each time, not replaced, so callers share a
                    // single instance.
                    _oldFieldDefinitions.Clear();
                }

                // The ValueFieldDefinitions getter rebuilds its own cached list while this loop
                // runs over it.
                foreach (ValueFieldDefinition valueField in ValueFieldDefinitions)
                {
                    _oldFieldDefinitions.Add(valueField);
                }

                return _oldFieldDefinitions;
            }
        }

        /// <summary>
        /// Finds all form fields that match the specified field source.
        /// </summary>
        /// <param name="fieldSource">The field source.</param>
        /// <returns>All field definitions that match the field source.</returns>
        [Obsolete(@"Use ValueFieldDefinitions and RepeaterDefinitions properties.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FieldDefinitionList Find(FieldSource fieldSource)
        {
            var retList = new FieldDefinitionList();

            // This compares through the obsolete Source property, so any definition without a
            // stored source matches FieldSource.Xml.
            foreach (var definition in FindAll((f) => f.Source == fieldSource))
            {
                retList.Add(definition);
            }

            return retList;
        }

        /// <summary>
        /// Finds the Xml field with the specified name.
        /// </summary>
        /// <param name="name">The search name.</param>
        /// <param name="includeRepeaterDefinitions">if set to <see langword="true"/> drill down into repeater definitions to find the field.</param>
        /// <returns>The field if a match was found, <see langword="null"/> otherwise.</returns>
        public FieldDefinition Find(string name, bool includeRepeaterDefinitions)
        {
            // Top-level names are searched first, so a top-level field hides a repeater field of
            // the same name.
            var returnValue = Find(name);

            if (returnValue == null && includeRepeaterDefinitions)
            {
                // Repeaters are searched in list order, and the first repeater holding the name
                // wins.
                foreach (RepeaterDefinition repeaterDefinition in RepeaterDefinitions)
                {
                    returnValue = repeaterDefinition.AllFieldDefinitions.Find(name);
                    if (returnValue != null)
                    {
                        // A match was found.
                        break;
                    }
                }
            }

            return returnValue;
        }
    }
}
