/*
 * An action tied to a queue through its settable QueueID.
 */
namespace Meldanix.WorkView
{
  public interface IAdhocAction : IAction, ICoreObjectIndexedById
  {
    long QueueID { get; set; }
  }
}
