using System;
using System.ComponentModel;
using Meldanix.Types;
using Meldanix.Public;

namespace Meldanix.Unity.UnityForm
{
  /// <summary>
  ///  Represents the value of a repeater.
  /// </summary>
  public class Repeater : RepeaterBase<RepeaterDefinition>
  {
    /// <summary>
    /// Gets/sets the data of this repeater.
    /// </summary>
    public RepeaterItemList RepeaterItems { get; internal set; } = new RepeaterItemList();

    internal Repeater(Application application)
      : base(application)
    {
    }

    internal Repeater(Application application, RepeaterDefinition repeaterDefinition)
      : base(application, repeaterDefinition)
    {
    }

    /// <summary>
    /// Gets/sets the repeator definition associated with this repeater.
    /// </summary>
    [Obsolete("Use FieldDefinition")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RepeaterDefinition RepeaterDefinition
    {
      get { return FieldDefinition; }

      internal set { FieldDefinition = value; }
    }

    internal void AddRepeaterItem(RepeaterItem item)
    {
      if (item == null)
      {
        throw ArgumentExceptions.ObjectNull("item");
      }

      RepeaterItems.Add(item);
    }

    protected override void populateChildDefinitions()
    {
      foreach (RepeaterItem repeaterItem in RepeaterItems)
      {
        repeaterItem.Definition = FieldDefinition;
      }
    }
  }

  /// <summary>
  /// A ReadOnlyCollection of Repeaters.
  /// </summary>
  public sealed class RepeaterList : SearchableIndexedList<Repeater>
  {
    internal RepeaterList()
    {
    }

    /// <summary>
    /// Finds a repeater in the collection based on a field definition.
    /// </summary>
    /// <param name="fieldDefinition">The field definition of a field that lies underneath the repeater that is sought</param>
    /// <returns>The found repeater or null if a repeater with the specified field definition does not exist.</returns>
    public Repeater Find(FieldDefinition fieldDefinition)
    {
      if (fieldDefinition == null)
      {
        throw ArgumentExceptions.ObjectNull("fieldDefinition");
      }
      foreach (Repeater repeater in this)
      {
        FieldDefinition repeaterField = repeater.FieldDefinition.AllFieldDefinitions.Find(
          f => f.Name == fieldDefinition.Name);
        if (repeaterField != null)
        {
          return repeater;
        }
      }
      return null;
    }
  }

  /// <summary>
  /// Represents the value of a repeater or nested table.
  /// </summary>
  public abstract class RepeaterBase<TDefinition> : Field, IIndexedByName where TDefinition : RepeaterDefinitionBase
  {
    /// <summary>
    ///  Gets/sets the repeator defintion associated with this repeater.
    /// </summary>
    public TDefinition FieldDefinition
    {
      // Reads the Field base storage with a cast. An InvalidCastException is thrown if a
      // definition of another type was stored through the base setter.
      get
      {
        return (TDefinition)_fieldDefinition;
      }

      internal set
      {
        base.FieldDefinition = value;
        // The base definition is assigned before the children are repopulated, so the items see
        // the new definition.
        populateChildDefinitions();
      }
    }

    internal TDefinition Definition
    {
      get { return FieldDefinition; }
    }

    internal RepeaterBase(Application application)
      : base(application)
    {
    }

    protected abstract void populateChildDefinitions();

    internal RepeaterBase(Application application, TDefinition definition)
      : base(application)
    {
      if (definition == null)
      {
        throw ArgumentExceptions.ObjectNull("definition");
      }

      // The base property is set directly so populateChildDefinitions does not run during
      // construction, while derived item lists may not yet be initialised.
      base.FieldDefinition = (FieldDefinition) definition;
    }
  }

  /// <summary>
  ///  Represents the structure of a repeater within a UnityForm.
  /// </summary>
  public class RepeaterDefinition : RepeaterDefinitionBase
  {
    private KeywordRecordType _keywordRecordType;

    /// <summary>
    /// Please use <see cref="RepeaterDefinitionBase.AllFieldDefinitions"/>.
    /// </summary>
    [Obsolete("Please use AllFieldDefinitions")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public FieldDefinitionList FieldDefinitions
    {
      get
      {
        // A new list is built on every read and holds value fields only, with no calculated
        // fields.
        FieldDefinitionList fieldDefinitions = new FieldDefinitionList();

        foreach (ValueFieldDefinition definition in _valueFieldDefinitions)
        {
          fieldDefinitions.Add(definition);
        }

        return fieldDefinitions;
      }
    }

    /// <summary>
    /// Please use "<see cref="FieldDefinition.Source"/> == FieldSource.Xml"/>.
    /// </summary>
    [Obsolete("Use the FieldDefinitions Property and its Properties to find this " +
      "information.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool HasXmlFields
    {
      get
      {
        // Reads the obsolete property above, which rebuilds the value-only list on each call.
        foreach (FieldDefinition definition in FieldDefinitions)
        {
          if (definition.Source == FieldSource.Xml)
          {
            return true;
          }
        }
        return false;
      }
    }
    /// <summary>
    /// If the repeater is linked to a keyword record this property will return its record type.
    /// If not this proprety will return null.
    /// </summary>
    public KeywordRecordType KeywordRecordType
    {
      get
      {
        // The record type is resolved only for keyword-sourced repeaters. For any other source,
        // this returns whatever the constructor supplied.
        if (InternalSource.HasValue)
        {
          if (InternalSource.Value == InternalFieldSource.Keyword)
          {
            if (_keywordRecordType == null)
            {
              // SourceParameter must convert to a long. A value that cannot be converted throws
              // here on each read, since nothing is cached.
              _keywordRecordType = Application.Core.KeywordRecordTypes.Find(
                    Convert.ToInt64(SourceParameter));
            }
          }
        }

        return _keywordRecordType;
      }
    }

    internal RepeaterDefinition(Application app)
      : base(app)
    {
    }

    internal RepeaterDefinition(Application app, string name,
      KeywordRecordType keywordRecordType, ValueFieldDefinitionList fieldDefinitions,
      ValueFieldDefinitionList calculatedFieldDefinitions)
      :
        base(app, name, fieldDefinitions, calculatedFieldDefinitions)
    {
      _keywordRecordType = keywordRecordType;
    }

    /// <summary>
    /// Creates a new empty EditableRepeaterItem instance for writing and adding to the FormsEditor.
    /// </summary>
    /// <returns>The new empty EditableRepeaterItem instance.</returns>
    public EditableRepeaterItem CreateEditableRepeaterItem()
    {
      return new EditableRepeaterItem(Application, new RepeaterItem(Application, this));
    }
  }

  /// <summary>
  /// A ReadOnlyCollection of RepeaterDefinitions.
  /// </summary>
  public sealed class RepeaterDefinitionList : SearchableIndexedList<RepeaterDefinition>
  {
    internal RepeaterDefinitionList()
    {
    }
  }

  /// <summary>
  ///  Represents the structure of a repeater within a UnityForm.
  /// </summary>
  public abstract class RepeaterDefinitionBase : FieldDefinition, IIndexedByName
  {
    internal ValueFieldDefinitionList _valueFieldDefinitions;
    private readonly ValueFieldDefinitionList _calculatedFieldDefinitions;
    private FieldDefinitionList _fieldDefinitions;

    /// <summary>
    /// The definitions of all of the fields this repeater.
    /// </summary>
    public FieldDefinitionList AllFieldDefinitions
    {
      get
      {
        // Value definitions come first, then calculated ones. Built once and cached. Null source
        // lists throw here.
        if (_fieldDefinitions == null)
        {
          _fieldDefinitions = new FieldDefinitionList();

          foreach (ValueFieldDefinition definition in _valueFieldDefinitions)
            _fieldDefinitions.Add(definition);

          foreach (ValueFieldDefinition definition in _calculatedFieldDefinitions)
            _fieldDefinitions.Add(definition);
        }

        return _fieldDefinitions;
      }
      internal set { _fieldDefinitions = value; }
    }

    internal RepeaterDefinitionBase(Application app) : base(app)
    {
    }

    internal RepeaterDefinitionBase(Application app, string name,
      ValueFieldDefinitionList fieldDefinitions,
      ValueFieldDefinitionList calculatedFieldDefinitions)
      : this(app)
    {
      _name = name;
      _valueFieldDefinitions = fieldDefinitions;
      _calculatedFieldDefinitions = calculatedFieldDefinitions;
    }
  }

  /// <summary>
  /// Represents a single Repeater Item.
  /// </summary>
  public class RepeaterItem : RepeaterItemBase<RepeaterDefinition>
  {
    /// <summary>
    /// Please use the AllFields property.
    /// </summary>
    [Obsolete("Please use the AllFields property.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public FieldList Fields
    {
      get { return AllFields.OldFields; }
    }

    internal RepeaterItem(Application app)
      : base(app)
    {
    }

    internal RepeaterItem(Application app, RepeaterDefinition repeaterDefinition)
      : base(app, repeaterDefinition)
    {
    }

    /// <summary>
    /// Creates a new empty EditableRepeaterItem instance for editing and adding to a FormsEditor.
    /// </summary>
    /// <returns>The new empty EditableRepeaterItem instance.</returns>
    public EditableRepeaterItem CreateEditableRepeaterItem()
    {
      return new EditableRepeaterItem(Application, this);
    }
  }

  /// <summary>
  ///  A ReadOnlyCollection of RepeaterItems.
  /// </summary>
  public sealed class RepeaterItemList : SearchableIndexedList<RepeaterItem>
  {
    internal RepeaterItemList()
    {
    }

    /// <summary>
    /// Find a RepeaterItem instance referenced in this list by a field it contains.
    /// </summary>
    /// <param name="field">field to use to find first RepeaterItem with this field in it.</param>
    /// <returns>The found first RepeaterItem with the given field.</returns>
    /// <exception cref="ArgumentNullException">field</exception>
    public RepeaterItem Find(Field field)
    {
      if (field == null)
      {
        throw ArgumentExceptions.ObjectNull("field");
      }

      foreach (RepeaterItem item in this)
      {
        if (item.AllFields.Find(getMatchingField(field)) != null)
        {
          return item;
        }
      }
      return null;
    }
    /// <summary>
    /// Find all of the RepeaterItems in this list that contains the given field.
    /// </summary>
    /// <param name="field">field to search for in each RepeaterItem.</param>
    /// <returns>A new RepeaterItemList containing all of the found RepeaterItems.</returns>
    /// <exception cref="ArgumentNullException">field</exception>
    public RepeaterItemList FindAll(Field field)
    {
      if (field == null)
      {
        throw ArgumentExceptions.ObjectNull("field");
      }

      RepeaterItemList retList = new RepeaterItemList();

      foreach (RepeaterItem item in this)
      {
        if (item.AllFields.Find(getMatchingField(field)) != null)
        {
          retList.Add(item);
        }
      }
      return retList;
    }
    /// <summary>
    /// Equality used by the item Find methods. Both fields must be ValueFields with the same name
    /// and data type. They then match if both are empty or if their values are equal through
    /// object.Equals.
    /// </summary>
    internal static Predicate<Field> getMatchingField(Field field)
    {
      return delegate(Field f)
      {
        ValueField valField = f as ValueField;
        ValueField valField2 = field as ValueField;
        return valField != null && (valField2 != null &&
            (valField.Name == field.Name &&
            valField.FieldDefinition.DataType == valField2.FieldDefinition.DataType &&
            ((valField.IsEmpty && valField.IsEmpty == valField2.IsEmpty) ||
            Equals(valField.Value, valField2.Value))));
      };
    }
  }

  public abstract class RepeaterItemBase<TDefinition> : UnityObject, IIndexedByID
    where TDefinition : RepeaterDefinitionBase
  {
    /// <summary>
    /// Marks an item that has no stored ID yet. Items start with this value and serialise it
    /// unchanged.
    /// </summary>
    internal const long DEFAULT_ID = -1;

    private FieldList _allFields;
    private TDefinition _definition;
    private readonly ValueFieldList _valueFields = new ValueFieldList();

    /// <summary>
    /// The fields below this repeater item.
    /// </summary>
    public FieldList AllFields
    {
      get
      {
        if (_allFields == null)
        {
          // Built from the item's own value-field list, which is empty unless filled elsewhere.
          _allFields = new FieldList(_valueFields);
        }
        return _allFields;
      }
      internal set { _allFields = value; }
    }

    #region IIndexedByID Members

    long IIndexedByID.ID
    {
      get { return ID; }
    }

    #endregion

    internal TDefinition Definition
    {
      get { return _definition; }
      set
      {
        _definition = value;
        // Setting the definition rebinds every field to the definition of the same name. A field
        // whose name is not found gets a null definition.
        populateChildTemplates();
      }
    }
    internal long ID { get; set; } = DEFAULT_ID;

    internal RepeaterItemBase(Application app) : base(app)
    {
    }

    internal RepeaterItemBase(Application app, TDefinition definition)
      : this(app)
    {
      if (definition == null)
      {
        throw ArgumentExceptions.ObjectNull("definition");
      }
      _definition = definition;

      // load up all fields, for how it is set up there are value
      //  and calculated fields, which we should load up
      _allFields = new FieldList();
      foreach (var fieldDefinition in definition.AllFieldDefinitions)
      {
        // Only value definitions get a blank field, so a new item always starts with one empty
        // field per value or calculated definition.
        if (fieldDefinition is ValueFieldDefinition)
        {
          _allFields.Add(fieldDefinition.CreateBlankField());
        }
      }

    }

    internal virtual RepeaterItemBase<TDefinition> Clone()
    {
      // Shallow copy, so the definition and the ID are shared with the original. Only the field
      // list is replaced with a clone.
      RepeaterItemBase<TDefinition> clonedRepItem =
        MemberwiseClone() as RepeaterItemBase<TDefinition>;

      if (AllFields != null)
        clonedRepItem.AllFields = AllFields.Clone();

      return clonedRepItem;
    }

    private void populateChildTemplates()
    {
      foreach (Field field in AllFields)
      {
        field.FieldDefinition = Definition.AllFieldDefinitions.Find(field.Name);
      }
    }
  }
}
