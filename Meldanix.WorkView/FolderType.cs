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
    // The kinds of document folder a WorkView view item shows; no caller or data shows their numbers, so
    // they take unused ones.
    Object = 6,
    Application = 7,
    Global = 8,
    ObjectGroup = 9,
    AttributeDefinition = 10,
    // The names 120's configuration items give these values.
    AllFolders = All,
    StaticFolder = Static,
  }
}
