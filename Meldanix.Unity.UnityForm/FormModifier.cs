namespace Meldanix.Unity.UnityForm
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Meldanix.Unity.UnityForm.Services;

    /// <summary>
    /// Used to modify or add form information for a certain document.
    /// </summary>
    public class FormModifier : UnityObject, IUnityModifier, IFieldValueModifier
    {
        /// <summary>
        /// The form instance.
        /// </summary>
        private readonly Form _formInstance;

        /// <summary>
        /// Flag for detecting if the changes are already applied.  Changes cannot be
        /// added after the changes are applied.
        /// </summary>
        private bool _isApplied;

        /// <summary>
        /// Repeater item IDs.
        /// </summary>
        private readonly Dictionary<string, long> _repeaterItemIDs = new Dictionary<string, long>();

        /// <summary>
        /// List of changes to be submitted.
        /// </summary>
        internal FieldList FieldChangesList { get; } = new FieldList();

        /// <summary>
        /// Nested table changes sub dictionary keyed on top table.
        /// </summary>
        internal NestedTableChanges NestedTableChangesList { get; } = new NestedTableChanges();

        /// <summary>
        /// Repeater changes sub dictionary keyed on repeater name.
        /// </summary>
        internal RepeaterChanges RepeaterChangesList { get; } = new RepeaterChanges();

        /// <summary>
        /// The constructor reads AllFields, so building a modifier loads the form data when it is
        /// not loaded yet.
        /// </summary>
        internal FormModifier(Application application, Form formInstance)
            : base(application)
        {
            _formInstance = formInstance;

            // iterate through whole collection and create dictionary with name of repeater and value of largest number of ID in current repeater items
            foreach (Repeater formInstanceRepeaterField in formInstance.AllFields.RepeaterFields)
            {
                // A repeater with no items starts new IDs at 0.
                long maxRepeaterItemID = 0;

                if (formInstanceRepeaterField.RepeaterItems.Count > 0)
                {
                    // The next ID is taken from the last item plus one, for example 7 when the
                    // last item's ID is 6. This assumes the items are in ascending ID order.
                    maxRepeaterItemID = formInstanceRepeaterField.RepeaterItems[formInstanceRepeaterField.RepeaterItems.Count - 1].ID + 1;
                }

                // Add throws if two repeaters share a definition name.
                _repeaterItemIDs.Add(
                    formInstanceRepeaterField.FieldDefinition.Name,
                    maxRepeaterItemID);
            }
        }

        /// <summary>
        /// Adds a child table item to the item.
        /// </summary>
        /// <remarks>
        /// Use this method when a child table of a new item has a child table.
        /// </remarks>
        /// <param name="childTable">The child table.</param>
        /// <param name="childItem">The child item.</param>
        public void AddChildNestedTableItem(NestedTable childTable, EditableNestedTableItem childItem)
        {
            if (childTable == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(childTable));
            }

            if (childItem == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(childItem));
            }

            // This overload runs the same validation as other item changes. The change is filed
            // under childTable.ParentItem.
            addNestedTableItemChange(childTable, childItem.ChangeItem, Action.Add);
        }

        /// <summary>
        /// Adds the child table item to the item.
        /// </summary>
        /// <param name="parentItem">The existing parent item.</param>
        /// <param name="childItem">The child item.</param>
        public void AddChildNestedTableItem(EditableNestedTableItem parentItem, EditableNestedTableItem childItem)
        {
            if (parentItem == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(parentItem));
            }

            if (childItem == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(childItem));
            }

            NestedTableItem parentChangeItem = parentItem.ChangeItem;
            // The parent's definition must be among the template's nested table definitions,
            // matched by name.
            NestedTableDefinition parentItemDefinitionFromForm = _formInstance.FormTemplate.AllFieldDefinitions.NestedTableDefinitions.Find(parentChangeItem.Definition.Name);

            if (parentItemDefinitionFromForm == null)
            {
                throw new InvalidOperationException("The specified parent nested table item is not valid for a top table item on the form template.");
            }

            NestedTableItemChanges existingItemChanges = NestedTableChangesList.Find(parentItemDefinitionFromForm.Name);
            // A parent change must already be recorded for this table, whether it was added
            // earlier through AddParentNestedTableItem or another call.
            if (existingItemChanges == null || existingItemChanges.Changes.Count == 0)
            {
                throw new InvalidOperationException("Child items cannot be added to a nested table without parent items.");
            }

            bool itemExists = false;
            foreach (NestedTableItemChange existingParentItemChange in existingItemChanges.Changes)
            {
                // The parent is matched by reference to its ChangeItem, not by ID, so the same
                // EditableNestedTableItem passed earlier must be used.
                if (existingParentItemChange.NestedTableItem == parentChangeItem)
                {
                    // This call skips validateChangesNotApplied and validateNestedTableItem.
                    // SubTableChanges is null when the parent definition has no child table, and
                    // then this line throws NullReferenceException.
                    existingParentItemChange.SubTableChanges.AddChange(
                        new NestedTableItemChange(
                            Action.Add,
                            childItem.ChangeItem));
                    itemExists = true;
                    break;
                }
            }

            if (!itemExists)
            {
                throw new InvalidOperationException("The parent nested table item must be added before child items can be added to it.");
            }
        }

        /// <summary>
        /// Adds the parent nested table item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void AddParentNestedTableItem(EditableNestedTableItem item)
        {
            if (item == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(item));
            }

            NestedTableItem changeItem = item.ChangeItem;
            // The table is looked up by the original item's definition name, while validation uses
            // the change item.
            var tableName = item.OriginalItem.Definition.Name;

            // Get the table instance on the form by the item's table name
            NestedTable changeItemTableInstance = _formInstance.AllFields.NestedTableFields.Find(tableName);

            // Once changes are applied, this throws before any lookup result is used. If the table
            // name is not found, changeItemTableInstance is null and validation fails on it.
            validateChangesNotApplied();
            validateNestedTableItem(_formInstance, changeItem, Action.Add, changeItemTableInstance);

            // This runs validation a second time through addNestedTableItemChange.
            addNestedTableItemChange(changeItemTableInstance, changeItem, Action.Add);
        }

        /// <summary>
        /// Adds a new repeater item that does not yet exist in the repeater.
        /// </summary>
        /// <param name="editableRepeaterItem">Repeater item to be added.</param>
        public void AddRepeaterItem(EditableRepeaterItem editableRepeaterItem)
        {
            if (editableRepeaterItem == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(editableRepeaterItem));
            }

            // A new item must still carry ID -1. Its real ID is assigned below.
            if (editableRepeaterItem.ChangeItem.ID != -1)
            {
                throw new InvalidOperationException(
                    "Cannot add existing repeater item. Use UpdateRepeaterItem to update fields in a repeater item.");
            }

            var repeaterName = editableRepeaterItem.ChangeItem.Definition.Name;

            long repeaterItemID;
            // If the repeater name is not in the form instance, the call silently does nothing: no
            // ID is assigned and no change is recorded.
            if (_repeaterItemIDs.TryGetValue(repeaterName, out repeaterItemID))
            {
                // The ID is written to the item before the change is added. If validation throws,
                // the item keeps this ID while the counter does not advance.
                editableRepeaterItem.ChangeItem.ID = repeaterItemID;
                addRepeaterItemChange(
                    editableRepeaterItem.ChangeItem,
                    Action.Add);
                // The counter moves on only after a successful add, so each added item in a
                // session gets a distinct ID.
                _repeaterItemIDs[repeaterName] = repeaterItemID + 1;
            }
        }

        /// <summary>
        /// Clears the field value.
        /// </summary>
        /// <param name="field">The field.</param>
        public void ClearFieldValue(Field field)
        {
            // clearFieldValue changes the passed field in place, because it calls ClearValue on
            // it.
            clearFieldValue(field);
        }

        /// <summary>
        /// Removes the specified nested table item from its table.  Will throw exception on applying changes if item is invalid.
        /// </summary>
        /// <param name="item">Unity Form item.</param>
        public void RemoveNestedTableItem(NestedTableItem item)
        {
            if (item == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(item));
            }

            // Only item.ParentTable is used, so an item that has no parent table fails the null
            // check for the table.
            addNestedTableItemChange(item.ParentTable, item, Action.Remove);
        }

        /// <summary>
        /// Removes the specified repeater item.  Will throw exception on applying changes if repeater item is invalid.
        /// </summary>
        /// <param name="repeaterItem">Repeater item.</param>
        public void RemoveRepeaterItem(RepeaterItem repeaterItem)
        {
            // A null item is rejected in addRepeaterItemChange.
            addRepeaterItemChange(repeaterItem, Action.Remove);
        }

        /// <summary>
        ///   Sets the value of a particular field to be indexed.
        /// </summary>
        /// <param name="field"> Field to be indexed. </param>
        public void SetFieldValue(Field field)
        {
            if (field == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(field));
            }

            // Only the definition name is checked against the template. The field object itself is
            // queued as given.
            validateFieldDefinitionExistsInFormTemplate(field.FieldDefinition.Name);
            validateIsValueFieldDefinition(field.FieldDefinition);

            setFieldValue(field);
        }

        /// <summary>
        /// Updates existing nested table item with new values.
        /// </summary>
        /// <param name="item">Nested Table item.</param>
        public void UpdateNestedTableItem(EditableNestedTableItem item)
        {
            if (item == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(item));
            }

            // Updates are filed under the change item's parent table, which has to be set.
            addNestedTableItemChange(item.ChangeItem.ParentTable, item.ChangeItem, Action.Update);
        }

        /// <summary>
        /// Updates existing repeater item with new values.
        /// </summary>
        /// <param name="editableRepeaterItem">Repeater item.</param>
        public void UpdateRepeaterItem(EditableRepeaterItem editableRepeaterItem)
        {
            if (editableRepeaterItem == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(editableRepeaterItem));
            }

            addRepeaterItemChange(editableRepeaterItem.ChangeItem, Action.Update);
        }

        /// <summary>
        /// Clears the specified Field's value.
        /// </summary>
        /// <param name="fieldName">Field to clear.</param>
        public void ClearFieldValue(string fieldName)
        {
            // Unlike the SetFieldValue(string, ...) overloads, this checks the form instance, not
            // the template, and clears the instance field in place.
            if (string.IsNullOrEmpty(fieldName))
            {
                throw ArgumentExceptions.StringNullOrEmpty(nameof(fieldName), fieldName);
            }

            var field = validateFieldExistsInFormInstance(fieldName);
            clearFieldValue(field);
        }

        /// <summary>
        ///   Sets the value of a particular field to be indexed.
        /// </summary>
        /// <param name="fieldName"> The name of the field to index. </param>
        /// <param name="value"> The field's value. </param>
        public void SetFieldValue(string fieldName, string value)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                throw ArgumentExceptions.StringNullOrEmpty(nameof(fieldName), fieldName);
            }

            FieldDefinition fd = validateFieldDefinitionExistsInFormTemplate(fieldName);
            ValueFieldDefinition vfd = validateIsValueFieldDefinition(fd);

            // The value is turned into a field by the template's definition, and CreateField may
            // reject a value of the wrong type.
            setFieldValue(vfd.CreateField(value));
        }

        /// <summary>
        ///   Sets the value of a particular field to be indexed.
        /// </summary>
        /// <param name="fieldName"> The name of the field to index. </param>
        /// <param name="value"> The field's value. </param>
        public void SetFieldValue(string fieldName, decimal value)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                throw ArgumentExceptions.StringNullOrEmpty(nameof(fieldName), fieldName);
            }

            FieldDefinition fd = validateFieldDefinitionExistsInFormTemplate(fieldName);
            ValueFieldDefinition vfd = validateIsValueFieldDefinition(fd);

            setFieldValue(vfd.CreateField(value));
        }


        /// <summary>
        ///   Sets the value of a particular field to be indexed.
        /// </summary>
        /// <param name="fieldName"> The name of the field to index. </param>
        /// <param name="value"> The field's value. </param>
        public void SetFieldValue(string fieldName, double value)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                throw ArgumentExceptions.StringNullOrEmpty(nameof(fieldName), fieldName);
            }

            FieldDefinition fd = validateFieldDefinitionExistsInFormTemplate(fieldName);
            ValueFieldDefinition vfd = validateIsValueFieldDefinition(fd);

            setFieldValue(vfd.CreateField(value));
        }

        /// <summary>
        ///   Sets the value of a particular field to be indexed.
        /// </summary>
        /// <param name="fieldName"> The name of the field to index. </param>
        /// <param name="value"> The field's value. </param>
        public void SetFieldValue(string fieldName, DateTime value)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                throw ArgumentExceptions.StringNullOrEmpty(nameof(fieldName), fieldName);
            }

            FieldDefinition fd = validateFieldDefinitionExistsInFormTemplate(fieldName);
            ValueFieldDefinition vfd = validateIsValueFieldDefinition(fd);

            setFieldValue(vfd.CreateField(value));
        }

        /// <summary>
        ///   Sets the value of a particular field to be indexed.
        /// </summary>
        /// <param name="fieldName"> The name of the field to index. </param>
        /// <param name="value"> The field's value. </param>
        public void SetFieldValue(string fieldName, long value)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                throw ArgumentExceptions.StringNullOrEmpty(nameof(fieldName), fieldName);
            }

            FieldDefinition fd = validateFieldDefinitionExistsInFormTemplate(fieldName);
            ValueFieldDefinition vfd = validateIsValueFieldDefinition(fd);

            setFieldValue(vfd.CreateField(value));
        }

        /// <summary>
        ///   Submit changes made to form with this instance of <see cref = "FormModifier" /> .
        /// </summary>
        public virtual void ApplyChanges()
        {
            validateChangesNotApplied();

            // Everything queued is sent in a single service call. If it throws, the modifier stays
            // unapplied and the cached form data stays in place.
            Application.CoreContext.UnityFormServiceAccess.ApplyUnityFormChanges(_formInstance, FieldChangesList, RepeaterChangesList, NestedTableChangesList);
            // Cached data is dropped so that later reads show the applied state. The flag is set
            // last, so a failed call can be retried.
            _formInstance.ClearFormData();
            _isApplied = true;
        }

        /// <summary>
        /// This throws InvalidOperationException if the item does not fit the template, the table
        /// instance or the chosen action.
        /// </summary>
        private static void validateNestedTableItem(
            Form form,
            NestedTableItem changeItem,
            Action action,
            NestedTable tableInstance)
        {
            // Nested table item can be added to a new or existing root table
            // This is to validate the nested table item that exist in the parent items
            NestedTableDefinition tableTopDefinition = tableInstance.FieldDefinition.GetTopTableDefinition();

            NestedTable parentTable = changeItem.ParentTable;
            if (parentTable != null)
            {
                // Validate ParentItem identifies a parent table on the Form Template
                NestedTableDefinition parentTableDefinition = parentTable.FieldDefinition.GetTopTableDefinition();

                // Root tables must match
                if (tableTopDefinition.Name != parentTableDefinition.Name)
                {
                    throw new InvalidOperationException("The specified root table for the item and table do not match.");
                }

                // Verify the Form Template exist

                if (form.FormTemplate.AllFieldDefinitions.NestedTableDefinitions
                        .Find(parentTableDefinition.Name) == null)
                {
                    throw new InvalidOperationException("The specified item's table does not exist on the template definition");
                }
            }

            // A child table must hang under an existing item. Only top tables can stand without a
            // ParentItem.
            if (!changeItem.Definition.IsTopTable() && tableInstance.ParentItem == null)
            {
                throw new InvalidOperationException(
                    "The child table specified does not belong to an existing table item.");
            }

            // Need to use the new table instance name, old fd name may not be valid anymore
            var itemTableName = tableInstance.FieldDefinition.Name;

            // Validate form template has the Nested table
            if (form.FormTemplate.AllFieldDefinitions.NestedTableDefinitions.Find(tableTopDefinition.Name) == null)
            {
                throw new InvalidOperationException("The specified table does not exist on the template definition");
            }

            // The item is looked up by ID. For Add, a new item's ID must not match any existing
            // row.
            NestedTableItem existingItem = tableInstance.NestedTableItems.Find(changeItem.ID);

            if (action == Action.Update || action == Action.Remove)
            {
                // Validate the item being updated currently exist in the table instance
                if (existingItem == null)
                {
                    throw new InvalidOperationException(string.Format(
                        "The Nested Table Item {0} you are attempting to {1} is not part of the Nested Table {2}.",
                        changeItem.ID, action, itemTableName));
                }
            }
            else
            {
                if (existingItem != null)
                {
                    throw new InvalidOperationException($"Nested Table item {changeItem.ID} is already part of the Nested Table.");
                }
            }
            
            // Validate all the fields being updated exist in the table of the item being updated
            foreach (Field f in changeItem.AllFields)
            {
                // Each field name must belong to the table instance's definition, not to the
                // change item's own definition.
                if (tableInstance.FieldDefinition.AllFieldDefinitions.Find(f.FieldDefinition.Name) == null)
                {
                    throw new InvalidOperationException(string.Format(
                        "Field {0} does not exist in Nested Table template for {1}.",
                        f.FieldDefinition.Name,
                        itemTableName));
                }
            }
        }


        /// <summary>
        /// Add the action and the nested table item to the items.
        /// </summary>
        /// <param name="table">The instance containing the table.</param>
        /// <param name="item">The instance containing the item.</param>
        /// <param name="action">The action to be performed against the item.</param>
        private void addNestedTableItemChange(NestedTable table, NestedTableItem item, Action action)
        {
            if (table == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(table));
            }

            if (item == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(item));
            }

            validateChangesNotApplied();

            validateNestedTableItem(_formInstance, item, action, table);

            // Changes are grouped by the table's parent item. A null parent means a top table,
            // which is keyed by the item's definition name.
            NestedTableChangesList.AddNestedTableItemChange(table.ParentItem, item.Definition.Name, new NestedTableItemChange(action, item));
        }

        /// <summary>
        ///   Add the action and the repeater item to the items.
        /// </summary>
        /// <param name="repeaterItem"> Form instance containing the repeater item </param>
        /// <param name="action"> Action to be performed against the item </param>
        private void addRepeaterItemChange(RepeaterItem repeaterItem, Action action)
        {
            if (repeaterItem == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(repeaterItem));
            }

            validateChangesNotApplied();
            validateRepeaterItem(repeaterItem, action);

            RepeaterChangesList.AddRepeaterItemChange(repeaterItem.Definition.Name, new RepeaterItemChange(action, repeaterItem));
        }

        /// <summary>
        ///   Used to change the value of a field in the modifier designated field dictionary.
        /// </summary>
        /// <param name="field"> Field object. </param>
        private void changeField(Field field)
        {
            // Only one pending change is kept per field name, and a later set or clear replaces
            // the earlier one. Order in the list follows the most recent change.
            Field existingField = FieldChangesList.Find((f) => f.FieldDefinition.Name == field.FieldDefinition.Name);
            if (existingField != null)
            {
                FieldChangesList.Remove(existingField);
            }

            FieldChangesList.Add(field);
        }

        /// <summary>
        /// Main logic for clearing a field value.
        /// </summary>
        /// <param name="field"> Field to clear. </param>
        private void clearFieldValue(Field field)
        {
            if (field == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(field));
            }

            validateChangesNotApplied();

            // This changes the caller's field object; it is not cleared on a copy.
            field.ClearValue();
            changeField(field);
        }

        /// <summary>
        ///   Set the value of a field in the modifier for update.
        /// </summary>
        /// <param name="field"> Field object to be updated. </param>
        private void setFieldValue(Field field)
        {
            if (field == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(field));
            }

            validateChangesNotApplied();
            changeField(field);
        }

        /// <summary>
        ///   Check if the changes are already applied.  If changes are already applied, subsequent updates are not allowed.
        /// </summary>
        private void validateChangesNotApplied()
        {
            if (_isApplied)
            {
                throw new InvalidOperationException("Changes have already been applied using this FormModifier");
            }
        }

        /// <summary>
        /// Makes sure the field exist under the Form Template
        /// </summary>
        /// <param name="fieldName">Field definition name</param>
        /// <returns>The FieldDefinition if found</returns>
        private FieldDefinition validateFieldDefinitionExistsInFormTemplate(string fieldName)
        {
            var fd = _formInstance.FormTemplate.AllFieldDefinitions.Find(fieldName);

            if (fd == null)
            {
                throw new InvalidOperationException(string.Format("Field {0} does not exist in form template.", fieldName));
            }

            return fd;
        }

        /// <summary>
        /// Makes sure the field exist under the Form Instance
        /// </summary>
        /// <param name="fieldName">Field definition name</param>
        /// <returns>The Field if found</returns>
        private Field validateFieldExistsInFormInstance(string fieldName)
        {
            Field field = _formInstance.AllFields.Find(fieldName);

            if (field == null)
            {
                throw new InvalidOperationException(string.Format("Field {0} is not part of the form.", fieldName));
            }

            return field;
        }

        /// <summary>
        /// Makes sure the field definition is a value field definition.
        /// </summary>
        /// <param name="fieldDefinition">Field definition instance</param>
        /// <returns>Value field definition instance</returns>
        private ValueFieldDefinition validateIsValueFieldDefinition(FieldDefinition fieldDefinition)
        {
            // fieldDefinition must not be null. A null here gives a NullReferenceException when
            // the message is built.
            var value = fieldDefinition as ValueFieldDefinition;

            if (value == null)
            {
                throw new InvalidOperationException($"Field {fieldDefinition.Name} is not a value field.");
            }

            return value;
        }

        /// <summary>
        /// Validates the repeater item and action.
        /// </summary>
        /// <param name="repeaterItem">The repeater item that was added or changed.</param>
        /// <param name="action">The action done to the repeater item.</param>
        private void validateRepeaterItem(RepeaterItem repeaterItem, Action action)
        {
            string repeaterName = repeaterItem.Definition.Name;

            // If the repeater is not found on the form instance, all checks are skipped and the
            // change is still queued.
            var formInstanceRepeaterDefinition = _formInstance.AllFields.Find(repeaterName) as Repeater;
            if (formInstanceRepeaterDefinition != null)
            {
                // Validate that the item, if update or remove is part of the repeater template instance
                RepeaterItem existingItem = formInstanceRepeaterDefinition.RepeaterItems.Find(repeaterItem.ID);

                if (action == Action.Update || action == Action.Remove)
                {
                    if (existingItem == null)
                    {
                        throw new InvalidOperationException(
                            $"The Repeater Item {repeaterItem.ID} you are attempting to {action} is not part of the Repeater {repeaterName}.");
                    }
                }
                else
                {
                    if (existingItem != null)
                    {
                        throw new InvalidOperationException($"Repeater item {repeaterItem.ID} is already part of the repeater.");
                    }
                }

                // Validate form template has the repeater
                var formTemplateRepeaterDefinition =
                    _formInstance.FormTemplate.AllFieldDefinitions.Find(repeaterName) as RepeaterDefinition;

                if (formTemplateRepeaterDefinition == null)
                {
                    throw new InvalidOperationException($"Repeater {repeaterName} does not exist in form template.");
                }

                // Validate all the fields being updated exist in the repeater template instance
                foreach (Field f in repeaterItem.AllFields)
                {
                    // Field names are checked against the template's repeater definition, not the
                    // form instance's.
                    if (formTemplateRepeaterDefinition.AllFieldDefinitions.Find(f.FieldDefinition.Name) == null)
                    {
                        throw new InvalidOperationException(
                            $"Field {f.FieldDefinition.Name} does not exist in repeater template for {repeaterName}.");
                    }
                }
            }
        }

        /// <summary>
        /// Container class used to store data for nested table changes in the document.
        /// Key is the name of the top table in the changes list.
        /// Each item stores the ID of the rows changed and the action.
        /// </summary>
        internal class NestedTableChanges : SearchableIndexedList<NestedTableItemChanges>
        {
            /// <summary>
            /// Add the nested table item to the list of changes.
            /// </summary>
            /// <param name="parentItem">The parent item instance.</param>
            /// <param name="nestedTableName">The name of the Nested Table.</param>
            /// <param name="change">The change to be added to the Nested Table</param>
            internal void AddNestedTableItemChange(NestedTableItem parentItem, string nestedTableName, NestedTableItemChange change)
            {
                // A top-level change is keyed by the table name. Later changes to the same table
                // are added to one entry.
                if (parentItem == null)
                {
                    var existingItemChanges = Find(nestedTableName);
                    if (existingItemChanges == null)
                    {
                        existingItemChanges = new NestedTableItemChanges(nestedTableName, change);
                        Add(existingItemChanges);
                    }
                    else
                    {
                        existingItemChanges.AddChange(change);
                    }
                }
                else
                {
                    // A child change is keyed by the parent's definition name and attached to the
                    // parent's change object.
                    NestedTableItemChanges existingParentItemChanges = Find(parentItem.Definition.Name);

                    NestedTableItemChange existingItemChange = null;
                    if (existingParentItemChanges != null && existingParentItemChanges.Changes != null && existingParentItemChanges.Changes.Any())
                    {
                        foreach (NestedTableItemChange existingItemChangeEnumerated in
                            existingParentItemChanges.Changes)
                        {
                            // The parent change is matched by reference, so a different object
                            // with the same ID gets its own wrapper.
                            if (existingItemChangeEnumerated.NestedTableItem == parentItem)
                            {
                                existingItemChange = existingItemChangeEnumerated;
                                break;
                            }
                        }
                    }

                    if (existingItemChange == null)
                    {
                        // When the parent has no change of its own yet, it is wrapped in a
                        // SubTableAction change that only carries child changes.
                        existingItemChange = new NestedTableItemChange(
                            Action.SubTableAction, parentItem);
                    }

                    // SubTableChanges is null when the parent's definition has no child table
                    // definition, and then this line throws.
                    existingItemChange.SubTableChanges.AddChange(change);

                    if (existingParentItemChanges == null)
                    {
                        existingParentItemChanges =
                            new NestedTableItemChanges(
                                parentItem.Definition.Name,
                                existingItemChange);
                        Add(existingParentItemChanges);
                    }
                    else
                    {
                        // Only a newly created wrapper is appended. An existing Add/Update/Remove
                        // change on the parent already holds the child changes.
                        if (existingItemChange.Action == Action.SubTableAction &&
                            !existingParentItemChanges.Changes.Contains(existingItemChange))
                        {
                            existingParentItemChanges.AddChange(existingItemChange);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Internal class to store information on the nested table item change such as the action
        /// and the nested table item that was changed.
        /// </summary>
        internal class NestedTableItemChange
        {
            /// <summary>
            /// Gets the action made to the nested table item.
            /// </summary>
            internal Action Action { get; }

            /// <summary>
            /// Gets the nested table item that was changed.
            /// </summary>
            internal NestedTableItem NestedTableItem { get; }

            /// <summary>
            /// Gets or sets changes to the sub items of the NestedTableItem.
            /// </summary>
            internal NestedTableItemChanges SubTableChanges { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="NestedTableItemChange"/> class.
            /// </summary>
            /// <param name="action">The action.</param>
            /// <param name="item">The nested table item.</param>
            internal NestedTableItemChange(Action action, NestedTableItem item)
            {
                if (item == null)
                {
                    throw ArgumentExceptions.ObjectNull(nameof(item));
                }

                Action = action;
                NestedTableItem = item;

                // The child change list exists only when the definition has a child table. Callers
                // must allow for null otherwise.
                if (NestedTableItem.Definition.ChildTableDefinition != null)
                {
                    SubTableChanges = new NestedTableItemChanges(NestedTableItem.Definition.ChildTableDefinition.Name);
                }
            }
        }

        /// <summary>
        /// Internal class used to store each changes Nested Table Item Changes.
        /// The Name is the Key.
        /// </summary>
        internal class NestedTableItemChanges : IIndexedByName
        {
            /// <summary>
            /// List of changes.
            /// </summary>
            internal List<NestedTableItemChange> Changes { get; } = new List<NestedTableItemChange>();

            /// <summary>
            /// The name of the Nested Table.
            /// </summary>
            public string Name { get; }

            /// <summary>
            /// Initializes a new instance of the <see cref="NestedTableItemChanges"/> class.
            /// </summary>
            /// <param name="name">The name of the changed Nested Table.</param>
            internal NestedTableItemChanges(string name)
            {
                Name = name;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="NestedTableItemChanges"/> class.
            /// </summary>
            /// <param name="name">The name of the changed Nested Table.</param>
            /// <param name="change">The change, action and item based on the action.</param>
            internal NestedTableItemChanges(string name, NestedTableItemChange change)
            {
                Name = name;
                Changes.Add(change);
            }

            /// <summary>
            ///   Adds a Nested Table item change to the changes list.
            /// </summary>
            /// <param name="change">The change.</param>
            internal void AddChange(NestedTableItemChange change)
            {
                // if update/remove, reject if a change already exists for the ID
                if (change.Action == Action.Update || change.Action == Action.Remove)
                {
                    var id = change.NestedTableItem.ID;
                    // Items are matched by ID, so new items that share ID -1 or another value can
                    // clash on Update and Remove.
                    NestedTableItemChange existingChange = Changes.Find(c => c.NestedTableItem.ID == id);
                    // A SubTableAction wrapper does not block a later Update or Remove of the same
                    // item. Both are then kept.
                    if (existingChange != null && existingChange.Action != Action.SubTableAction)
                    {
                        throw new InvalidOperationException($"Change already exists for nested table item {id}. Only one change per transaction is allowed.");
                    }
                }

                // Add changes are never checked for duplicates.
                Changes.Add(change);
            }
        }

        /// <summary>
        /// Container class used to store data for repeater changes in the document.
        /// Key is the name of the repeater in the changes list.
        /// Each item stores the ID of the rows changed and the action.
        /// </summary>
        internal class RepeaterChanges : SearchableIndexedList<RepeaterItemChanges>
        {
            /// <summary>
            ///   Add the row ID to the repeater item change dictionary.
            /// </summary>
            /// <param name="repeaterName"> Repeater name </param>
            /// <param name="change"> Repeater item change to be added </param>
            internal void AddRepeaterItemChange(string repeaterName, RepeaterItemChange change)
            {
                RepeaterItemChanges existingRepeaterChanges = Find(repeaterName);

                if (existingRepeaterChanges == null)
                {
                    existingRepeaterChanges = new RepeaterItemChanges(repeaterName, change);
                    Add(existingRepeaterChanges);
                }
                else
                {
                    existingRepeaterChanges.AddChange(change);
                }
            }
        }

        /// <summary>
        /// Internal class to store information on the repeater item change such as the action
        /// and the repeater item that was changed.
        /// </summary>
        internal class RepeaterItemChange
        {
            /// <summary>
            /// Gets the action made to the repeater item.
            /// </summary>
            internal Action Action { get; }

            /// <summary>
            /// Gets the repeater item that was changed.
            /// </summary>
            internal RepeaterItem RepeaterItem { get; }

            /// <summary>
            /// Initializes a new instance of the <see cref="RepeaterItemChange"/> class.
            /// </summary>
            /// <param name="action">The action.</param>
            /// <param name="repeaterItem">The repeater item.</param>
            internal RepeaterItemChange(Action action, RepeaterItem repeaterItem)
            {
                if (repeaterItem == null)
                {
                    throw ArgumentExceptions.ObjectNull(nameof(repeaterItem));
                }

                Action = action;
                RepeaterItem = repeaterItem;
            }
        }

        /// <summary>
        /// Internal class used to store each changes Repeater Item Changes.
        /// The Name is the Key.
        /// </summary>
        internal class RepeaterItemChanges : IIndexedByName
        {
            /// <summary>
            /// List of changes.
            /// </summary>
            internal List<RepeaterItemChange> Changes { get; } = new List<RepeaterItemChange>();

            /// <summary>
            /// The name of the Repeater Item.
            /// </summary>
            public string Name { get; }

            /// <summary>
            /// Initializes a new instance of the <see cref="RepeaterItemChanges"/> class.
            /// </summary>
            /// <param name="name">The name of the changed repeater item.</param>
            /// <param name="change">The change, action and item based on the action.</param>
            internal RepeaterItemChanges(string name, RepeaterItemChange change)
            {
                Name = name;
                Changes.Add(change);
            }

            /// <summary>
            ///   Adds a repeater item change to the changes list.
            /// </summary>
            /// <param name="change"> The change. </param>
            internal void AddChange(RepeaterItemChange change)
            {
                // if update/remove, reject if a change already exists for the ID
                if (change.Action == Action.Update || change.Action == Action.Remove)
                {
                    var id = change.RepeaterItem.ID;
                    // Unlike nested tables, any earlier change, an Add included, blocks Update or
                    // Remove for the same item ID.
                    if (Changes.Find(c => c.RepeaterItem.ID == id) != null)
                    {
                        throw new InvalidOperationException($"Change already exists for repeater item {id}. Only one change per transaction is allowed.");
                    }
                }

                Changes.Add(change);
            }
        }

        /// <summary>
        /// The action to perform against the item.
        /// </summary>
        internal enum Action
        {
            Add,
            Update,
            Remove,
            /// <summary>
            /// This marks a parent row that is unchanged itself and exists only to carry changes to
            /// its child table rows.
            /// </summary>
            SubTableAction,
        }
    }
}
