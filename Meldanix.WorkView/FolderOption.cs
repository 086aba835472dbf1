/*
 * A long-based flag set for folder options, holding only the Resizable bit, 1.
 */
using System;

namespace Meldanix.WorkView
{
  [Flags]
  public enum FolderOption : long
  {
    Resizable = 1,
  }
}
