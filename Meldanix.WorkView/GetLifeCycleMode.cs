/*
 * Modes for getting life cycles; All is 0 and so is the default value.
 */
namespace Meldanix.WorkView
{
  public enum GetLifeCycleMode
  {
    All,
    DeferredAdd,
    AddOnCreate,
  }
}
