/*
 * Parameter-name constants for Unity Form service calls, covering the document and its date and
 * revision, the disk group, the form template and its revision, field, repeater and nested table
 * data, field name lists, the modification package and options.
 */
namespace Meldanix.Unity.UnityForm.Services.MeldanixServices
{
  internal static partial class ServiceParameters
  {
    internal static class UnityForm
    {
      public const string Comment = "Comment";
      public const string DiskgroupID = "DiskgroupID";
      public const string Document = "Document";
      public const string DocumentDate = "DocumentDate";
      public const string DocumentID = "DocumentID";
      /// <summary>
      /// EditableFieldNames and SecureFieldNames are separate parameters; SecureFieldNames uses the
      /// same wording as the out parameter of GetVisibleFieldList.
      /// </summary>
      public const string EditableFieldNames = "EditableFieldNames";
      public const string ExpandKeysets = "ExpandKeysets";
      public const string Fields = "Fields";
      public const string FormTemplate = "FormTemplate";
      public const string ModPackage = "ModPackage";
      public const string NestedTables = "NestedTables";
      public const string Options = "Options";
      public const string Repeaters = "Repeaters";
      /// <summary>
      /// RevisionID and TemplateRevisionID are distinct names, set apart only by the Template
      /// prefix.
      /// </summary>
      public const string RevisionID = "RevisionID";
      public const string SecureFieldNames = "SecureFieldNames";
      public const string TemplateID = "TemplateID";
      public const string TemplateRevisionID = "TemplateRevisionID";
    }
  }
}
