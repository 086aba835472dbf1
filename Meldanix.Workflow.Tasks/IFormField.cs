namespace Meldanix.Workflow.Tasks
{
  public interface IFormField
  {
    /// <summary>
    /// NumRows matters only when MultipleRows is true.
    /// </summary>
    bool MultipleRows { get; set; }

    long NumRows { get; set; }

    FieldType FieldType { get; set; }

    /// <summary>
    /// Gets or sets the string name shown to the user
    /// </summary>
    string DisplayName { get; set; }

    string PropertyName { get; set; }

    bool IsReadOnly { get; set; }

    bool IsRequired { get; set; }

    /// <summary>
    /// KeyTypeID has only a getter, so it is set where the field is built, not through this
    /// interface.
    /// </summary>
    long KeyTypeID { get; }
  }
}
