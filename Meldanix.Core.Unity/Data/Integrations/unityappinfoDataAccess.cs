using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Unity.Utilities;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Unity.Data.Integrations
{
  /// <summary>
  /// Performs selects and single-row writes on unityappinfo. Each write runs in its own
  /// transaction.
  /// </summary>
  internal class unityappinfoDataAccess
  {
    private readonly DatabaseContext _databaseContext;
    #region Constructor
    /// <summary>
    /// Class constructor
    /// </summary>
    /// <param name="dataSource">The name of the data source where database operations will be performed.</param>
    public unityappinfoDataAccess(string dataSource)
    {
      _databaseContext = new DatabaseContext(dataSource);
    }
    #endregion Constructor
    #region Select
    /// <summary>
    /// Selects an unityappinfo by its unique ID.
    /// </summary>
    /// <param name="id">The id of the unityappinfo to select.</param>
    /// <returns>Returns unityappinfo as an enumerator.</returns>
    public IEnumerator<unityappinfo> SelectById(LongId id)
    {
      var query = Select
        .From<unityappinfo>()
        .Where.Column(unityappinfo.Columns.UNITYAPPNUM).Equals.Value
        .EndQuery;

      var results = _databaseContext.Execute(query, id);

      var unityappinfos = new List<unityappinfo>();
      foreach (var result in results)
      {
        unityappinfo row = result.GetDataObject<unityappinfo>();
        if (row is not null)
        {
          unityappinfos.Add(row);
        }
      }

      return Generateunityappinfos(unityappinfos);
    }
    /// <summary>
    /// Selects unityappinfos by the given unique ids
    /// </summary>
    /// <param name="ids">The ids of the unityappinfos to get</param>
    /// <returns>Returns unityappinfo as an enumerator</returns>
    public IEnumerator<unityappinfo> SelectByIds(IEnumerable<LongId> ids)
    {
      // The IDs are copied to a list only when they are not already a collection, so the sequence
      // is enumerated at most once here.
      ICollection<LongId> typedIds = !(ids is ICollection<LongId> temp) ? new List<LongId>(ids) : temp;

      var query = Select
        .From<unityappinfo>()
        .Where.Column(unityappinfo.Columns.UNITYAPPNUM).In.Values
        .OrderAscendingBy.Column(unityappinfo.Columns.UNITYAPPNUM)
        .EndQuery;

        var typed = new InClauseList(typedIds);

      var results = _databaseContext.Execute(query, typed);

      var unityappinfos = new List<unityappinfo>();
      foreach (var result in results)
      {
        unityappinfo row = result.GetDataObject<unityappinfo>();
        if (row is not null)
        {
          unityappinfos.Add(row);
        }
      }

      return Generateunityappinfos(unityappinfos);
    }
    /// <summary>
    /// Selects an unityappinfo by its name.
    /// </summary>
    /// <param name="name">The name of the unityappinfo to select.</param>
    /// <returns>Returns unityappinfo as an enumerator.</returns>
    public IEnumerator<unityappinfo> SelectByIdentityName(string name)
    {
      // The database comparison may ignore case, so the rows are filtered again below with an
      // ordinal comparison.
      var query = Select
        .From<unityappinfo>()
        .Where.Column(unityappinfo.Columns.IDENTITYNAME).Equals.Value
        .OrderAscendingBy.Column(unityappinfo.Columns.UNITYAPPNUM)
        .EndQuery;

      var results = _databaseContext.Execute(query, name);

      var unityappinfos = new List<unityappinfo>();
      foreach (var result in results)
      {
        unityappinfo row = result.GetDataObject<unityappinfo>();
        if (row is not null)
        {
          unityappinfos.Add(row);
        }
      }

      return GenerateCaseSensitiveIdentityNameunityappinfos(unityappinfos, name);
    }
    /// <summary>
    /// Selects all unityappinfos in the datasource.
    /// </summary>
    /// <returns>Returns unityappinfo as an enumerator.</returns>
    public IEnumerator<unityappinfo> SelectAll()
    {
      var query = Select
        .From<unityappinfo>()
        .OrderAscendingBy.Column(unityappinfo.Columns.UNITYAPPNUM)
        .EndQuery;

      var results = _databaseContext.Execute(query);

      var unityappinfos = new List<unityappinfo>();
      foreach (var result in results)
      {
        unityappinfo row = result.GetDataObject<unityappinfo>();
        if (row is not null)
        {
          unityappinfos.Add(row);
        }
      }

      return Generateunityappinfos(unityappinfos);
    }
    #endregion Select
    #region Insert/Update/Delete
    /// <summary>
    /// Inserts an unityappinfo into the database.
    /// </summary>
    /// <param name="info">The unityappinfo to be inserted.</param>
    /// <returns>If one or more unityappinfos were inserted it will return true otherwise false.</returns>
    public bool Insert(unityappinfo info)
    {
      bool rowsInserted = false;

      using (var tr = _databaseContext.BeginTransaction())
      {
        // The false argument is passed through unchanged, as in the other inserts in this area.
        rowsInserted = _databaseContext.Insert(info,false);
        tr.Commit();
      }
      return rowsInserted;
    }
    /// <summary>
    /// Updates an unityappinfo.
    /// </summary>
    /// <param name="info">The unityappinfo to be updated.</param>
    /// <returns>If successful, it will return the number of rows updated.  If no rows were updated it will return 0.</returns>
    public long Update(unityappinfo info)
    {
      long rowsUpdated;
      using (var tr = _databaseContext.BeginTransaction())
      {
        rowsUpdated = _databaseContext.Update(info);
        tr.Commit();
      }

      return rowsUpdated;
    }
    /// <summary>
    /// Deletes a unityappinfo from the database.
    /// </summary>
    /// <param name="info">The unityappinfo to be deleted.</param>
    /// <returns>True if one or more rows were deleted, otherwise false.</returns>
    public bool Delete(unityappinfo info)
    {
      long rowsUpdated;
      using (var tr = _databaseContext.BeginTransaction())
      {
        rowsUpdated = _databaseContext.Delete(info);
        tr.Commit();
      }

      return rowsUpdated > 0;
    }
    #endregion Insert/Update/Delete
    #region Enumerators
    // Since IEnumerator returns a generator that yields as needed, care should be taken to ensure that result is fully consumed to
    // guarantee that the generator was able to be completely used before any connections are closed or recycled to the database pool
    private static IEnumerator<unityappinfo> Generateunityappinfos(IEnumerable<unityappinfo> results)
    {
      foreach (var result in results)
      {
        yield return result;
      }
    }

    private static IEnumerator<unityappinfo> GenerateCaseSensitiveIdentityNameunityappinfos(IEnumerable<unityappinfo> results, string name)
    {
      foreach (var result in results)
      {
        // Exact, case-sensitive matching on the identity name. The SQL filter alone might also
        // return rows that differ only in case.
        if (string.Equals(result.identityname, name, StringComparison.Ordinal))
        {
          yield return result;
        }
      }
    }

    #endregion Enumerators
  }
}
