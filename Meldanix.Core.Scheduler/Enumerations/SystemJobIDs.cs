/*
 * Reserved negative job ids: -1 immediate, -2 internal, -3 manual.
 */
namespace Meldanix.Core.Scheduler.Enumerations;

public enum SystemJobIDs
{
  Immediate = -1,
  Internal = -2,
  Manual = -3
}
