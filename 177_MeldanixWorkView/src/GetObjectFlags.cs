namespace Meldanix.WorkView
{
  /// <summary>
  /// Not marked Flags, though the members are distinct powers of two and may still be combined with
  /// a cast.
  /// </summary>
  public enum GetObjectFlags
  {
    None = 0,
    Simple_DoNotUse = 1,
    Object = 2,
    ObjectAndInstance = 4,
    Full = 8,
    SuppressAutoExtend = 16, // 0x00000010
    ForceBaseObjectIfExtended = 32, // 0x00000020
  }
}
