namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters
{
  /// <summary>
  /// Most elements have a class within this namespace and a class within this ElementProperties class for the
  /// serialization of it
  /// Style: (the camel case part from above will stay consistent)
  /// Class: UnityFormProfileGroup
  /// Property: UnityFormProfileGroup.ID
  /// </summary>
  internal static partial class ElementProperties
  {
    /// <summary>
    /// Property names for a form template. The definition lists for fields, calculated fields,
    /// repeaters and nested tables are separate entries.
    /// </summary>
    internal static class FormTemplate
    {
      public const string CalculatedFieldDefinitionList = "CalculatedFieldDefinitionList";
      public const string ChildTableDefinition = "ChildTableDefinition";
      public const string DocumentTypeID = "DocumentTypeID";
      public const string FieldDefinitionList = "FieldDefinitionList";
      public const string ID = "ID";
      public const string Name = "Name";
      public const string NestedTableDefinitionList = "NestedTableDefinitionList";
      public const string RepeaterDefinitionList = "RepeaterDefinitionList";
      /// <summary>
      /// Together with ID, identifies the exact template revision.
      /// </summary>
      public const string RevisionID = "RevisionID";
    }
  }
}
