namespace Meldanix.WorkView
{
  /// <summary>
  /// Values count up from 0, so All is 0, Static is 1 and Dynamic is 2.
  /// </summary>
  public enum FolderType : long
  {
    All,
    Static,
    Dynamic,

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    Config = 3,
    MDD = 4,
    RENDITION3D = 5,
  }
}
