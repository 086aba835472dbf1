/*
 * Client script text for a named event, with its scope type and its screen, view and field ids.
 */
namespace Meldanix.WorkView
{
  public interface IClientScript : ICoreObjectIndexedById
  {
    string EventName { get; }

    long FieldID { get; }

    ScriptScope ScopeType { get; }

    long ScreenID { get; }

    string ScriptText { get; }

    long ViewID { get; }
  }
}
