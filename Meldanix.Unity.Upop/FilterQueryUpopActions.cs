namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Contains UPOP action generators for a Unity WorkView Filter Query.
    /// </summary>
  public class FilterQueryUpopActions
  {
    private readonly Meldanix.Unity.WorkView.FilterQuery _filterQuery;

    internal FilterQueryUpopActions(Meldanix.Unity.WorkView.FilterQuery filterQuery)
    {
      _filterQuery = filterQuery;
    }

    /// <summary>
    /// Creates and returns a new OOTB
    /// <see cref="OpenWorkViewFilterGenerator"/>
    /// based upon the current object.
    /// </summary>
    public OpenWorkViewFilterGenerator OpenWorkViewFilterGenerator()
    {
      return new OpenWorkViewFilterGenerator
      {
        FilterID = _filterQuery.ID
      };
    }
  }
}
