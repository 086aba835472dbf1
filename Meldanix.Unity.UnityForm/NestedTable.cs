using System;
using Meldanix.Types;
using Meldanix.Public;

namespace Meldanix.Unity.UnityForm
{
  /// <summary>
  /// Represents the value of a Nested Table.
  /// </summary>
  public class NestedTable : RepeaterBase<NestedTableDefinition>
  {
    /// <summary>
    /// Gets/sets the parent item of this Nested Table.
    /// </summary>
    public NestedTableItem ParentItem { get; internal set; }

    /// <summary>
    /// Gets/sets the data of this NestedTable.
    /// </summary>
    public NestedTableItemList NestedTableItems { get; internal set; } =
      new NestedTableItemList();

    internal NestedTable(Application application)
      : base(application)
    {
    }

    internal NestedTable(Application application, NestedTableDefinition nestedTableDefinition)
      : base(application, nestedTableDefinition)
    {
    }

    /// <summary>
    /// Attaches NestedTableItem to NestedTable object.
    /// </summary>
    /// <param name="item">NestedTableItem to add to this NestedTable</param>
    internal void AddNestedTableItem(NestedTableItem item)
    {
      if (item == null)
      {
        throw ArgumentExceptions.ObjectNull("item");
      }
      // The parent link is set before the item is added, so every item in NestedTableItems points
      // back to this table.
      item.ParentTable = this;
      NestedTableItems.Add(item);
    }

    /// <summary>
    /// Runs from the FieldDefinition setter, so replacing the definition pushes it to every item,
    /// and each item then rebinds its fields by name.
    /// </summary>
    protected override void populateChildDefinitions()
    {
      foreach (NestedTableItem item in NestedTableItems)
      {
        item.Definition = FieldDefinition;
      }
    }
  }

  /// <summary>
  /// A ReadOnlyCollection of NestedTables.
  /// </summary>
  public sealed class NestedTableList : SearchableIndexedList<NestedTable>
  {
    internal NestedTableList()
    {
    }

    /// <summary>
    /// Finds a NestedTable in the collection based on a field definition.
    /// </summary>
    /// <param name="fieldDefinition">The field definition of a field that lies underneath the NestedTable that is sought.</param>
    /// <returns>The found NestedTable or null if a NestedTable with the specified field definition does not exist.</returns>
    public NestedTable Find(FieldDefinition fieldDefinition)
    {
      if (fieldDefinition == null)
      {
        throw ArgumentExceptions.ObjectNull("fieldDefinition");
      }
      foreach (NestedTable nestedTable in this)
      {
        // Matches by field name only, across the table's own definitions. The first table
        // containing the name wins, and child tables are not searched.
        FieldDefinition tableField = nestedTable.FieldDefinition.AllFieldDefinitions.Find(
          f => f.Name == fieldDefinition.Name);

        if (tableField != null)
        {
          return nestedTable;
        }
      }
      return null;
    }
  }

  /// <summary>
  /// Represents a Nested Table within a UnityForm document's keywords.
  /// </summary>
  public class NestedTableDefinition : RepeaterDefinitionBase
  {
    /// <summary>
    /// The field definition of this NestedTable's child table, if it exists.
    /// </summary>
    public NestedTableDefinition ChildTableDefinition { get; internal set; }

    /// <summary>
    /// The field definition of this NestedTable's parent table. A top-level table will be null.
    /// </summary>
    public NestedTableDefinition ParentTableDefinition { get; internal set; }

    internal NestedTableDefinition(Application app) : base(app)
    {
    }

    internal NestedTableDefinition(Application app, string name,
      ValueFieldDefinitionList fieldDefinitions, ValueFieldDefinitionList calculatedFieldDefinitions)
      : base(app, name, fieldDefinitions, calculatedFieldDefinitions)
    {
    }

    /// <summary>
    /// Creates a new empty EditableNestedTableItem instance for writing and adding to the FormsEditor.
    /// </summary>
    /// <returns>The new empty EditableNestedTableItem instance.</returns>
    public EditableNestedTableItem CreateEditableNestedTableItem()
    {
      // The new item creates an empty ChildTable whenever this definition has a child definition.
      return new EditableNestedTableItem(Application, new NestedTableItem(Application, this));
    }

    /// <summary>
    /// Finds the top most nested table definition in a nested hierarchy.
    /// </summary>
    /// <returns>A nested table that has no parent</returns>
    internal NestedTableDefinition GetTopTableDefinition()
    {
      // Recursive walk up the parent chain. It terminates only if ParentTableDefinition links form
      // no cycle.
      if (ParentTableDefinition != null)
      {
        return ParentTableDefinition.GetTopTableDefinition();
      }
      return this;
    }

    /// <summary>
    /// Finds if this nested table is the topmost
    /// </summary>
    /// <returns>True if it is the topmost Nested Table Definition</returns>
    internal bool IsTopTable()
    {
      // Reference comparison, so a definition counts as top only if it is itself the root of its
      // parent chain.
      return ReferenceEquals(this, GetTopTableDefinition());
    }
  }

  /// <summary>
  /// A ReadOnlyCollection of NestedTableDefinitions.
  /// </summary>
  public sealed class NestedTableDefinitionList : SearchableIndexedList<NestedTableDefinition>
  {
    internal NestedTableDefinitionList()
    {
    }
  }

  /// <summary>
  /// Represents a single Nested Table Item.
  /// </summary>
  public sealed class NestedTableItem : RepeaterItemBase<NestedTableDefinition>
  {
    /// <summary>
    /// Child table of this item, if it exists.
    /// </summary>
    public NestedTable ChildTable { get; internal set; }

    /// <summary>
    /// The table that this item is associated with.
    /// </summary>
    public NestedTable ParentTable { get; set; }
    
    internal NestedTableItem(Application app)
      : base(app)
    {
    }

    internal NestedTableItem(Application app, NestedTableDefinition definition)
      : base(app, definition)
    {
      // Only a child definition is attached here. The child table starts with no items.
      if (definition.ChildTableDefinition != null)
      {
        ChildTable = new NestedTable(app, definition.ChildTableDefinition);
      }
    }

    /// <summary>
    /// Creates a new empty EditableNestedTableItem instance for editing and adding to a FormsEditor.
    /// </summary>
    /// <returns>The new empty EditableNestedTableItem instance.</returns>
    public EditableNestedTableItem CreateEditableNestedTableItem()
    {
      return new EditableNestedTableItem(Application, this);
    }

    internal override RepeaterItemBase<NestedTableDefinition> Clone()
    {
      // base.Clone is a shallow MemberwiseClone plus a cloned field list, so ChildTable and
      // ParentTable still hold the original instances until they are replaced below.
      NestedTableItem clone = base.Clone() as NestedTableItem;
      if (ChildTable != null)
        clone.ChildTable = ChildTable.Clone() as NestedTable;

      if (ParentTable != null)
        clone.ParentTable = ParentTable.Clone() as NestedTable;

      return clone;
    }
  }

  /// <summary>
  /// A ReadOnlyCollection of NestedTableItems.
  /// </summary>
  public sealed class NestedTableItemList : SearchableIndexedList<NestedTableItem>
  {
    internal NestedTableItemList()
    {
    }

    /// <summary>
    /// Find a NestedTableItem instance referenced in this list by a field it contains.
    /// </summary>
    /// <param name="field">field to use to find first NestedTableItem with this field in it.</param>
    /// <returns>The found first NestedTableItem with the given field.</returns>
    /// <exception cref="ArgumentNullException">field</exception>
    public NestedTableItem Find(Field field)
    {
      if (field == null)
      {
        throw ArgumentExceptions.ObjectNull("field");
      }

      foreach (NestedTableItem item in this)
      {
        // An item matches when it holds a value field with the same name, the same data type and
        // an equal value, or when both fields are empty.
        if (item.AllFields.Find(RepeaterItemList.getMatchingField(field)) != null)
        {
          return item;
        }
      }
      return null;
    }

    /// <summary>
    /// Find all of the NestedTableItems in this list that contains the given field.
    /// </summary>
    /// <param name="field">field to search for in each NestedTableItem.</param>
    /// <returns>A new NestedTableItemList containing all of the found NestedTableItems.</returns>
    /// <exception cref="ArgumentNullException">field</exception>
    public NestedTableItemList FindAll(Field field)
    {
      if (field == null)
      {
        throw ArgumentExceptions.ObjectNull("field");
      }

      NestedTableItemList retList = new NestedTableItemList();

      foreach (NestedTableItem item in this)
      {
        if (item.AllFields.Find(RepeaterItemList.getMatchingField(field)) != null)
        {
          retList.Add(item);
        }
      }
      return retList;
    }
  }
}
