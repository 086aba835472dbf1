/*
 * Settable model form of an action, as IAction.ToModel returns it; some names differ, e.g.
 * LargeIconID for LargeImageId.
 */
namespace Meldanix.WorkView
{
  public interface IActionModel : IWorkViewModelBase
  {
    string Description { get; set; }

    bool HasDisplayData { get; set; }

    bool IsByPassSecurityChecks { get; set; }

    bool IsRequireObjectSave { get; set; }

    long LargeIconID { get; set; }

    long SmallIconID { get; set; }

    ActionType Type { get; set; }
  }
}
