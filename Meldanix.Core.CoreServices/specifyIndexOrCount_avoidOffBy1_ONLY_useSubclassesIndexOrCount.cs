using System;

namespace Meldanix.Core.CoreServices
{
  /// <summary>
  /// Holds every value in index form, zero-based, so that Index and Count convert without
  /// off-by-one mistakes. raw is always the index form, even for a Count.
  /// </summary>
  public abstract class specifyIndexOrCount_avoidOffBy1_ONLY_useSubclassesIndexOrCount
  {
    protected long _asIndex;
    public long raw { get { return _asIndex; } }
  }
  public class Index : specifyIndexOrCount_avoidOffBy1_ONLY_useSubclassesIndexOrCount
  {
    public Index(long initialIndex)
    {
      _asIndex = initialIndex;
    }
    private Index(Count c)
    {
      // The last index of a count becomes the index, so a Count of 5 converts to Index 4.
      _asIndex = c.raw;
    }
    public static implicit operator Index(Count c)
    {
      return new Index(c);
    }
  }
  /// <summary>
  /// A Count is stored as count minus one. For example, new Count(5).raw is 4, and new Count(0).raw
  /// is -1.
  /// </summary>
  public class Count : specifyIndexOrCount_avoidOffBy1_ONLY_useSubclassesIndexOrCount
  {
    public Count(long initialCount)
    {
      // Subtracting 1 from long.MinValue wraps around in an unchecked context.
      _asIndex = initialCount - 1;
    }
    private Count(Index i)
    {
      // A Count made from Index 4 is stored as 4, which represents a count of 5, so the two
      // conversions are inverses.
      _asIndex = i.raw;
    }
    public static implicit operator Count(Index c)
    {
      return new Count(c);
    }
  }
}
