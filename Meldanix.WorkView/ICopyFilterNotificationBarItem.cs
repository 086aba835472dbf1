/*
 * A notification bar item naming a filter and a user, both settable.
 */
namespace Meldanix.WorkView
{
  public interface ICopyFilterNotificationBarItem : INotificationBarItem
  {
    string FilterName { get; set; }

    string UserName { get; set; }
  }
}
