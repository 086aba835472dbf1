using System;
using System.ComponentModel;

using Meldanix.Unity.Extensions;
using Meldanix.Unity.UnityForm;

namespace Meldanix.Unity
{
	/// <summary>
	/// Optional properties for creating a new document with a Unity Form.
	/// </summary>
	public sealed class StoreNewUnityFormProperties : AddOnlyKeywordModifier, IStoreDocumentOptionalProperties
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="StoreNewUnityFormProperties" /> class, setting needed information.
		/// </summary>
		/// <param name="application">The application instance that is used to do work across the API.</param>
		/// <param name="template">The <see cref="Meldanix.Unity.UnityForm.FormTemplate" /> that is used to create the document.</param>
		internal StoreNewUnityFormProperties(Application application, FormTemplate template)
			: base(application, template.DocumentType, false)
		{
			// The base constructor reads template.DocumentType before this check runs, so a null
			// template fails there with a NullReferenceException rather than with this argument
			// exception.
			if (template == null)
			{
				throw ArgumentExceptions.ObjectNull(nameof(template));
			}
			this.Template = template;
			this.Fields = new UnityForm.FieldList();
			this.NestedTables = new NestedTableList();
			this.Repeaters = new RepeaterList();
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// <para>
		/// Indicates whether to allow Application Server eventing.
		/// </para>
		/// <para>
		/// If the IsUsingAppServerEventing configurable application setting is true,
		/// set this flag to false to prevent the system from raising the
		/// eventing defined in the IsUsingAppServerEventing configurable setting.
		/// </para>
		/// </summary>
		[Obsolete(
			"This property was improperly exposed and should not be used.",
			error: true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AllowLogging { get; set; } = true;

		/// <summary>
		/// Indicates whether the document name should be automatically generated.
		/// </summary>
		[Obsolete(
			"This property was improperly exposed and should not be used.",
			error: true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AutoName { get; set; } = true;

		/// <summary>
		/// The user created comment to add to the new document.
		/// </summary>
		public string Comment { get; set; }

		/// <summary>
		/// The Diskgroup ID to use for storing this document.
		/// </summary>
		/// <remarks>
		/// If this value is not set or is set to a value less than zero, Unity sets the DiskGroupID
		/// to an internally determined value.
		/// </remarks>
		public long DiskgroupID { get; set; }

		/// <summary>
		/// The document date to use when this document is revised.
		/// </summary>
		/// <remarks>
		/// If this value is empty, Unity sets the DocumentDate to either
		/// the document date of the previous document or the current date depending
		/// on the date setting of the document type.
		/// </remarks>
		/// <seealso cref="DocumentDateType" />
		public DateTime? DocumentDate { get; set; }

		/// <summary>
		/// Flag indicating if keysets associated with the document type should be
		/// automatically expanded for the document.
		/// </summary>
		/// <remarks>
		/// Warning:  Unity Keyword Retrieval can be very slow in some level of nesting. Use this option 
		/// sparingly and for documents that will not expand many keyword sets.
		/// </remarks>
		public bool ExpandKeysets { get; set; }

		/// <summary>
		/// Optional storage options for configuring store document actions.
		/// </summary>
		/// <exception cref="System.ArgumentException">An option is specified that's not valid.</exception>
		public StoreDocumentOptions Options
		{
			get
			{
				return _options;
			}
			set
			{
				// To allow a new store option here, add it to this mask; otherwise the setter
				// rejects it.
				const StoreDocumentOptions validOptions =
					StoreDocumentOptions.SkipWorkflow |
					StoreDocumentOptions.SkipAutoFoldering;
				// A value passes only when it sets no bits outside SkipWorkflow and
				// SkipAutoFoldering. Zero, a combination of both, or either one alone is accepted;
				// any other flag makes the OR differ from validOptions.
				if ((value | validOptions) != validOptions)
				{
					throw ArgumentExceptions.Custom(
						nameof(value),
						"Invalid options specified.");
				}
				this._options = value;
			}
		}

		/// <summary>
		/// The template used to create the document.
		/// </summary>
		internal FormTemplate Template { get; }

		/// <summary>
		/// A collection of fields for the new document.
		/// </summary>
		internal UnityForm.FieldList Fields { get; set; }

		/// <summary>
		/// A collection of nested tables for the new document.
		/// </summary>
		internal NestedTableList NestedTables { get; set; }

		/// <summary>
		/// A collection of repeaters for the new document.
		/// </summary>
		internal RepeaterList Repeaters { get; set; }

		private StoreDocumentOptions _options;

		#endregion Properties

		#region Methods

		/// <summary>
		/// Adds a child nested table item to a parent nested table item in the new document.
		/// </summary>
		/// <param name="parentItem">The parent item to add a child to.</param>
		/// <param name="childItem">The child item to add to the parent.</param>
		/// <exception cref="System.InvalidOperationException">The parent nested table item has not yet been added to the document.</exception>
		/// <remarks>
		/// Nested table items must be added via a depth-first algorithm.
		/// The parent nested table item(s) must be added before any child nested table items.
		/// </remarks>
		public void AddChildNestedTableItem(
			EditableNestedTableItem parentItem,
			EditableNestedTableItem childItem)
		{
			if (parentItem == null)
			{
				throw ArgumentExceptions.ObjectNull(nameof(parentItem));
			}
			if (childItem == null)
			{
				throw ArgumentExceptions.ObjectNull(nameof(childItem));
			}
			NestedTableItem changes = parentItem.ChangeItem;
			// The parent is matched by definition name against the template's nested table
			// definitions. A parent whose definition is not on the template fails here, before the
			// document's own tables are consulted.
			var expectedParentTable = Template.AllFieldDefinitions.NestedTableDefinitions.Find(changes.Definition.Name);
			if (expectedParentTable == null)
			{
				throw new InvalidOperationException("The specified parent nested table item is not valid for a top table item on the form template.");
			}

			NestedTable toAddChildTo = NestedTables.Find(expectedParentTable.Name);
			// A table that is missing, or that exists with no items, means no parent was added
			// yet. This enforces the depth-first order: parents first, then children.
			if (toAddChildTo == null || toAddChildTo.NestedTableItems.Count == 0)
			{
				throw new InvalidOperationException("Child items cannot be added to a nested table without parent items.");
			}

			bool foundParent = false;
			foreach (NestedTableItem itemToAddTo in toAddChildTo.NestedTableItems)
			{
				// The match is by reference, so the parent must be the same ChangeItem instance
				// passed earlier to AddParentNestedTableItem. An equal-looking copy will not
				// match.
				if (itemToAddTo == changes)
				{
					itemToAddTo.ChildTable.AddNestedTableItem(childItem.ChangeItem);
					foundParent = true;
					break;
				}
			}
			if (!foundParent)
			{
				throw new InvalidOperationException("The parent nested table item must be added before child items can be added to it.");
			}
		}

		/// <summary>
		/// Adds a Field to the new document.
		/// </summary>
		/// <exception cref="System.ArgumentNullException"><paramref name="field"/> is null.</exception>
		/// <exception cref="System.InvalidOperationException">
		/// The specified field name is not a definition in the registered form template or the field was not of the value field type,
		/// or an instance of the field already exists.
		/// </exception>
		public void AddField(UnityForm.Field field)
		{
			if (field == null)
			{
				throw ArgumentExceptions.ObjectNull(nameof(field));
			}

			// The order matters: existence in the template is checked first, then the value-field
			// type, then duplicates. Each step throws InvalidOperationException, so the first
			// failing rule decides the message.
			ValidateFieldDefinitionExistsInFormTemplate(field.Name);
			ValidateIsValueFieldDefinition(field.FieldDefinition);
			AddValidatedField(field);
		}

		/// <summary>
		/// Adds a String type Field to the new document.
		/// </summary>
		/// <exception cref="System.ArgumentException"><paramref name="fieldName" /> is empty.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="fieldName" /> is null.</exception>
		/// <exception cref="System.InvalidOperationException">
		/// The specified field name is not a definition in the registered form template or the field was not of the value field type,
		/// or an instance of the field already exists.
		/// </exception>
		public void AddField(string fieldName, string value)
		{
			if (string.IsNullOrEmpty(fieldName))
			{
				throw ArgumentExceptions.StringNullOrEmpty(nameof(fieldName), fieldName);
			}
			// The definition comes from the template rather than from the caller. The overloads
			// below differ only in the value type passed to CreateField.
			ValueFieldDefinition valueFieldDefinition = ValidateIsValueFieldDefinition(ValidateFieldDefinitionExistsInFormTemplate(fieldName));
			AddValidatedField(valueFieldDefinition.CreateField(value));
		}

		/// <summary>
		/// Adds a Decimal type Field to the new document.
		/// </summary>
		/// <exception cref="System.ArgumentException"><paramref name="fieldName" /> is empty.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="fieldName" /> is null.</exception>
		/// <exception cref="System.InvalidOperationException">
		/// The specified field name is not a definition in the registered form template or the field was not of the value field type,
		/// or an instance of the field already exists.
		/// </exception>
		public void AddField(string fieldName, decimal value)
		{
			if (string.IsNullOrEmpty(fieldName))
			{
				throw ArgumentExceptions.StringNullOrEmpty(nameof(fieldName), fieldName);
			}
			ValueFieldDefinition valueFieldDefinition = ValidateIsValueFieldDefinition(ValidateFieldDefinitionExistsInFormTemplate(fieldName));
			AddValidatedField(valueFieldDefinition.CreateField(value));
		}

		/// <summary>
		/// Adds a Double type Field to the new document.
		/// </summary>
		/// <exception cref="System.ArgumentException"><paramref name="fieldName" /> is empty.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="fieldName" /> is null.</exception>
		/// <exception cref="System.InvalidOperationException">
		/// The specified field name is not a definition in the registered form template or the field was not of the value field type,
		/// or an instance of the field already exists.
		/// </exception>
		public void AddField(string fieldName, double value)
		{
			if (string.IsNullOrEmpty(fieldName))
			{
				throw ArgumentExceptions.StringNullOrEmpty(nameof(fieldName), fieldName);
			}
			ValueFieldDefinition valueFieldDefinition = ValidateIsValueFieldDefinition(ValidateFieldDefinitionExistsInFormTemplate(fieldName));
			AddValidatedField(valueFieldDefinition.CreateField(value));
		}

		/// <summary>
		/// Adds a Date type Field to the new document.
		/// </summary>
		/// <exception cref="System.ArgumentException"><paramref name="fieldName" /> is empty.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="fieldName" /> is null.</exception>
		/// <exception cref="System.InvalidOperationException">
		/// The specified field name is not a definition in the registered form template or the field was not of the value field type,
		/// or an instance of the field already exists.
		/// </exception>
		public void AddField(string fieldName, DateTime value)
		{
			if (string.IsNullOrEmpty(fieldName))
			{
				throw ArgumentExceptions.StringNullOrEmpty(nameof(fieldName), fieldName);
			}
			ValueFieldDefinition valueFieldDefinition = ValidateIsValueFieldDefinition(ValidateFieldDefinitionExistsInFormTemplate(fieldName));
			AddValidatedField(valueFieldDefinition.CreateField(value));
		}

		/// <summary>
		/// Adds a Long type Field to the new document.
		/// </summary>
		/// <exception cref="System.ArgumentException"><paramref name="fieldName" /> is empty.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="fieldName" /> is null.</exception>
		/// <exception cref="System.InvalidOperationException">
		/// The specified field name is not a definition in the registered form template or the field was not of the value field type,
		/// or an instance of the field already exists.
		/// </exception>
		public void AddField(string fieldName, long value)
		{
			if (string.IsNullOrEmpty(fieldName))
			{
				throw ArgumentExceptions.StringNullOrEmpty(nameof(fieldName), fieldName);
			}
			ValueFieldDefinition valueFieldDefinition = ValidateIsValueFieldDefinition(ValidateFieldDefinitionExistsInFormTemplate(fieldName));
			AddValidatedField(valueFieldDefinition.CreateField(value));
		}

		/// <summary>
		/// Adds a parent nested table item to the new document.
		/// </summary>
		/// <param name="item">The item to add.</param>
		/// <exception cref="System.InvalidOperationException">The nested table item is for a child nested table.</exception>
		/// <remarks>
		/// Nested table items must be added via a depth-first algorithm.
		/// The parent nested table item(s) must be added before any child nested table items.
		/// </remarks>
		public void AddParentNestedTableItem(EditableNestedTableItem item)
		{
			if (item == null)
			{
				throw ArgumentExceptions.ObjectNull(nameof(item));
			}

			NestedTableItem changes = item.ChangeItem;

			var nestedTableDefinition = Template.AllFieldDefinitions.NestedTableDefinitions.Find(changes.Definition.Name);
			if (nestedTableDefinition == null)
			{
				throw new InvalidOperationException("The specified nested table item is not valid for a parent table item on the form template.");
			}

			// The first item for a definition creates its NestedTable and registers it; later
			// items with the same definition name reuse that table.
			NestedTable nestedTable = NestedTables.Find(nestedTableDefinition.Name);
			if (nestedTable == null)
			{
				nestedTable = new NestedTable(Application, nestedTableDefinition);
				NestedTables.Add(nestedTable);
			}
			nestedTable.AddNestedTableItem(changes);
		}

		/// <summary>
		/// Adds a repeater item to the new document.
		/// </summary>
		/// <param name="editableRepeaterItem">The item to add.</param>
		public void AddRepeaterItem(EditableRepeaterItem editableRepeaterItem)
		{
			if (editableRepeaterItem == null)
			{
				throw ArgumentExceptions.ObjectNull(nameof(editableRepeaterItem));
			}
			RepeaterItem item = editableRepeaterItem.ChangeItem;
			// Repeaters are keyed by definition name. A repeater is created lazily on its first
			// item.
			Repeater repeater = Repeaters.Find(item.Definition.Name);
			if (repeater == null)
			{
				repeater = new Repeater(Application, item.Definition);
				Repeaters.Add(repeater);
			}
			// An item's ID is its zero-based position within its repeater. For example, the third
			// item added to a repeater gets ID 2. Any ID already set on the item is overwritten.
			item.ID = repeater.RepeaterItems.Count;
			repeater.AddRepeaterItem(item);
		}

		private static ValueFieldDefinition ValidateIsValueFieldDefinition(FieldDefinition fieldDefinition)
		{
			// Any definition that is not a ValueFieldDefinition is rejected, because only value
			// fields can take a plain value.
			var definition = fieldDefinition as ValueFieldDefinition;
			if (definition == null)
			{
				throw new InvalidOperationException("Field " + fieldDefinition.Name + " is not a value field.");
			}
			return definition;
		}

		private void AddValidatedField(UnityForm.Field field)
		{
			// A duplicate is detected by definition name, so each field can be added at most once
			// per document.
			if (Fields.Find(field.FieldDefinition.Name) != null)
			{
				throw new InvalidOperationException("An instance of this field has already been added to the form. Cannot add multiple instances.");
			}
			Fields.Add(field);
		}

		private FieldDefinition ValidateFieldDefinitionExistsInFormTemplate(string fieldName)
		{
			var definition = Template.AllFieldDefinitions.Find(fieldName);
			if (definition == null)
			{
				throw new InvalidOperationException(
					"Field " + fieldName + " does not exist in form template.");
			}
			return definition;
		}

		#endregion Methods
	}
}
