using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Forms;
using Meldanix.Unity.UnityForm;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.UnityForm {
	using Field = Meldanix.Unity.UnityForm.Field;
	/// <summary>
	/// Serialization classes for the UnityForm scripts
	/// </summary>
	class UnityFormSerialization {

		#region Presenters Serialization

		/// <summary>
		/// Serialization class to pass an instance of a form from a Unity Script to the UnityForm runtime 
		/// </summary>
		[Serializable]
		public class UnityScriptFormInstance : UnityScriptFieldContainerBase {

			/// <summary>
			/// The repeaters that exist on the form defined in the Unity Form script
			/// This contains the populated values
			/// </summary>
			public Dictionary<string, UnityScriptRepeaterInstance> Repeaters {
				get { return _repeaters; }
				set { _repeaters = value; }
			}
			private Dictionary<string, UnityScriptRepeaterInstance> _repeaters = new Dictionary<string, UnityScriptRepeaterInstance>();

			/// <summary>
			/// The nested tables that exist on the form defined in the Unity Form script
			/// This contains the populated values
			/// </summary>
			public Dictionary<string, UnityScriptNestedTableInstance> NestedTables {
				get { return _nestedTables; }
				set { _nestedTables = value; }
			}
			private Dictionary<string, UnityScriptNestedTableInstance> _nestedTables = new Dictionary<string, UnityScriptNestedTableInstance>();

			/// <summary>
			/// The active repeater item, if the document was navigated to the form.
			/// Can be set during execution of the Unity Form Pre-Form script, but the Form will be removed if the item is deleted.
			/// </summary>
			public UnityScriptActiveRepeaterItemReference ActiveRepeaterItem {
				get { return _activeRepeaterItem; }
				set { _activeRepeaterItem = value; }
			}
			private UnityScriptActiveRepeaterItemReference _activeRepeaterItem;
		}

		/// <summary>
		/// Serialization class to reference an item in a repeater that is currently active for a document.
		/// For instance, this may be an item represented by a document that was navigated to in a repeater.
		/// </summary>
		[Serializable]
		public class UnityScriptActiveRepeaterItemReference {
			/// <summary>
			/// The ID of the repeater definition on the form that the active item belongs to
			/// </summary>
			public string RepeaterID { get; set; }
			/// <summary>
			/// The ID of the item currently active
			/// </summary>
			public long ItemID { get; set; }
		}

		/// <summary>
		/// Serialization class to act as a base for the UnityFormPresenterSerialization.UnityScriptFormInstance
		/// and the Repeater Item on a form.
		/// </summary>
		[Serializable]
		public class UnityScriptFieldContainerBase {

			/// <summary>
			/// The values that will need to be set when the form is saved.
			/// Maps the field names of stored fields to to the presenter form to the field value that should be set for them.
			/// </summary>
			public Dictionary<string, object> FieldValues {
				get { return _fieldValues; }
				set { _fieldValues = value; }
			}
			private Dictionary<string, object> _fieldValues = new Dictionary<string, object>();

			/// <summary>
			/// The calculated fields that currently exist on the form
			/// Maps the field name to the value that should be displayed
			/// </summary>
			public Dictionary<string, object> CalculatedFieldValues {
				get { return _calculatedFieldValues; }
				set { _calculatedFieldValues = value; }
			}
			private Dictionary<string, object> _calculatedFieldValues = new Dictionary<string, object>();
		}

		/// <summary>
		/// Serialization for a repeater that exists on a form in the script
		/// </summary>
		[Serializable]
		public class UnityScriptRepeaterInstance {
			/// <summary>
			/// The items that already exist (not new items) on the form in the sript
			/// </summary>
			public List<UnityScriptRepeaterItemInstance> Items {
				get { return _items; }
				set { _items = value; }
			}
			private List<UnityScriptRepeaterItemInstance> _items = new List<UnityScriptRepeaterItemInstance>();
		}

		/// <summary>
		/// Serilalization for a nested table that exists on a form in the script
		/// </summary>
		[Serializable]
		public class UnityScriptNestedTableInstance {
			/// <summary>
			/// The nested table items that already exist on the form in the script
			/// </summary>
			public List<UnityScriptNestedTableItemInstance> Items {
				get { return _items; }
				set { _items = value; }
			}
			private List<UnityScriptNestedTableItemInstance> _items = new List<UnityScriptNestedTableItemInstance>();
		}

		/// <summary>
		/// Serializiation for an item in a nested table on a form in a script
		/// </summary>
		[Serializable]
		public class UnityScriptNestedTableItemInstance : UnityScriptRepeaterItemInstance {
			/// <summary>
			/// The items in the sub table of the nested table item
			/// </summary>
			public UnityScriptNestedTableInstance SubTable {
				get { return _subTable; }
				set { _subTable = value; }
			}
			private UnityScriptNestedTableInstance _subTable = new UnityScriptNestedTableInstance();
		}

		/// <summary>
		/// Serilaization for an item in a repeater on a form in a script
		/// </summary>
		[Serializable]
		public class UnityScriptRepeaterItemInstance : UnityScriptFieldContainerBase {
			/// <summary>
			/// The ID of the rerepeater iteme
			/// </summary>
			public long ItemID { get; set; }
		}

		#endregion

		#region Form Modifiers Serialization
		// Classes below here contain additional tracking information for form modifier changes, such as 
		//  data about actions performed and order of modification classes performed

		/// <summary>
		/// Serialization for a change to a nested table item
		/// </summary>
		[Serializable]
		public class NestedTableItemChange : RepeaterItemChange {
			/// <summary>
			/// List of changes to sub table items of a folder
			/// </summary>
			public List<NestedTableItemChange> SubTableChanges {
				get { return _subTableChanges; }
				set { _subTableChanges = value; }
			}
			private List<NestedTableItemChange> _subTableChanges = new List<NestedTableItemChange>();
		}

		/// <summary>
		/// Serialization for a change to a repeater item
		/// </summary>
		[Serializable]
		public class RepeaterItemChange : FieldModificationResultBase {
			/// <summary>
			/// The ID of the repeater item
			/// </summary>
			public long ItemID { get; set; }
			/// <summary>
			/// Indicates if the item has been added on a form modification result
			/// </summary>
			public bool Added { get; set; }
			/// <summary>
			/// Indicates if the item has been deleted in a form modification result
			/// </summary>
			public bool Deleted { get; set; }
			/// <summary>
			/// Indicates if the item has been updated in a form modification result
			/// </summary>
			public bool Updated { get; set; }
		}

		/// <summary>
		/// Base class for serialization objects that contain changes made through the Unity.UnityForm.FormModifier API
		/// </summary>
		[Serializable]
		public class FieldModificationResultBase {
			/// <summary>
			/// The values that have changed as a result of the form modification.
			/// This is a map of field names that changed, and the string representation of its new value
			/// </summary>
			public Dictionary<string, object> FieldValues {
				get { return _fieldValues; }
				set { _fieldValues = value; }
			}
			private Dictionary<string, object> _fieldValues = new Dictionary<string, object>();
		}

		/// <summary>
		/// Serialized form of the result of Unity.UnityForm.CustomActionFormModifier.GetModificationResult(), with other modifications to adjust.
		/// This class is serialized to be returned from the Unity FormModification script to the runtime.
		/// </summary>
		[Serializable]
		public class UnityScriptFormModificationResult : FieldModificationResultBase {

			/// <summary>
			/// Indicates if the form modification was set to fail for some reason in the script
			/// </summary>
			public bool Success {
				get { return _success; }
				set { _success = value; }
			}
			private bool _success = true;

			/// <summary>
			/// A map of repeater IDs to the list of values that changed in those repeaters
			/// </summary>
			public Dictionary<string, List<RepeaterItemChange>> RepeaterChanges {
				get { return _repeaterChanges; }
				set { _repeaterChanges = value; }
			}
			private Dictionary<string, List<RepeaterItemChange>> _repeaterChanges = new Dictionary<string, List<RepeaterItemChange>>();

			/// <summary>
			/// A map of nested table IDs to the list of values that changed in those nested tables
			/// </summary>
			public Dictionary<string, List<NestedTableItemChange>> NestedTableChanges {
				get { return _nestedTableChanges; }
				set { _nestedTableChanges = value; }
			}
			private Dictionary<string, List<NestedTableItemChange>> _nestedTableChanges = new Dictionary<string, List<NestedTableItemChange>>();

			/// <summary>
			/// Adds a repeater change to the modification result
			/// </summary>
			/// <param name="repeaterID">The ID of the repeater that the changes were made to</param>
			/// <param name="itemChange">The item change result that was made</param>
			/// <param name="fieldContainer">The field container that the modification was made against (to determine field storage formats)</param>
			internal void AddRepeaterChange(string repeaterID, FormModifier.RepeaterItemChange itemChange, IFormFieldTypeContainer fieldContainer) {
				// A repeater ID gets its list on first use, so later changes to the same repeater
				// append to one entry.
				List<RepeaterItemChange> itemChanges;
				if (!RepeaterChanges.TryGetValue(repeaterID, out itemChanges)) {
					itemChanges = new List<RepeaterItemChange>();
					RepeaterChanges[repeaterID] = itemChanges;
				}
				// The list can still be null when a caller assigned RepeaterChanges with a null
				// entry for this ID; the change is then dropped rather than throwing.
				if (itemChanges != null) {
					itemChanges.Add(getSerializationChangeFromApiChange(itemChange, fieldContainer));
				}
			}

			/// <summary>
			/// Adds a nested table change to the modification result
			/// </summary>
			/// <param name="nestedTableID">The ID of the nested table that the changes were made to</param>
			/// <param name="nestedTableField">The field in the template this change is being performed on</param>
			/// <param name="itemChanges">
			///		The item change result that was made
			///		This method will recursively process the changes and sub-changes that are passed in, into the correct data structure for serialization.
			/// </param>
			internal void AddNestedTableChange(string nestedTableID, NestedTableFormField nestedTableField, FormModifier.NestedTableItemChanges itemChanges) {
				List<NestedTableItemChange> itemChangesSerializedList;
				// Changes for the same nested table ID accumulate in one list across calls, in the
				// order the API reported them.
				if (!NestedTableChanges.TryGetValue(nestedTableID, out itemChangesSerializedList)) {
					itemChangesSerializedList = new List<NestedTableItemChange>();
					NestedTableChanges[nestedTableID] = itemChangesSerializedList;
				}
				foreach (FormModifier.NestedTableItemChange apiChange in itemChanges.Changes) {
					NestedTableItemChange serializationChange = getSerializationChangeFromApiChange(nestedTableField, apiChange);
					itemChangesSerializedList.Add(serializationChange);
				}
			}

			/// <summary>
			/// Static factory method that converts a nested table item change from the Unity API into a serialized form
			/// Recursively handles conversion of sub changes
			/// </summary>
			/// <param name="nestedTableField">The nested table form field we are applying the change to</param>
			/// <param name="apiChange">The API nested table item change to convert</param>
			/// <returns>the serialized form of the nested table item change that we are applying</returns>
			internal static NestedTableItemChange getSerializationChangeFromApiChange(NestedTableFormField nestedTableField, FormModifier.NestedTableItemChange apiChange) {
				// The item ID is copied for every action, including Delete, so the host can locate
				// the item even when no field values are sent.
				NestedTableItemChange result = new NestedTableItemChange();
				result.ItemID = apiChange.NestedTableItem.ID;

				FormField fieldType;

				// Exactly one of Added, Deleted or Updated is set; an unrecognized action aborts
				// the whole conversion rather than producing an item with no flag.
				switch (apiChange.Action) {
					case FormModifier.Action.Add:
						result.Added = true;
						break;
					case FormModifier.Action.Remove:
						result.Deleted = true;
						break;
					case FormModifier.Action.Update:
						result.Updated = true;
						break;
					default:
						throw new InvalidOperationException("An invalid Action type for the nested table change was specified.");
				}

				// Deleted items carry no field values, only their ID and flags.
				if (result.Added || result.Updated) {
					foreach (ValueField field in apiChange.NestedTableItem.AllFields.ValueFields) {
						// The lookup result is ignored: a field missing from the template leaves
						// fieldType null, so the name is still recorded but with a null value.
						UnityFormUtility.TryGetField(UnityFormUtility.GetFieldTypes<FormField>(nestedTableField), field.Name, out fieldType);
						// Add throws on a duplicate field name, so each item must expose each
						// value field at most once.
						result.FieldValues.Add(field.Name, GetSerializedValue(field, fieldType));
					}
				}

				// Sub table changes are converted against the child table definition, one level
				// deeper per recursion, so nesting depth follows the template.
				if (apiChange.SubTableChanges != null) {
					if (nestedTableField.ChildNestedTable != null) {
						foreach (FormModifier.NestedTableItemChange subTableChange in apiChange.SubTableChanges.Changes) {
							// Recurse and handle each sub table change.
							NestedTableItemChange subTableResult = getSerializationChangeFromApiChange(nestedTableField.ChildNestedTable, subTableChange);
							result.SubTableChanges.Add(subTableResult);
						}
					} else {
						// Sub changes without a child table on the template are treated as an
						// error, not silently dropped.
						throw new InvalidOperationException("The specified change set has sub table changes, but no sub table was found on the template");
					}
				}
				return result;
			}

			/// <summary>
			/// Instance level factory method that converts a repeater item change from the Unity API into a serialized form
			/// </summary>
			/// <param name="apiChange">The change to serialize</param>
			/// <param name="fieldContainer">The field container that this change is being performed on</param>
			/// <returns>the serialization object representing the change</returns>
			internal RepeaterItemChange getSerializationChangeFromApiChange(FormModifier.RepeaterItemChange apiChange, IFormFieldTypeContainer fieldContainer) {
				RepeaterItemChange result = new RepeaterItemChange();
				result.ItemID = apiChange.RepeaterItem.ID;

				switch (apiChange.Action) {
					case FormModifier.Action.Add:
						result.Added = true;
						break;
					case FormModifier.Action.Remove:
						result.Deleted = true;
						break;
					case FormModifier.Action.Update:
						result.Updated = true;
						break;
					default:
						throw new InvalidOperationException("An invalid Action type for the repeater change was specified.");
				}

				if (result.Added || result.Updated) {
					FormField fieldType;
					foreach (ValueField field in apiChange.RepeaterItem.AllFields.ValueFields) {
						// As with nested tables, fields not found on the container still produce
						// an entry with a null value.
						UnityFormUtility.TryGetField(UnityFormUtility.GetFieldTypes<FormField>(fieldContainer), field.Name, out fieldType);
						result.FieldValues.Add(field.Name, GetSerializedValue(field, fieldType));
					}
				}
				return result;
			}

			/// <summary>
			/// Static factory method that converts an API CustomActionFormModifier to a serializable result
			/// </summary>
			/// <param name="modifier">The modifier that we converted to a result</param>
			/// <param name="repositoryTemplate">The repository template that was modified</param>
			/// <returns>A serializable form modification result</returns>
			internal static UnityScriptFormModificationResult GetModificationResult(CustomActionFormModifier modifier, Meldanix.Common.Forms.UnityForm repositoryTemplate) {
				// Success starts as true, and all collections start empty, so a null modifier or
				// one with no applied changes yields an empty, successful result.
				UnityScriptFormModificationResult modificationResult = new UnityScriptFormModificationResult();

				if (modifier != null && modifier.ChangesApplied) {
					foreach (Field field in modifier.FieldChangesList) {
						ValueField valueField = field as ValueField;
						// Only value fields are serialized; other field kinds in the change list
						// are skipped.
						if (valueField != null) {
							FormField fieldType;
							// Unlike repeater item fields, top-level fields missing from the
							// template are left out entirely instead of being recorded as null.
							if (UnityFormUtility.TryGetField(UnityFormUtility.GetFieldTypes<FormField>(repositoryTemplate), field.Name, out fieldType)) {
								modificationResult.FieldValues.Add(field.Name, GetSerializedValue(valueField, fieldType));
							}
						}
					}

					foreach (FormModifier.RepeaterItemChanges repeaterChanges in modifier.RepeaterChangesList) {
						RepeaterFormField repeaterField;
						// Repeater and nested table changes whose name does not match a template
						// field of that kind are skipped.
						if (UnityFormUtility.TryGetField(UnityFormUtility.GetFieldTypes<RepeaterFormField>(repositoryTemplate), repeaterChanges.Name, out repeaterField)) {
							foreach (FormModifier.RepeaterItemChange itemChange in repeaterChanges.Changes) {
								modificationResult.AddRepeaterChange(repeaterChanges.Name, itemChange, repeaterField);
							}
						}
					}

					foreach (FormModifier.NestedTableItemChanges itemChanges in modifier.NestedTableChangesList) {
						string name = itemChanges.Name;
						NestedTableFormField nestedTableField;
						if (UnityFormUtility.TryGetField(UnityFormUtility.GetFieldTypes<NestedTableFormField>(repositoryTemplate), name, out nestedTableField)) {
							modificationResult.AddNestedTableChange(name, nestedTableField, itemChanges);
						}
					}

				}
				return modificationResult;
			}

			/// <summary>
			/// Static method that returns the serialized value for a certain value field and its form field
			/// </summary>
			/// <param name="valueField">The value field to serialized</param>
			/// <param name="field">The form field that defines the value field</param>
			/// <returns>The serialized string version of the value</returns>

			private static object GetSerializedValue(ValueField valueField, FormField field) {
				object value = null;
				// Null is returned for empty values or an unknown field type; otherwise the value
				// round-trips through the template field type so it is stored in
				// UnityFormStorageFormat rather than the raw script value.
				if (field != null && !valueField.IsEmpty) {
					FieldValue fieldValue = field.CreateValue();
					fieldValue.SetValue(valueField.Value);
					value = fieldValue.GetLocalizedString(ValueFormat.UnityFormStorageFormat);
				}
				return value;
			}
		}

		#endregion
	}
}
