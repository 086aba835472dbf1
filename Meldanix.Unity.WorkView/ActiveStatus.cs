namespace Meldanix.Unity.WorkView
{
  /// <summary>The active status of a application object.</summary>
  public enum ActiveStatus : long
  {
    /// <summary>The object is active.</summary>
    Active = 0,

    /// <summary>The object is inactive.</summary>
    Inactive = 1,

    /// <summary>The object has been deleted.</summary>
    Deleted = 2,
  }
}
