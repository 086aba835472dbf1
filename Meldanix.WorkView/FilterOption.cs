using System;

namespace Meldanix.WorkView
{
  /// <summary>
  /// Backed by long so that bits past 31 stay available; the members shown use only the low 24
  /// bits.
  /// </summary>
  [Flags]
  public enum FilterOption : long
  {
    /// <summary>
    /// There is no zero member, so an empty option set is an unnamed 0.
    /// </summary>
    ConstrainToParent = 1,
    Association = 2,
    Create = 4,
    Delete = 8,
    AddToList = 16, // 0x0000000000000010
    RemoveFromList = 32, // 0x0000000000000020
    InlineEdit = 64, // 0x0000000000000040
    AutoSave = 128, // 0x0000000000000080
    AscendingSort = 256, // 0x0000000000000100
    ToggleFiltering = 512, // 0x0000000000000200
    ToggleGrouping = 1024, // 0x0000000000000400
    ExportToExcel = 2048, // 0x0000000000000800
    Print = 4096, // 0x0000000000001000
    Refresh = 8192, // 0x0000000000002000
    AutoLoad = 16384, // 0x0000000000004000
    EnableRowNumbers = 32768, // 0x0000000000008000
    DisableSelectAllCheckBox = 65536, // 0x0000000000010000
    Resizable = 131072, // 0x0000000000020000
    NewWindow = 262144, // 0x0000000000040000
    UserOverrides = 524288, // 0x0000000000080000
    RetrieveAllResults = 1048576, // 0x0000000000100000
    DefaultEditModeToEnabled = 2097152, // 0x0000000000200000
    FullScreen = 4194304, // 0x0000000000400000
    Detach = 8388608, // 0x0000000000800000

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    AddToListOption = 0x1000000,
    AllResults = 0x2000000,
    AllowToggleRowNumbers = 0x4000000,
    AssociationItem = 0x8000000,
    AutoLoadResults = 0x10000000,
    AutoSaveResults = 0x20000000,
    Autosave = 0x40000000,
    DescendingOrder = 0x80000000,
    DetachRelationship = 0x100000000,
    DisplayNewWindow = 0x200000000,
    EnableEditOnLoad = 0x400000000,
    EnableEditOnLoadOption = 0x800000000,
    Inlineedit = 0x1000000000,
    NewWindowOption = 0x2000000000,
    RejectPurgeOption = 0x4000000000,
    RetrieveAll = 0x8000000000,
    ShowRowNumberToggle = 0x10000000000,
    ToggleFilter = 0x20000000000,
    UseDetachInstead = 0x40000000000,
    UserOverride = 0x80000000000,
  }
}
