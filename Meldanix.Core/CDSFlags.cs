/*
 * Two long-backed flag bits, 1 and 2; combined, they give 3.
 */
namespace Meldanix.Core
{
  [System.Flags]
  public enum CDSFlags : long
  {
    Ascending = 1,
    Descending = 2,
  }
}
