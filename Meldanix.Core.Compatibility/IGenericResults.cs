using System;
using Meldanix.Common;

namespace Meldanix.Core.Compatibility
{
  /// <summary>
  /// Interface implemented by all GenericResults classes.
  /// </summary>
  /// <typeparam name="Telement">Shared element constraint</typeparam>
  /// <typeparam name="TelementList">Shared list constraint</typeparam>
  public interface IGenericResults<Telement, TelementList> : IDisposable
    where Telement : class, ICompatibleElement, new()
    where TelementList : class, ICompatibleElementList, new()
  {
    /// <summary>
    /// Gets the current element.
    /// </summary>
    Telement Current { get; }

    /// <summary>
    /// Moves to the next element in the results.
    /// </summary>
    /// <returns></returns>
    bool MoveNext();

    /// <summary>
    /// Gets the display items.
    /// </summary>
    QueryDisplayItemList DisplayItems { get; }

    /// <summary>
    /// Gets the session.
    /// </summary>
    Session Session { get; }

    /// <summary>
    /// Requeries this result with the saved session and query parameters,
    /// reposition the result set if it was previously on an element.
    /// </summary>
    void Refresh();

    /// <summary>
    /// Requeries for the number of results.
    /// </summary>
    /// <returns>number of results.</returns>
    long RefreshCount();

    /// <summary>
    /// Changes the result sorting..
    /// </summary>
    /// <param name="item"></param>
    /// <param name="order"></param>
    void SortResults(QueryDisplayItem item, Meldanix.DisplayItemOrder order);
  }
}
