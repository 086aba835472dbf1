namespace Meldanix.Unity.UnityForm
{
  /// <summary>
  /// Describes the sources for populating fields.
  /// </summary>
  internal enum InternalFieldSource : long
  {
    /// <summary>Gets a value from the SourceParam field on the fields specified by their XmlNodeXPath property.</summary>
    Xml,

    /// <summary>Gets a value from the keyword specified in the SourceParam field.</summary>
    Keyword,

    /// <summary>Gets a value from the document property specified in the SourceParam field.</summary>
    DocumentProperty,

    /// <summary>The field value is from an EntityField SourceParam, which is a property of the entity or one of its associations.</summary>
    EntityField,

    /// <summary>
    /// The field value is from a WorkflowProperty SourceParam, which supports the following options:
    /// Current Workflow Item ID - ID of the workflow item that the document is currently in.
    /// Current Workflow Queue ID - ID of the queue that the document is currently in.
    /// Current Workflow Queue Name - Name of the queue that the document is currently in.
    /// Initial Workflow Item ID - ID of the first time the document logged into workflow.
    /// Initial Workflow Date - "MM/DD/YYYY HH:mm AM".  Date of the first time the document logged into workflow.
    /// The workflow properties were added in version 13.2
    /// </summary>
    WorkflowProperty,

    /// <summary>
    /// Represents a field value that is stored solely in the current form instance and is not actually part of any data
    /// stored in the database.
    /// </summary>
    Temporary,

    /// <summary>A field of the old kind, listed by FieldList.OldFields.</summary>
    Old
  }
}
