/*
 * Reads and writes the Unity source files that belong to a project version. GetProjectFiles joins
 * unitysourceinfo to the unitysrcxproject link table on source number and source version, filters
 * by project number and version, and can also load code rows from unitysourcedata, which
 * LoadFileCode joins back into each SourceInfo.Code. For writing, CreateSourceFileParts cuts a
 * file's code into rows that fit the text column, and InsertSourceFileData inserts them.
 * SaveProjectVersionFiles adds info rows for modified files and link rows for every file.
 * DeleteProjectVersionFiles removes data and info rows for old files that are gone or modified,
 * then removes all link rows of that project version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Unity.Data
{
  internal class SourceDataAccess
  {
    private readonly DatabaseContext _databaseContext;

    public SourceDataAccess(Session session)
    {
      if (session is null)
      {
        throw new ArgumentNullException(nameof(session));
      }
      _databaseContext = new DatabaseContext(session.DataSourceName);
    }

    /// <summary>
    /// Uses the caller's context instead of creating one from a data source name.
    /// </summary>
    public SourceDataAccess(DatabaseContext dbContext)
    {
      _databaseContext = dbContext ?? throw new ArgumentNullException(nameof(dbContext));
    }

    public IEnumerable<SourceInfo> GetProjectFiles(long projectID, long projectVersion, bool includeCode)
    {
      var query = Select.Columns(unitysourceinfo.Columns.All).From<unitysourceinfo>()
        .InnerJoin<unitysrcxproject>().On.Column(unitysrcxproject.Columns.UNITYSOURCENUM).Equals.Column(unitysourceinfo.Columns.UNITYSOURCENUM)
        .And.Column(unitysrcxproject.Columns.SOURCEVERSIONNUM).Equals.Column(unitysourceinfo.Columns.SOURCEVERSIONNUM)
        .Where.Column(unitysrcxproject.Columns.UNITYPROJECTNUM).Equals.Value
        .And.Column(unitysrcxproject.Columns.PROJECTVERSIONNUM).Equals.Value
        .EndQuery;

      // The two values bind in order to the two Equals.Value placeholders: project number first,
      // then project version.
      IEnumerable<AggregateDataObject> results = _databaseContext.Execute(query, projectID, projectVersion);
      IList<SourceInfo> sourceFiles = new List<SourceInfo>();
      foreach(AggregateDataObject result in results)
      {
        unitysourceinfo projectInfoData = result.GetDataObject<unitysourceinfo>();
        if(projectInfoData is not null)
        {
          sourceFiles.Add(new SourceInfo(projectInfoData));
        }
      }

      // The code rows are sorted by source number, source version and seqnum. This keeps each
      // file's fragments together and in order, which LoadFileCode depends on.
      if(includeCode)
      {
        var code_query = Select.Columns(unitysourcedata.Columns.All).From<unitysourcedata>()
          .InnerJoin<unitysrcxproject>().On.Column(unitysrcxproject.Columns.UNITYSOURCENUM).Equals.Column(unitysourcedata.Columns.UNITYSOURCENUM)
          .And.Column(unitysrcxproject.Columns.SOURCEVERSIONNUM).Equals.Column(unitysourcedata.Columns.SOURCEVERSIONNUM)
          .Where.Column(unitysrcxproject.Columns.UNITYPROJECTNUM).Equals.Value
          .And.Column(unitysrcxproject.Columns.PROJECTVERSIONNUM).Equals.Value
          .OrderAscendingBy.Column(unitysourcedata.Columns.UNITYSOURCENUM)
          .OrderAscendingBy.Column(unitysourcedata.Columns.SOURCEVERSIONNUM)
          .OrderAscendingBy.Column(unitysourcedata.Columns.SEQNUM)
          .EndQuery;

        IEnumerable<AggregateDataObject> code_results = _databaseContext.Execute(code_query, projectID, projectVersion);
        IList<SourceData> code = new List<SourceData>();
        foreach(AggregateDataObject code_result in code_results)
        {
          unitysourcedata projectInfoData = code_result.GetDataObject<unitysourcedata>();
          if(projectInfoData is not null)
          {
            code.Add(new SourceData(projectInfoData));
          }
        }

        LoadFileCode(sourceFiles, code);
      }

      return sourceFiles;
    }

    public IEnumerable<SourceInfo> LoadFileCode(IEnumerable<SourceInfo> sourceFiles, IList<SourceData> codeFragments)
    {
      // The key starts at 0, 0, and the check below requires both parts to be above zero before it
      // writes anything. So nothing is written when the first fragment arrives.
      long currentSourceInfoID = 0;
      long currentSourceInfoVersion = 0;
      // The capacity is the total length of all fragments, so the builder can hold every file's
      // text without growing.
      StringBuilder codeBldr = new StringBuilder(codeFragments.Sum(s => s.SourceFragment.Length));

      for(int i = 0; i < codeFragments.Count; ++i)
      {
        SourceData fragment = codeFragments[i];
        // A change in ID or version means the previous file's fragments are complete. For example,
        // with fragments (5,1,"ab"), (5,1,"cd"), (7,1,"x"), the third fragment writes "abcd" to
        // file 5 version 1 and clears the builder. "x" is then written to file 7 after the loop.
        if(fragment.SourceInfoID != currentSourceInfoID || fragment.SourceInfoVersion != currentSourceInfoVersion)
        {
          if(currentSourceInfoID > 0 && currentSourceInfoVersion > 0)
          {
            sourceFiles.FirstOrDefault(f => f.ID.Equals(currentSourceInfoID) && f.Version.Equals(currentSourceInfoVersion)).Code = codeBldr.ToString();
          }
          codeBldr.Clear();
          currentSourceInfoID = fragment.SourceInfoID;
          currentSourceInfoVersion = fragment.SourceInfoVersion;
        }
        codeBldr.Append(fragment.SourceFragment);
      }

      // The last group has no later change to write it out, so it is written here. The null check
      // skips the write when no file matches the final key.
      SourceInfo file = sourceFiles.FirstOrDefault(f => f.ID.Equals(currentSourceInfoID) && f.Version.Equals(currentSourceInfoVersion));
      if(file is not null)
      {
        file.Code = codeBldr.ToString();
      }

      return sourceFiles;
    }

    public void InsertSourceFileData(IEnumerable<unitysourcedata> codeList)
    {
      // All fragments are inserted in one transaction and committed together once, after the loop.
      using(DatabaseTransaction tr = _databaseContext.BeginTransaction())
      {
        foreach(unitysourcedata code in codeList)
        {
          _databaseContext.Insert(code, false);
        }
        tr.Commit();
      }
    }

    public void SaveProjectVersionFiles(ProjectVersion projectVersion, IEnumerable<SourceInfo> fileInfoList)
    {
      foreach (SourceInfo file in fileInfoList)
      {
        // Only modified files get a new unitysourceinfo row. Unmodified files keep their existing
        // row, but every file still gets a link row below.
        if(file.Modified)
        {
          unitysourceinfo row = new unitysourceinfo
          {
            unitysourcenum = file.ID,
            unitysourcename = file.DisplayName,
            sourceversionnum = file.Version
          };

          // Each insert here and below runs in its own transaction, so an earlier file's rows stay
          // committed if a later insert fails.
          using(DatabaseTransaction tr = _databaseContext.BeginTransaction())
          {
            _databaseContext.Insert(row, false);
            tr.Commit();
          }
        }

        unitysrcxproject x_row = new unitysrcxproject
        {
          unitysourcenum = file.ID,
          sourceversionnum = file.Version,
          unityprojectnum = projectVersion.ID,
          projectversionnum = projectVersion.Version
        };

        using(DatabaseTransaction tr = _databaseContext.BeginTransaction())
        {
          _databaseContext.Insert(x_row, false);
          tr.Commit();
        }
      }
    }

    public void DeleteProjectVersionFiles(long projectId, long projectVersion, IEnumerable<SourceInfo> newCodeFiles)
    {
      // Loads the project version's current file list without code, to compare it with the new
      // list.
      IEnumerable<SourceInfo> oldCodeFiles = GetProjectFiles(projectId, projectVersion, false);

      foreach(SourceInfo file in oldCodeFiles)
      {
        // Files match only when both ID and version are equal.
        SourceInfo newFile = newCodeFiles.FirstOrDefault(f => f.ID.Equals(file.ID) && f.Version.Equals(file.Version));

        // File information is not contained in both lists delete the old entry
        // File information is contained in both, but the code file from the SDK was modified (Code was added/removed)
        // ... Then the new code file needs to be added and the old deleted
        if(newFile is null || newFile.Modified)
        {
          //delete old data based on source id
          var data_query = Delete<unitysourcedata>.Where.Column(unitysourcedata.Columns.UNITYSOURCENUM).Equals.Value
            .And.Column(unitysourcedata.Columns.SOURCEVERSIONNUM).Equals.Value
            .EndQuery;

          _databaseContext.Execute(data_query, file.ID, file.Version);

          var info_query = Delete<unitysourceinfo>.Where.Column(unitysourceinfo.Columns.UNITYSOURCENUM).Equals.Value
            .And.Column(unitysourceinfo.Columns.SOURCEVERSIONNUM).Equals.Value
            .EndQuery;

          _databaseContext.Execute(info_query, file.ID, file.Version);
        }
      }

      // Every link row for this project version is removed, even for files that were kept.
      // SaveProjectVersionFiles writes a link row again for each file it is given.
      var x_query = Delete<unitysrcxproject>.Where.Column(unitysrcxproject.Columns.UNITYPROJECTNUM).Equals.Value
        .And.Column(unitysrcxproject.Columns.PROJECTVERSIONNUM).Equals.Value
        .EndQuery;

      _databaseContext.Execute(x_query, projectId, projectVersion);
    }

    public IList<unitysourcedata> CreateSourceFileParts(string datasourceName, SourceInfo sourceFile)
    {
      // The fragment size is the defined length of the text column, so each fragment fits in one
      // row.
      int bufferLength = OnBaseUtility.CastToInt32(TableDefinitionManager.GetTableDefinition<unitysourcedata>().GetColumnDefinition(unitysourcedata.Columns.UNITYSOURCETEXT).ColumnLength);

      // seqnum starts at 0 and goes up by one for each fragment. The code query sorts on it to
      // rebuild the text in order.
      long seqNum = 0;

      IList<unitysourcedata> results = new List<unitysourcedata>();
      foreach(string codeFragment in DataUtility.SplitLargeString(datasourceName, sourceFile.Code, bufferLength))
      {
        var row = new unitysourcedata
        {
          unitysourcetext = codeFragment,
          unitysourcelen = codeFragment.Length,
          seqnum = seqNum++,
          unitysourcenum = sourceFile.ID,
          sourceversionnum = sourceFile.Version
        };
        results.Add(row);
      }

      return results;
    }

    public long GetLatestSourceInfoVersionNum(long sourceInfoID)
    {
      // Selects the highest source version stored for the given source number.
      var query = Select.Columns(unitysourceinfo.Columns.SOURCEVERSIONNUM.SQLMaxOf()).From<unitysourceinfo>()
        .Where.Column(unitysourceinfo.Columns.UNITYSOURCENUM).Equals.Value
        .EndQuery;

      // Single requires the aggregate query to return exactly one row.
      AggregateDataObject result = _databaseContext.Execute(query, sourceInfoID)?.Single();
      return Convert.ToInt64(result.GetSqlMax(unitysourceinfo.Columns.SOURCEVERSIONNUM));
    }
  }
}
