/*
 * Builds Element and ElementList trees from repeaters, nested tables and pending nested-table
 * changes, and relinks loaded nested tables to their definitions. Field elements come from
 * createFieldElement and are gathered by createFieldElementList. Those lists become the "Fields"
 * property of item elements, and item elements are collected into table or repeater elements, so
 * the output follows the item hierarchy recursively. Nested tables have two paths. One writes a
 * whole table with every item marked "Add". The other is driven by NestedTableItemChanges, carries
 * each item's own action, and includes only sub-tables that have changes.
 */
using Meldanix.Types;
using static Meldanix.Unity.UnityForm.FormModifier;

namespace Meldanix.Unity.UnityForm
{
  internal static class Serialization
  {
    /// <summary>
    /// Recursive pass that links a nested table, its items and its definition chain to each other.
    /// Recursion goes one level deeper for each child table that has both a named child definition
    /// and a ChildTable instance on the item.
    /// </summary>
    internal static void associateNestedTableDefinitions(NestedTable nestedTableInstance,
      NestedTableDefinition nestedTableDefinition,
      NestedTableDefinition parentTableDefinition,
      NestedTableItem parentItem)
    {
      nestedTableInstance.ParentItem = parentItem;
      // The setter runs populateChildDefinitions, which gives every item this definition and
      // rematches each item field to its definition by name.
      nestedTableInstance.FieldDefinition = nestedTableDefinition;
      nestedTableDefinition.ParentTableDefinition = parentTableDefinition;

      // A child definition with a null Name counts as no child table. Clearing it before the loop
      // means no item recurses into it.
      if (nestedTableDefinition.ChildTableDefinition != null &&
        nestedTableDefinition.ChildTableDefinition.Name == null)
      {
        nestedTableDefinition.ChildTableDefinition = null;
      }

      foreach (NestedTableItem navigatedItem in nestedTableInstance.NestedTableItems)
      {
        navigatedItem.ParentTable = nestedTableInstance;

        if (nestedTableDefinition.ChildTableDefinition != null &&
          navigatedItem.ChildTable != null)
        {
          // Passes this definition as the parent definition and this item as the child table's
          // ParentItem.
          associateNestedTableDefinitions(navigatedItem.ChildTable,
            nestedTableDefinition.ChildTableDefinition,
            nestedTableDefinition, navigatedItem);
        }
      }
    }
    /// <summary>
    /// Only value fields get DataType and Value. Any other field, such as a repeater passed from
    /// createRepeaterElement, gets only its definition name as ID.
    /// </summary>
    internal static Element createFieldElement(Field field)
    {
      Element fieldElement = new Element("Field");
      fieldElement.Properties.Add("ID", field.FieldDefinition.Name);
      if (field is ValueField)
      {
        var valField = field as ValueField;
        // An empty field is written with a null Value whatever its Value property holds.
        var fieldElementValue = valField.IsEmpty ? null : valField.Value;
        fieldElement.Properties.Add("DataType",
          (long)valField.FieldDefinition.DataType);
        fieldElement.Properties.Add("Value", fieldElementValue);
      }

      return fieldElement;
    }

    internal static ElementList createFieldElementList(
      FieldList fieldList)
    {
      ElementList fieldElementList =
        new ElementList("Fields");
      foreach (Field field in fieldList)
      {
        // ignore repeaters in fields
        if (field is Repeater)
        {
          // Only repeaters are skipped here. Nested tables or other non-value fields still produce
          // ID-only elements.
          continue;
        }

        fieldElementList.Add(createFieldElement(field));
      }

      return fieldElementList;
    }

    internal static Element createNestedTableElement(NestedTable nestedTable)
    {
      Element nestedTableElement = new Element();
      nestedTableElement.SetProperty("ID", nestedTable.FieldDefinition.Name);
      ElementList nestedTableItemElements = new ElementList("NestedTableItem");

      foreach (NestedTableItem nestedTableItem in nestedTable.NestedTableItems)
      {
        Element nestedTableItemElement
          = createNestedTableItemElement(nestedTableItem);

        nestedTableItemElements.Add(nestedTableItemElement);
      }

      // Each item element was built recursively, so deeper child tables are already inside these
      // entries.
      nestedTableElement["NestedTableItems"] = nestedTableItemElements;

      return nestedTableElement;
    }

    /// <summary>
    /// Change-driven overload. The table ID comes from the change set's Name, not from a
    /// definition.
    /// </summary>
    internal static Element createNestedTableElement(NestedTableItemChanges tableChangeSet)
    {
      Element nestedTableElement = new Element();
      nestedTableElement.SetProperty("ID", tableChangeSet.Name);
      var nestedTableItemElements = new ElementList("NestedTableItem");
      foreach (NestedTableItemChange nestedTableItemChanges in tableChangeSet.Changes)
      {
        Element nestedTableItemElement
          = createNestedTableItemElement(nestedTableItemChanges);

        nestedTableItemElements.Add(nestedTableItemElement);
      }

      nestedTableElement["NestedTableItems"] = nestedTableItemElements;

      return nestedTableElement;
    }

    internal static ElementList createNestedTableElementListForNewForm(
      NestedTableList nestedTables)
    {
      ElementList nestedTableElementList =
        new ElementList("NestedTable");
      foreach (NestedTable nestedTable in nestedTables)
      {
        nestedTableElementList.Add(createNestedTableElement(nestedTable));
      }

      return nestedTableElementList;
    }

    /// <summary>
    /// Full-item serialization always marks the item "Add". A child table is written whenever
    /// ChildTable exists, because NestedTableItems starts as an empty list; a table with no items
    /// still yields an empty "NestedTableItems" list.
    /// </summary>
    internal static Element createNestedTableItemElement(
      NestedTableItem item)
    {
      Element repeaterItemElement = new Element();
      repeaterItemElement.SetProperty("ID", item.ID);
      repeaterItemElement.SetProperty("Action", "Add");

      // set fields
      ElementList fieldElements =
        createFieldElementList(item.AllFields);
      repeaterItemElement.SetProperty("Fields", fieldElements);

      // set nested table
      if (item.ChildTable != null && item.ChildTable.NestedTableItems != null)
      {
        repeaterItemElement.SetProperty("NestedTable",
          createNestedTableElement(item.ChildTable));
      }

      return repeaterItemElement;
    }

    internal static Element createNestedTableItemElement(NestedTableItemChange change)
    {
      // break out the change
      NestedTableItem item = change.NestedTableItem;
      Action action = change.Action;
      NestedTableItemChanges subTableChanges = change.SubTableChanges;

      Element repeaterItemElement = new Element();
      // Items that were never assigned an ID still carry DEFAULT_ID, which is -1.
      repeaterItemElement.SetProperty("ID", item.ID);
      repeaterItemElement.SetProperty("Action", action.ToString());

      // Fields are written only for Add or Update. Any other action sends just ID and Action.
      if (action == Action.Add ||
          action == Action.Update)
      {
        // set fields
        ElementList fieldElements = createFieldElementList(item.AllFields);
        repeaterItemElement.SetProperty("Fields", fieldElements);
      }

      // set nested table
      if (subTableChanges != null &&
          subTableChanges.Changes.Count > 0)
      {
        // Example: an Update item whose sub-table has zero changes gets ID, Action "Update" and
        // Fields, but no "NestedTable" property.
        repeaterItemElement.SetProperty("NestedTable",
          createNestedTableElement(subTableChanges));
      }

      return repeaterItemElement;
    }

    internal static ElementList createNestedTablesElementList(
      NestedTableChanges tableChanges)
    {
      ElementList nestedTableElementList = new ElementList("NestedTable");

      foreach (NestedTableItemChanges nestedTableItemChanges in tableChanges)
      {
        nestedTableElementList.Add(createNestedTableElement(nestedTableItemChanges));
      }

      return nestedTableElementList;
    }

    internal static Element createRepeaterElement(Repeater repeater, string action)
    {
      // Repeater is not a ValueField, so this starts as an ID-only element before its items are
      // attached.
      Element repeaterElement = createFieldElement(repeater);
      repeaterElement["RepeaterItems"] =
        createRepeaterItemElementList(repeater.RepeaterItems, action);

      return repeaterElement;
    }

    internal static ElementList createRepeaterElementList(
      RepeaterList repeaters, string action)
    {
      ElementList repeatersElementList =
        new ElementList("Repeater");
      foreach (Repeater repeater in repeaters)
      {
        repeatersElementList.Add(createRepeaterElement(repeater, action));
      }

      return repeatersElementList;
    }

    /// <summary>
    /// Repeater items carry no nested tables. The same action string given to
    /// createRepeaterElementList reaches every item unchanged.
    /// </summary>
    internal static Element createRepeaterItemElement(
      RepeaterItem repeaterItem, string action)
    {
      Element repeaterItemElement = new Element();
      repeaterItemElement.SetProperty("ID", repeaterItem.ID);
      repeaterItemElement.SetProperty("Action", action);
      ElementList fieldElements =
        createFieldElementList(repeaterItem.AllFields);
      repeaterItemElement.SetProperty("Fields", fieldElements);
      return repeaterItemElement;
    }

    internal static ElementList createRepeaterItemElementList(
      RepeaterItemList repeaterItems, string action)
    {
      ElementList repeaterItemElementList =
        new ElementList("RepeaterItem");
      foreach (RepeaterItem repeaterItem in repeaterItems)
      {
        repeaterItemElementList.Add(createRepeaterItemElement(repeaterItem,
          action));
      }

      return repeaterItemElementList;
    }
  }
}
