/*
 * Converts a repository form template plus deserialized instance data into the API custom-action
 * form that scripts receive. GenerateUnityScriptTemplate is the entry point. It first turns the
 * repository template into a FormTemplate of value, calculated, repeater and nested-table
 * definitions. It then builds field values, repeater items and nested-table items by looking up
 * instance data under those definitions' names, and finally resolves which repeater or
 * nested-table item is active. Instance data is read only through definitions, so values with no
 * matching definition are ignored; the class keeps no state.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Forms;
using Meldanix.Unity;
using Meldanix.Unity.UnityForm;
using static Meldanix.Unity.Scripts.Runtime.EventExecutors.UnityForm.UnityFormSerialization;
using UnityFormRegular = Meldanix.Common.Forms.UnityForm;
using UnityFormCustomAction = Meldanix.Unity.UnityForm.CustomActionForm;
using RepeaterItem = Meldanix.Unity.UnityForm.RepeaterItem;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.UnityForm
{
	using FieldList = Meldanix.Unity.UnityForm.FieldList;
	internal static class UnityFormConversion
	{
		/// <summary>
		/// Finds the repeater whose key equals RepeaterID, then scans its items linearly for
		/// ItemID. Returns null when the reference is null, no repeater matches or no item matches;
		/// with duplicate IDs the first item wins.
		/// </summary>
		private static Meldanix.Unity.UnityForm.RepeaterItem GetActiveRepeaterItemReference(Application application,
				UnityScriptActiveRepeaterItemReference itemReference, Meldanix.Unity.UnityForm.Form apiFormInstance)
		{
			if (itemReference != null)
			{
				Repeater repeater =
					apiFormInstance.AllFields.RepeaterFields.Find(
						itemReference.RepeaterID);
				if (repeater != null)
				{
					foreach (RepeaterItem repeaterItem in repeater.RepeaterItems)
					{
						if (repeaterItem.ID == itemReference.ItemID)
						{
							return repeaterItem;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Searches the top-level nested tables in order and stops at the first one that yields an
		/// item. The reference's RepeaterID is compared here against nested-table names, so one
		/// reference can point into either kind of container.
		/// </summary>
		private static NestedTableItem GetActiveNestedTableItemReference(
				Application application, UnityScriptActiveRepeaterItemReference itemReference,
				Meldanix.Unity.UnityForm.Form apiFormInstance)
		{
			NestedTableItem result = null;
			if (itemReference != null)
			{
				foreach (NestedTable nestedTable in apiFormInstance.AllFields.NestedTableFields)
				{
					result = GetActiveNestedTableItemReference(application, itemReference, nestedTable);
					if (result != null)
					{
						break;
					}
				}
			}

			return result;
		}

		private static NestedTableItem GetActiveNestedTableItemReference(Application application,
				UnityScriptActiveRepeaterItemReference itemReference, NestedTable nestedTable)
		{
			NestedTableItem result = null;
			if (itemReference != null)
			{
				// A matching table searches only its own items: the loop breaks or continues
				// before reaching the child branch, so its child tables are never entered.
				bool nestedTableMatches = nestedTable.Name == itemReference.RepeaterID;
				bool childNestedTableExists = nestedTable.Definition.ChildTableDefinition != null;
				if (nestedTableMatches || childNestedTableExists)
				{
					foreach (NestedTableItem nestedTableItem in nestedTable.NestedTableItems)
					{
						if (nestedTableMatches)
						{
							if (nestedTableItem.ID != itemReference.ItemID)
							{
								continue;
							}
							result = nestedTableItem;
							break;
						}
						// For a non-matching table, each item's child table is searched depth
						// first. Example: reference {RepeaterID "Lines", ItemID 7} against table
						// "Orders" whose child is "Lines". "Orders" does not match, so each Orders
						// item's ChildTable is searched, and the first "Lines" item with ID 7 is
						// returned.
						if (childNestedTableExists && nestedTableItem.ChildTable != null)
						{
							result = GetActiveNestedTableItemReference(application, itemReference, nestedTableItem.ChildTable);
							if (result != null)
							{
								break;
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// formInstanceData is dereferenced and must be non-null, but its ActiveRepeaterItem may be
		/// null, in which case both active items stay null.
		/// </summary>
		public static UnityFormCustomAction GenerateUnityScriptTemplate(Application application,
				UnityFormRegular repositoryTemplate, List<string> editableFields, List<string> visibleFields,
				UnityScriptFormInstance formInstanceData)
		{
			FormTemplate apiTemplate =
				GetApiTemplateFromRepositoryTemplate(application, repositoryTemplate, editableFields,
					visibleFields);
			FieldList apiAllFields = GetApiAllFields(application, formInstanceData, apiTemplate);

			UnityFormCustomAction result =
				new UnityFormCustomAction(application, apiAllFields, apiTemplate);

			// The newly built form is passed as the form to search, so the lookup runs over the
			// items created from the instance data just above.
			result.ActiveRepeaterItem = GetActiveRepeaterItemReference(application,
					formInstanceData.ActiveRepeaterItem, result);
			// Nested tables are tried only when no repeater item matched, so if a repeater and a
			// nested table share a name and item ID, the repeater item is chosen.
			if (result.ActiveRepeaterItem == null)
			{
				result.ActiveNestedTableItem = GetActiveNestedTableItemReference(application,
					formInstanceData.ActiveRepeaterItem, result);
			}

			return result;
		}

		private static FormTemplate GetApiTemplateFromRepositoryTemplate(Application application,
				UnityFormRegular repositoryTemplate, List<string> editableFields, List<string> visibleFields)
		{
			ValueFieldDefinitionList valueFields =
				GetDefinitionList(application, repositoryTemplate.Fields);
			ValueFieldDefinitionList calculatedFields =
				GetDefinitionList(application, repositoryTemplate.CalculatedFields);
			RepeaterDefinitionList repeaters = GetDefinitionList(application, repositoryTemplate.Repeaters);
			NestedTableDefinitionList nestedTables =
				GetDefinitionList(application, repositoryTemplate.NestedTableFields);

			// The constructor receives visibleFields first and editableFields second.
			FormTemplate template = new FormTemplate(application, repositoryTemplate.ID,
				repositoryTemplate.RevisionNum, repositoryTemplate.ObjectTypeID,
				repositoryTemplate.TitleLocalized, valueFields, calculatedFields, repeaters, nestedTables,
				visibleFields, editableFields);

			return template;
		}

		private static ValueFieldDefinitionList GetDefinitionList(Application application,
				IEnumerable<FormField> fields)
		{
			ValueFieldDefinitionList definitionList = new ValueFieldDefinitionList();
			foreach (FormField field in fields)
			{
				ValueFieldDefinition valueFieldDefinition = GetValueFieldDefinition(application, field);
				// Fields the API does not support come back as null and are dropped, so the list
				// can be shorter than the input; empty input gives an empty list.
				if (valueFieldDefinition != null)
				{
					definitionList.Add(valueFieldDefinition);
				}
			}

			return definitionList;
		}

		private static ValueFieldDefinitionList GetDefinitionList(Application application,
				IEnumerable<CalculatedFormField> fields)
		{
			ValueFieldDefinitionList definitionList = new ValueFieldDefinitionList();
			foreach (CalculatedFormField field in fields)
			{
				ValueFieldDefinition valueFieldDefinition = GetValueFieldDefinition(application, field);
				if (valueFieldDefinition != null)
				{
					definitionList.Add(valueFieldDefinition);
				}
			}

			return definitionList;
		}

		private static RepeaterDefinitionList GetDefinitionList(Application application,
				IEnumerable<RepeaterFormField> repeaters)
		{
			RepeaterDefinitionList definitionList = new RepeaterDefinitionList();
			foreach (RepeaterFormField repeater in repeaters)
			{
				KeywordRecordType keywordRecordType = null;
				// Only FieldSource 1 gets a KeywordRecordType, built from FieldSourceParameter via
				// Convert.ToInt64, which throws if the parameter is not numeric; every other
				// source leaves it null.
				if (repeater.FieldSource == 1L)
				{
					keywordRecordType = new KeywordRecordType(application,
						Convert.ToInt64(repeater.FieldSourceParameter));
				}

				ValueFieldDefinitionList valueFields = GetDefinitionList(application, repeater.Fields);
				ValueFieldDefinitionList calculatedFields =
					GetDefinitionList(application, repeater.CalculatedFields);
				RepeaterDefinition repeaterDefinition = new RepeaterDefinition(application, repeater.ID,
					keywordRecordType, valueFields, calculatedFields);
				// Each repeater is added even when all of its fields were filtered out.
				definitionList.Add(repeaterDefinition);
			}

			return definitionList;
		}

		private static NestedTableDefinitionList GetDefinitionList(Application application,
				IEnumerable<NestedTableFormField> nestedTables)
		{
			NestedTableDefinitionList definitionList = new NestedTableDefinitionList();
			foreach (NestedTableFormField nestedTable in nestedTables)
			{
				// Top-level tables start the recursion with no parent definition.
				definitionList.Add(GetDefinition(application, nestedTable, null));
			}

			return definitionList;
		}

		private static NestedTableDefinition GetDefinition(Application application,
				NestedTableFormField nestedTableField, NestedTableDefinition parentDefinition)
		{
			ValueFieldDefinitionList valueFields = GetDefinitionList(application, nestedTableField.Fields);
			ValueFieldDefinitionList calculatedFields =
				GetDefinitionList(application, nestedTableField.CalculatedFields);

			NestedTableDefinition childNestedTableDefinition = null;
			NestedTableDefinition nestedTableDefinition = new NestedTableDefinition(application,
				nestedTableField.ID, valueFields, calculatedFields);
			// The parent link is set before recursing, so the child built below can reference this
			// definition. Each level has at most one child, so the result is a chain ending where
			// ChildNestedTable is null.
			nestedTableDefinition.ParentTableDefinition = parentDefinition;

			if (nestedTableField.ChildNestedTable != null)
			{
				childNestedTableDefinition = GetDefinition(application, nestedTableField.ChildNestedTable,
					nestedTableDefinition);
			}

			nestedTableDefinition.ChildTableDefinition = childNestedTableDefinition;
			return nestedTableDefinition;
		}

		private static ValueFieldDefinition GetValueFieldDefinition(Application application,
				FormField field)
		{
			ValueFieldDefinition definition = null;
			if (UnityFormUtility.IsFieldSupportedByAPI(field))
			{
				// The currency ID falls back to 0 when the field has no currency format.
				definition = new ValueFieldDefinition(application, field.ID, (int)field.DataType,
					(InternalFieldSource)field.FieldSource, field.FieldSourceParameter, field.Required, field.Mask,
					field.MaximumLength, field.CurrencyFormat != null ? field.CurrencyFormat.ID : 0);
			}

			return definition;
		}

		private static ValueFieldDefinition GetValueFieldDefinition(Application application,
				CalculatedFormField field)
		{
			ValueFieldDefinition definition = null;
			if (UnityFormUtility.IsFieldSupportedByAPI(field))
			{
				// Calculated fields keep only their ID and data type; source, mask, length and
				// required flags are not carried over.
				definition = new ValueFieldDefinition(application, field.ID, (long)field.DataType);
			}

			return definition;
		}

		private static FieldList GetApiAllFields(Application application,
				UnityScriptFormInstance instance, FormTemplate apiTemplate)
		{
			ValueFieldList valueFields = GetValueFieldList(application, apiTemplate.AllFieldDefinitions.ValueFieldDefinitions, instance);

			RepeaterList repeaterFieldChildren = new RepeaterList();
			NestedTableList nestedTableFieldChildren = new NestedTableList();

			foreach (RepeaterDefinition repeaterDefinition in apiTemplate.AllFieldDefinitions.RepeaterDefinitions)
			{
				// A repeater is created for every definition even without instance data, leaving
				// it with no items. Nested tables below are added only when instance data exists
				// for them.
				Repeater apiRepeater = new Repeater(application, repeaterDefinition);
				if (instance.Repeaters.TryGetValue(repeaterDefinition.Name, out UnityScriptRepeaterInstance repeaterInstance))
				{
					foreach (UnityScriptRepeaterItemInstance repeaterItemInstance in repeaterInstance.Items)
					{
						RepeaterItem repeaterItem = new RepeaterItem(application, repeaterDefinition);
						// The item ID is copied from the instance data so the later active-item
						// lookup can match by ID.
						repeaterItem.ID = repeaterItemInstance.ItemID;
						ValueFieldList repeaterValueFieldChildren =
							GetValueFieldList(application, repeaterDefinition.AllFieldDefinitions.ValueFieldDefinitions, repeaterItemInstance);
						// Repeater items get only value fields; no repeaters or nested tables are
						// built inside them.
						repeaterItem.AllFields = new FieldList(repeaterValueFieldChildren);
						apiRepeater.RepeaterItems.Add(repeaterItem);
					}
				}

				repeaterFieldChildren.Add(apiRepeater);
			}

			foreach (NestedTableDefinition nestedTableDefinition in apiTemplate.AllFieldDefinitions.NestedTableDefinitions)
			{
				if (instance.NestedTables.TryGetValue(nestedTableDefinition.Name, out UnityScriptNestedTableInstance nestedTableInstance))
				{
					NestedTable nestedTableFieldChild =
						GetApiNestedTableInstanceFromSerializationInstance(application, nestedTableDefinition, nestedTableInstance, null);
					nestedTableFieldChildren.Add(nestedTableFieldChild);
				}
			}

			return new FieldList(valueFields, repeaterFieldChildren, nestedTableFieldChildren);
		}

		private static NestedTable GetApiNestedTableInstanceFromSerializationInstance(Application application,
				NestedTableDefinition definition, UnityScriptNestedTableInstance instance, NestedTableItem parentItem)
		{
			NestedTable nestedTable = new NestedTable(application, definition);
			nestedTable.ParentItem = parentItem;
			// A null instance yields an empty table. This happens for child tables when an item's
			// SubTable is null.
			if (instance != null)
			{
				foreach (UnityScriptNestedTableItemInstance itemInstance in instance.Items)
				{
					NestedTableItem item = new NestedTableItem(application, definition);
					item.ParentTable = nestedTable;
					item.ID = itemInstance.ItemID;
					ValueFieldList nestedTableItemFieldValues =
						GetValueFieldList(application, definition.AllFieldDefinitions.ValueFieldDefinitions, itemInstance);
					item.AllFields = new FieldList(nestedTableItemFieldValues);
					// Each item gets its own child table, with that item as its parent, and only
					// when the child definition has a non-null name.
					if (definition.ChildTableDefinition != null && definition.ChildTableDefinition.Name != null)
					{
						item.ChildTable = GetApiNestedTableInstanceFromSerializationInstance(application,
							definition.ChildTableDefinition, itemInstance.SubTable, item);
					}

					nestedTable.AddNestedTableItem(item);
				}
			}

			return nestedTable;
		}

		private static ValueFieldList GetValueFieldList(Application application, ValueFieldDefinitionList valueFieldDefinitions, UnityScriptFieldContainerBase fieldContainer)
		{
			ValueFieldList result = new ValueFieldList();
			foreach (ValueFieldDefinition definition in valueFieldDefinitions)
			{
				CustomActionValueField valueField = new CustomActionValueField(application, definition);
				// Only definitions with an entry in FieldValues are added. Example: definitions
				// [A, B] with FieldValues {A: 5} give a list holding just A set to 5; B is left
				// out rather than added empty.
				if (fieldContainer.FieldValues.TryGetValue(definition.Name, out object value))
				{
					valueField.SetValue(value);
					result.Add(valueField);
				}
			}

			return result;
		}
	}
}
