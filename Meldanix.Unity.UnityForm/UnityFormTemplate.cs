using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Meldanix.Unity.Extensions;
using Meldanix.Unity.UnityForm.Services;

namespace Meldanix.Unity.UnityForm
{
  /// <summary>
  /// Represents a Unity Form Template.
  /// </summary>
  public class FormTemplate : UnityObject, IIndexedByID
  {
    #region Public Properties

    /// <summary>
    /// The Field Definitions specified for this Form Template.
    /// </summary>
    public FieldDefinitionList AllFieldDefinitions
    {
      get
      {
        // The combined list is built once on first read and cached. Later changes to the source
        // lists are not reflected unless the setter replaces it.
        if (_allFieldDefinitions == null)
        {
          // fieldList is the same instance as _valueFieldDefinitions, so the calculated
          // definitions are appended into the value list itself rather than into a copy.
          ValueFieldDefinitionList fieldList = _valueFieldDefinitions;
          foreach (ValueFieldDefinition definition in _calculatedFieldDefinitions)
            fieldList.Add(definition);
          RepeaterDefinitionList repeaterDefinitions = _repeaterDefinitions;
          _allFieldDefinitions = new FieldDefinitionList(fieldList, repeaterDefinitions,
            _nestedTableDefinitions);
        }
        return _allFieldDefinitions;
      }
      internal set { _allFieldDefinitions = value; }
    }
    private FieldDefinitionList _allFieldDefinitions;

    /// <summary>
    /// The DocumentType associated with this Template.
    /// </summary>
    public DocumentType DocumentType
    {
      get
      {
        if (_documentType == null)
        {
          // Looked up lazily from the global document types. A null result is not cached, so a
          // missing type is searched for again on every read.
          _documentType = Application.Core.GlobalDocumentTypes.Find(DocumentTypeID);
        }

        return _documentType;
      }
    }
    private DocumentType _documentType;

    /// <summary>
    /// Please use <see cref="AllFieldDefinitions"/>.
    /// </summary>
    [Obsolete("Please use AllFieldDefinitions.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public FieldDefinitionList FieldDefinitions
    {
      // Forwards to AllFieldDefinitions, so reading this also builds and caches the combined
      // definition list.
      get { return AllFieldDefinitions.OldFieldDefinitions; }
    }

    /// <summary>
    /// The name of the FormTemplate.
    /// </summary>
    public string Name { get; internal set; }

    /// <summary>
    /// Please use <see cref="FieldDefinitions"/>.RepeaterDefinitions.
    /// </summary>
    [Obsolete("Please use FieldDefinitions.RepeaterDefinitions.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RepeaterDefinitionList RepeaterDefinitions
    {
      get { return AllFieldDefinitions.RepeaterDefinitions; }
    }

    /// <summary>
    /// RevisionID that the information was loaded from.
    /// </summary>
    public long RevisionID { get; internal set; }

    #endregion


    #region IIndexedByID Members

    /// <summary>
    /// Gets the unique ID of the Unity Form Template. This correlates to the DocumentID of the 
    /// Unity Form Template document.
    /// </summary>
    public long ID { get; internal set; }

    #endregion


    internal FormTemplate(Application app) : base(app)
    {
    }

    /// <summary>
    /// The visible and editable lists may be null. Either one being null makes the first
    /// accessibility check fetch both from the service.
    /// </summary>
    internal FormTemplate(Application app, long id, long revisionID, long docTypeID, string name,
      ValueFieldDefinitionList valueFieldDefinitions, 
      ValueFieldDefinitionList calculatedFieldDefinitions,
      RepeaterDefinitionList repeaterDefinitions, 
      NestedTableDefinitionList nestedTableDefinitions, 
      List<string> visibleFields, List<string> editableFields)
      : base(app)
    {
      ID = id;
      RevisionID = revisionID;
      DocumentTypeID = docTypeID;
      Name = name;
      _valueFieldDefinitions = valueFieldDefinitions;
      _calculatedFieldDefinitions = calculatedFieldDefinitions;
      _repeaterDefinitions = repeaterDefinitions;
      _nestedTableDefinitions = nestedTableDefinitions;
      _visibleFields = visibleFields;
      _editableFields = editableFields;
    }

    /// <summary>
    /// Determines whether a field defined on this form is editable.
    /// </summary>
    /// <param name="fieldDefinition">The field to check.</param>
    /// <returns>True if the field is editable, false if not</returns>
    public bool IsFieldEditable(FieldDefinition fieldDefinition)
    {
      if (fieldDefinition == null)
      {
        throw ArgumentExceptions.ObjectNull("fieldDefinition");
      }

      // The lists are filled on first use. A non-null empty list counts as already loaded and
      // means no field is editable.
      if (_editableFields == null)
      {
        populateFieldAccessibility();
      }

      // Matching is by field name, ordinal and case-sensitive, through List<string>.Contains.
      return _editableFields.Contains(fieldDefinition.Name);
    }

    /// <summary>
    /// Determines whether a field defined on this form is visible.
    /// </summary>
    /// <param name="fieldDefinition">The field to check.</param>
    /// <returns>True if the field is visible, false if not</returns>
    public bool IsFieldVisible(FieldDefinition fieldDefinition)
    {
      if (fieldDefinition == null)
      {
        throw ArgumentExceptions.ObjectNull("fieldDefinition");
      }

      // Either list being null triggers a reload that replaces both lists, including one that was
      // passed to the constructor.
      if (_visibleFields == null)
      {
        populateFieldAccessibility();
      }

      return _visibleFields.Contains(fieldDefinition.Name);
    }

    #region Internal Methods

    /// <summary>
    /// Both lists are reset before the service call. If the call throws, they stay empty and later
    /// checks report every field as hidden and read-only without calling the service again.
    /// </summary>
    private void populateFieldAccessibility()
    {
      _visibleFields = new List<string>();
      _editableFields = new List<string>();
      String fieldsNotSentResults;
      string visibleFields = Application.CoreContext.UnityFormServiceAccess.GetVisibleFieldList(this, out fieldsNotSentResults);
      // The out string fills the visible list and the returned string fills the editable list.
      // Swapping these two would swap visibility and editability.
      string[] visibleFieldArray = fieldsNotSentResults.Split('|');
      string[] editableFieldArray = visibleFields.Split('|');
      foreach (string fieldName in visibleFieldArray)
      {
        // Splitting on '|' yields empty entries for leading, trailing or doubled separators, so
        // those are skipped. For example "A||B|" gives A and B.
        if (!String.IsNullOrEmpty(fieldName))
        {
          _visibleFields.Add(fieldName);
        }
      }
      foreach (string fieldName in editableFieldArray)
      {
        if (!String.IsNullOrEmpty(fieldName))
        {
          _editableFields.Add(fieldName);
        }
      }
    }

    #endregion

    #region Private Fields

    private readonly ValueFieldDefinitionList _calculatedFieldDefinitions;
    private readonly NestedTableDefinitionList _nestedTableDefinitions;
    private readonly RepeaterDefinitionList _repeaterDefinitions;
    private readonly ValueFieldDefinitionList _valueFieldDefinitions;
    private List<string> _editableFields;
    private List<string> _visibleFields;

    #endregion


    internal long DocumentTypeID { get; set; }

  }

  /// <summary>
  /// A ReadOnlyCollection of FormTemplates.
  /// </summary>
  public class FormTemplateList : SearchableIndexedList<FormTemplate>
  {
    internal FormTemplateList()
    {
    }

    /// <summary>
    /// Find a <see cref="FormTemplate" /> instance referenced in this list by its name.
    /// </summary>
    /// <param name="formTemplateName">
    /// The name of the FormTemplate to find.
    /// </param>
    /// <returns>The found FormTemplate instance.</returns>
    public FormTemplate Find(string formTemplateName)
    {
      if (string.IsNullOrEmpty(formTemplateName))
      {
        throw ArgumentExceptions.StringNullOrEmpty("formTemplateName",
          formTemplateName);
      }

      // Returns the first template with an exactly matching name, compared ordinally and
      // case-sensitively. Duplicate names are resolved by list order.
      return Find(o => o.Name == formTemplateName);
    }

    /// <summary>
    /// Finds all of the FormTemplate elements matching the formTemplateName parameter
    /// and returns them as a new list. If no FormTemplates are found, an empty list will
    /// be returned.
    /// </summary>
    /// <param name="formTemplateName">The name to match.</param>
    /// <returns>A list of FormTemplates with the given name.</returns>
    public FormTemplateList FindAll(string formTemplateName)
    {
      if (string.IsNullOrEmpty(formTemplateName))
      {
        throw ArgumentExceptions.StringNullOrEmpty("formTemplateName", formTemplateName);
      }

      FormTemplateList retList = new FormTemplateList();
      // A name shared by several templates returns all of them, in list order.
      foreach (FormTemplate template in FindAll(o => o.Name == formTemplateName))
      {
        retList.Add(template);
      }

      return retList;
    }
  }

  /// <summary>
  /// A list of all available FormTemplates.
  /// </summary>
  internal class FormTemplateListImplementation : FormTemplateList
  {
    /// <summary>
    /// Every member reads through GetFormTemplateList, so the first access of any kind loads the
    /// full template list from the service when it is not already cached.
    /// </summary>
    public override int Count
    {
      get { return GetFormTemplateList().Count; }
    }

    public override FormTemplate this[int index]
    {
      get { return GetFormTemplateList()[index]; }
    }

    private Application Application { get; }

    public FormTemplateListImplementation(Application app)
    {
      Application = app;
    }

    public override bool Contains(FormTemplate item)
    {
      if (item == null)
      {
        return false;
      }
      FormTemplate found;
      // A per-item cached instance takes precedence. If that cache holds a different instance
      // under the same ID, the result is false without consulting the full list.
      if (Application.TryGetUserItem(item.ID, out found))
      {
        return EqualityComparer<FormTemplate>.Default.Equals(item, found);
      }

      return GetFormTemplateList().Contains(item);
    }

    public override void CopyTo(FormTemplate[] array, int arrayIndex)
    {
      if (array == null)
        throw new ArgumentNullException("array");

      if (arrayIndex < 0)
        throw new ArgumentOutOfRangeException("arrayIndex");

      // arrayIndex equal to array.Length passes this check, so an empty source can be copied to
      // the end. Capacity is otherwise left to List.CopyTo.
      if (arrayIndex > array.Length)
        throw new ArgumentException("arrayIndex");

      GetFormTemplateList().CopyTo(array, arrayIndex);
    }

    public override FormTemplate Find(long id)
    {
      // IDs of zero or less are rejected without any service call.
      if (id <= 0)
      {
        return null;
      }

      FormTemplate foundTemplate;
      if (!Application.TryGetUserItem(id, out foundTemplate))
      {
        //Item isn't cached, lets get it from the service.
        IUnityFormServiceAccess serviceAccess = Application.CoreContext.UnityFormServiceAccess;
        List<long> idList = new List<long>() { id };
        FormTemplateList serviceResult = serviceAccess.GetFormTemplatesByIds(idList);
        // The service result may be null, or may not contain the ID. In either case foundTemplate
        // is null, and ProcessTemplates skips null entries.
        foundTemplate = serviceResult?.Find(id);
        ProcessTemplates(new[] { foundTemplate });
        // Runs even when foundTemplate is null. Whether that caches a null entry depends on
        // AddItemToCache.
        Application.AddItemToCache(foundTemplate);
      }

      return foundTemplate;
    }

    public override IEnumerator<FormTemplate> GetEnumerator()
    {
      return GetFormTemplateList().GetEnumerator();
    }

    /// <summary>
    /// Links each child table definition back to its parent, recursing down the chain. A child with
    /// a null Name is treated as absent and cut off together with everything below it.
    /// </summary>
    private static void ProcessTableDefinition(NestedTableDefinition tableDefinition)
    {
      if (tableDefinition.ChildTableDefinition != null)
      {
        if (tableDefinition.ChildTableDefinition.Name == null)
        {
          tableDefinition.ChildTableDefinition = null;
          return;
        }
        tableDefinition.ChildTableDefinition.ParentTableDefinition = tableDefinition;
        ProcessTableDefinition(tableDefinition.ChildTableDefinition);
      }
    }

    private static void ProcessTemplates(IEnumerable<FormTemplate> templates)
    {
      // Deferred LINQ over the templates. Reading AllFieldDefinitions here also builds each
      // template's cached combined list.
      var nestedTables = templates.Where(t => t != null).SelectMany(t => t.AllFieldDefinitions.NestedTableDefinitions);
      foreach (var tableDefinition in nestedTables)
      {
        ProcessTableDefinition(tableDefinition);
      }
    }

    private IList<FormTemplate> GetFormTemplateList()
    {
      IList<FormTemplate> templateList;

      // The full list is fetched and processed once, then cached. Parent links are therefore set
      // only on lists that pass through here or through Find.
      if (!Application.TryGetUserList(out templateList))
      {
        templateList = Application.CoreContext.UnityFormServiceAccess.GetFormTemplates();
        ProcessTemplates(templateList);
        Application.AddUserListToCache(templateList);
      }
      return templateList;
    }
  }
}
