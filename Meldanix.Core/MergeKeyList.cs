namespace Meldanix.Core
{
  using Meldanix.Data.Legacy;

  /// <summary>
  /// A list object that contains <see cref="MergeKey"/> objects.
  /// </summary>
  public class MergeKeyList : DataObjectList<MergeKey>
  {
    /// <summary>
    /// Initializes a new instance of the MergeKeyList class.
    /// </summary>
    public MergeKeyList()
    {
    } // MergeKeyList
  } // MergeKeyList
}
