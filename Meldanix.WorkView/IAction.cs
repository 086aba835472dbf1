/*
 * Describes an action that is run for a session on WorkView objects and reports back an
 * IActionResults. Its names, images, flags and UI effect are read-only, and ToModel turns it into
 * the settable IActionModel.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView
{
  public interface IAction : ICoreObjectIndexedById
  {
    bool ByPassSecurityChecks { get; }

    string CmdText { get; }

    bool CreatesDisplayData { get; }

    string Description { get; }

    ActionFlags Flags { get; }

    long LargeImageId { get; }

    string Name { get; }

    string NameLocalized { get; }

    ICoreObjectList<IScreenAction> ScreenActions { get; }

    long SmallImageId { get; }

    ActionType Type { get; }

    string UiEffect { get; }

    /// <summary>
    /// Each target (one object, a query's results or a list of object ids) has an overload with an
    /// extraProps string and one without.
    /// </summary>
    IActionResults Execute(ISession session, IObject wvObject);

    IActionResults Execute(ISession session, IObject wvObject, string extraProps);

    IActionResults Execute(ISession session, IQueryResults queryResults);

    IActionResults Execute(ISession session, IQueryResults queryResults, string extraProps);

    IActionResults Execute(
      ISession session,
      List<long> objectIds);

    IActionResults Execute(
      ISession session,
      List<long> objectIds,
      string extraProps);

    IActionModel ToModel();
  }
}
