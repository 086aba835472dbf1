using System;
using System.Collections.Generic;

namespace Meldanix.Unity.UnityForm
{
    /// <summary>
    /// Holds an untouched original row and a clone that all edits go to, so the original stays as
    /// it was until the caller applies the clone.
    /// </summary>
    public abstract class EditableRepeaterItemBase<TDefinition, TItem>
        : UnityObject, IIndexedByID, IFieldValueModifier
        where TDefinition : RepeaterDefinitionBase
        where TItem : RepeaterItemBase<TDefinition>
    {
        private readonly TDefinition _definition;

        /// <summary>
        /// A FieldList containing information about the fields in this repeater item. The FieldList will contain
        /// Repeater Fields, ValueFields and NestedTable Fields.
        /// </summary>
        public FieldList AllFields
        {
            get { return this.ChangeItem.AllFields; }
        }

        /// <summary>
        /// Indexed by the original row's ID, which edits to the clone never change.
        /// </summary>
        long IIndexedByID.ID
        {
            get { return this.OriginalItem.ID; }
        }

        internal TItem ChangeItem { get; }
        internal TItem OriginalItem { get; }

        internal EditableRepeaterItemBase(Application app, TItem item) : base(app)
        {
            // The definition is taken from the original before cloning so validation checks names
            // against the row's own definition.
            if (item == null) throw ArgumentExceptions.ObjectNull("item");
            this.OriginalItem = item;
            _definition = item.Definition;
            // Edits must go to a copy; if Clone returns another type, the "as" cast leaves
            // ChangeItem null and every later edit fails.
            this.ChangeItem = item.Clone() as TItem;
        }

        /// <summary>
        /// Clears a value for a specific <see cref="Field" />.
        /// </summary>
        /// <param name="field">The <see cref="Field" /> to clear.</param>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <c>field</c> isn't found in or isn't part of the field definitions
        /// of this repeater item's <see cref="RepeaterDefinitionBase" />.
        /// </exception>
        /// <exception cref="InvalidOperationException">Thrown if <c>field</c> is not a ValueField.</exception>
        public void ClearFieldValue(Field field)
        {
            clearFieldValue(field);
        }

        /// <summary>
        /// Changes the <see cref="Field" /> value to the specified <c>Field</c> object.
        /// </summary>
        /// <param name="field">The <see cref="Field" /> to change.</param>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <c>field</c> isn't found in or isn't part of the field definitions
        /// of this repeater item's <see cref="RepeaterDefinitionBase" />.
        /// </exception>
        /// <exception cref="InvalidOperationException">Thrown if <c>field</c> is not a ValueField.</exception>
        public void SetFieldValue(Field field)
        {
            // Checks run in order: null, name known to the definition, then value-field type, so
            // an unknown name is reported before a type mismatch.
            if (field == null) throw ArgumentExceptions.ObjectNull("field");
            validateFieldDefinitionExistsInRepeaterDefinition(field.FieldDefinition.Name);
            validateIsValueFieldDefinition(field.FieldDefinition);
            setFieldValue(field);
        }

        /// <summary>
        /// Clears a value for a specific <see cref="Field" />.
        /// </summary>
        /// <param name="fieldName">The display name of the <see cref="Field" /> to clear.</param>
        /// <exception cref="ArgumentException">
        /// Thrown if <c>fieldName</c> is empty or no field exists in this repeater item with the name <c>fieldName</c>.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <c>fieldName</c> is not part of the field definitions of this repeater item's
        /// <see cref="RepeaterDefinitionBase" /> or is not the name of a ValueField.
        /// </exception>
        /// <remarks>If you have a specific instance of a <see cref="Field" />, use <see cref="ClearFieldValue(Field)" />.</remarks>
        public void ClearFieldValue(string fieldName)
        {
            // Lookup is by display name in the edited row; if no field has that name, Find returns
            // null and clearFieldValue throws the null-argument exception.
            if (string.IsNullOrEmpty(fieldName)) throw ArgumentExceptions.StringNullOrEmpty("fieldName", fieldName);
            clearFieldValue(this.ChangeItem.AllFields.Find(fieldName));
        }

        /// <summary>
        /// Changes the <see cref="Field" /> with the display name <c>fieldName</c> to the specified string.
        /// </summary>
        /// <param name="fieldName">The display name of the <see cref="Field" /> to change.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="InvalidOperationException">
        /// Thrown if no field exists with the name <c>fieldName</c> in the
        /// field definitions of this repeater item's <see cref="RepeaterDefinitionBase" />.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <c>fieldName</c> is not the name of a ValueField.
        /// </exception>
        /// <remarks>If you have a specific instance of a <see cref="Field" />, use <see cref="SetFieldValue(Field)" />.</remarks>
        public void SetFieldValue(string fieldName, string value)
        {
            if (string.IsNullOrEmpty(fieldName)) throw ArgumentExceptions.StringNullOrEmpty("fieldName", fieldName);
            FieldDefinition definition = validateFieldDefinitionExistsInRepeaterDefinition(fieldName);
            var valueDefinition = validateIsValueFieldDefinition(definition);
            // The new field is built from the definition, so the value is typed by that definition
            // rather than by any field already in the row.
            setFieldValue(valueDefinition.CreateField(value));
        }

        /// <summary>
        /// Changes the <see cref="Field" /> with the display name <c>fieldName</c> to the specified decimal.
        /// </summary>
        /// <param name="fieldName">The display name of the <see cref="Field" /> to change.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="InvalidOperationException">
        /// Thrown if no field exists with the name <c>fieldName</c> in the
        /// field definitions of this repeater item's <see cref="RepeaterDefinitionBase" />.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <c>fieldName</c> is not the name of a ValueField.
        /// </exception>
        /// <remarks>If you have a specific instance of a <see cref="Field" />, use <see cref="SetFieldValue(Field)" />.</remarks>
        public void SetFieldValue(string fieldName, decimal value)
        {
            if (string.IsNullOrEmpty(fieldName)) throw ArgumentExceptions.StringNullOrEmpty("fieldName", fieldName);
            FieldDefinition definition = validateFieldDefinitionExistsInRepeaterDefinition(fieldName);
            var valueDefinition = validateIsValueFieldDefinition(definition);
            setFieldValue(valueDefinition.CreateField(value));
        }

        /// <summary>
        /// Changes the <see cref="Field" /> with the display name <c>fieldName</c> to the specified double.
        /// </summary>
        /// <param name="fieldName">The display name of the <see cref="Field" /> to change.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="InvalidOperationException">
        /// Thrown if no field exists with the name <c>fieldName</c> in the
        /// field definitions of this repeater item's <see cref="RepeaterDefinitionBase" />.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <c>fieldName</c> is not the name of a ValueField.
        /// </exception>
        /// <remarks>If you have a specific instance of a <see cref="Field" />, use <see cref="SetFieldValue(Field)" />.</remarks>
        public void SetFieldValue(string fieldName, double value)
        {
            if (string.IsNullOrEmpty(fieldName)) throw ArgumentExceptions.StringNullOrEmpty("fieldName", fieldName);
            FieldDefinition definition = validateFieldDefinitionExistsInRepeaterDefinition(fieldName);
            var valueDefinition = validateIsValueFieldDefinition(definition);
            setFieldValue(valueDefinition.CreateField(value));
        }

        /// <summary>
        /// Changes the <see cref="Field" /> with the display name <c>fieldName</c> to the specified DateTime.
        /// </summary>
        /// <param name="fieldName">The display name of the <see cref="Field" /> to change.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="InvalidOperationException">
        /// Thrown if no field exists with the name <c>fieldName</c> in the
        /// field definitions of this repeater item's <see cref="RepeaterDefinitionBase" />.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <c>fieldName</c> is not the name of a ValueField.
        /// </exception>
        /// <remarks>If you have a specific instance of a <see cref="Field" />, use <see cref="SetFieldValue(Field)" />.</remarks>
        public void SetFieldValue(string fieldName, DateTime value)
        {
            if (string.IsNullOrEmpty(fieldName)) throw ArgumentExceptions.StringNullOrEmpty("fieldName", fieldName);
            FieldDefinition definition = validateFieldDefinitionExistsInRepeaterDefinition(fieldName);
            var valueDefinition = validateIsValueFieldDefinition(definition);
            setFieldValue(valueDefinition.CreateField(value));
        }

        /// <summary>
        /// Changes the <see cref="Field" /> with the display name <c>fieldName</c> to the specified 64-bit signed integer.
        /// </summary>
        /// <param name="fieldName">The display name of the <see cref="Field" /> to change.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="InvalidOperationException">
        /// Thrown if no field exists with the name <c>fieldName</c> in the
        /// field definitions of this repeater item's <see cref="RepeaterDefinitionBase" />.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <c>fieldName</c> is not the name of a ValueField.
        /// </exception>
        /// <remarks>If you have a specific instance of a <see cref="Field" />, use <see cref="SetFieldValue(Field)" />.</remarks>
        public void SetFieldValue(string fieldName, long value)
        {
            if (string.IsNullOrEmpty(fieldName)) throw ArgumentExceptions.StringNullOrEmpty("fieldName", fieldName);
            FieldDefinition definition = validateFieldDefinitionExistsInRepeaterDefinition(fieldName);
            var valueDefinition = validateIsValueFieldDefinition(definition);
            setFieldValue(valueDefinition.CreateField(value));
        }

        /// <summary>
        /// Replaces by name: an existing field with the same name is removed first so the list
        /// never holds two fields for one name; the new field goes to the end of the list.
        /// </summary>
        private void changeField(Field field)
        {
            Field fieldInList = this.ChangeItem.AllFields.Find(field.FieldDefinition.Name);
            if (fieldInList != null) this.ChangeItem.AllFields.Remove(fieldInList);
            this.ChangeItem.AllFields.Add(field);
        }

        /// <summary>
        /// The passed field itself is cleared and stored, so a caller's Field instance is changed
        /// in place and becomes the row's entry.
        /// </summary>
        private void clearFieldValue(Field field)
        {
            if (field == null) throw ArgumentExceptions.ObjectNull("field");
            validateFieldDefinitionExistsInRepeaterDefinition(field.FieldDefinition.Name);
            validateIsValueFieldDefinition(field.FieldDefinition);
            field.ClearValue();
            changeField(field);
        }

        /// <summary>
        /// Callers validate before this point; only the null check is repeated here.
        /// </summary>
        private void setFieldValue(Field field)
        {
            if (field == null) throw ArgumentExceptions.ObjectNull("field");
            changeField(field);
        }

        /// <summary>
        /// Names are resolved against all field definitions of the row's definition, not against
        /// the fields currently present in the row.
        /// </summary>
        private FieldDefinition validateFieldDefinitionExistsInRepeaterDefinition(string fieldName)
        {
            FieldDefinition fieldDefinition = _definition.AllFieldDefinitions.Find(fieldName);
            if (fieldDefinition == null) throw new InvalidOperationException(string.Format("Field {0} does not exist in this definition.", fieldName));
            return fieldDefinition;
        }

        private ValueFieldDefinition validateIsValueFieldDefinition(FieldDefinition fieldDefinition)
        {
            var definition = fieldDefinition as ValueFieldDefinition;
            if (definition == null) throw new InvalidOperationException(string.Format("Field {0} is not a value field.", fieldDefinition.Name));
            return definition;
        }
    }
}
