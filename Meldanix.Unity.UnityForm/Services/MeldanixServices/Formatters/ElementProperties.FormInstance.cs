/*
 * Property keys for a Unity Form instance element: ID, name, fields, and the keys for nested
 * tables, nested table items and repeater items.
 */
namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class FormInstance
    {
      public const string Fields = "Fields";
      public const string ID = "ID";
      public const string Name = "Name";
      /// <summary>
      /// NestedTable, NestedTableItem and NestedTableItems are three distinct keys that differ only
      /// by suffix.
      /// </summary>
      public const string NestedTable = "NestedTable";
      public const string NestedTableItem = "NestedTableItem";
      public const string NestedTableItems = "NestedTableItems";
      public const string RepeaterItem = "RepeaterItem";
      public const string RepeaterItems = "RepeaterItems";
    }
  }
}
