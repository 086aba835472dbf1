/*
 * Reads BIC queue rows from the sapbicqueue table, turns them into a paged fixed-width text report
 * stored as a new document, and purges old queue history along with the files that history names.
 * AddDateRange sets the query that Execute runs. Execute falls back to every row with a positive
 * queue number, and it clears the query after a successful run, so each filter serves one call.
 * GenerateReport and GetFileList each build a fresh instance on the dmsDataSource setting rather
 * than using the caller's data source. Document storage runs under a session borrowed from a pool
 * that is created once and shared by all instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Meldanix.Core;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common.Data;
using FenteLor;
using System.Configuration;
using Meldanix.Services;
using DataAccess = Meldanix.SAPIntegration.Common.Data.DataAccess;
using Meldanix.Types;

namespace Meldanix.SAPIntegration.BIC
{
  public class BICProcessLogQuery
  {
    /// <summary>
    /// Filter set by AddDateRange and used by Execute; null makes Execute use its default filter.
    /// </summary>
    private IQuery query;

    /// <summary>
    /// Page header template: {0} is the page number, {1} the report time, {2} the user name and {3}
    /// the host name.
    /// </summary>
    private const string _header = "-----------------------------------------------------------------------------------------------------------------------\nTLGRPT003 PAGE: {0}\n{1}   BIC Process Log Report File\nCreated by: {2}        Workstation: {3} (AUTO)\n-----------------------------------------------------------------------------------------------------------------------\n";

    private const string _columns = "QUEUENUM          SAPOBJECTID              Date                                  BICFILENAME\n-----------------------------------------------------------------------------------------------------------------------\n";

    private const char _padChar = ' ';
    /// <summary>
    /// Shared by every instance of the class and created by GetPool the first time it is needed.
    /// </summary>
    private static Pool<Session> _pool;
    private readonly Meldanix.Data.DatabaseContext _dbContext;
    private readonly string _dataSourceName;
    /// <summary>
    /// This initializer runs for both constructors, so the dmsDataSource setting is read even when
    /// a different data source name is passed in.
    /// </summary>
    private readonly Meldanix.SAPIntegration.Common.Data.DataAccess da = new Meldanix.SAPIntegration.Common.Data.DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);

    /// <summary>
    /// Only the session's data source name is kept; the session itself is not stored.
    /// </summary>
    public BICProcessLogQuery(Session session)
    {
      this._dataSourceName = session.DataSourceName;
      this._dbContext = new Meldanix.Data.DatabaseContext(this._dataSourceName);
    }

    public BICProcessLogQuery(string dataSourceName)
    {
      this._dataSourceName = dataSourceName;
      this._dbContext = new Meldanix.Data.DatabaseContext(this._dataSourceName);
    }

    public void AddDateRange(string PurgeDate)
    {
      // DateTime.Parse uses the current culture and throws FormatException on text it cannot read,
      // before any earlier filter is replaced.
      DateTime dateTime = DateTime.Parse(PurgeDate);
      // Selects rows dated on or before the purge date, inclusive, whose queue number is above
      // zero.
      this.query = (IQuery) Select.From<sapbicqueue>((string) null).Where.Column(sapbicqueue.Columns.TRANSACTIONDATE).LessThanEquals.ConstantValue((object) dateTime).And.Column(sapbicqueue.Columns.BICQUEUENUM).GreaterThan.ConstantValue((object) 0).EndQuery;
    }

    public Meldanix.SAPIntegration.Common.Data.BicProcessInfoList Execute()
    {
      // Without a prior AddDateRange, every row with a positive queue number is returned whatever
      // its date.
      if (this.query == null)
        this.query = (IQuery) Select.From<sapbicqueue>((string) null).Where.Column(sapbicqueue.Columns.BICQUEUENUM).GreaterThan.ConstantValue((object) 0).EndQuery;
      try
      {
        Meldanix.SAPIntegration.Common.Data.BicProcessInfoList processInfoList = new Meldanix.SAPIntegration.Common.Data.BicProcessInfoList();
        foreach (AggregateDataObject aggregateDataObject in this._dbContext.Execute(this.query, Array.Empty<object>()))
          processInfoList.Add(new BICProcessInfo(aggregateDataObject.GetDataObject<sapbicqueue>()));
        // The filter is cleared only on success, so a repeated call falls back to the default
        // filter; if the query throws, the filter stays set.
        this.query = (IQuery) null;
        return processInfoList;
      }
      catch (Exception ex)
      {
        // Logged at Information level, then rethrown unchanged so the caller sees the original
        // exception.
        TraceLogWriter.Write(Microsoft.Extensions.Logging.LogLevel.Information, "Exception Caught in Execute Call: " + ex.Message, Array.Empty<object>());
        throw;
      }
    }

    public void GenerateReport(string purgeDate)
    {
      Session session = null;
      Pool<Session> pool = BICProcessLogQuery.GetPool();
      try
      {
        // The session is acquired inside try, so the finally block returns it to the pool only if
        // acquisition succeeded.
        session = pool.Acquire();
        int pageIndex = 0;
        int lineOnPage = 1;
        string reportDate = DateTime.Now.ToString();
        string name = session.User.Name;
        string hostName = Dns.GetHostName();
        BICProcessLogQuery processLogQuery = new BICProcessLogQuery(ConfigurationManager.AppSettings["dmsDataSource"]);
        processLogQuery.AddDateRange(purgeDate);
        Meldanix.SAPIntegration.Common.Data.BicProcessInfoList sqlResults = processLogQuery.Execute();
        string firstPageHeader = string.Format("-----------------------------------------------------------------------------------------------------------------------\nTLGRPT003 PAGE: {0}\n{1}   BIC Process Log Report File\nCreated by: {2}        Workstation: {3} (AUTO)\n-----------------------------------------------------------------------------------------------------------------------\n", (pageIndex + 1), reportDate, name, hostName);
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(firstPageHeader);
        stringBuilder.Append("QUEUENUM          SAPOBJECTID              Date                                  BICFILENAME\n-----------------------------------------------------------------------------------------------------------------------\n");
        if (sqlResults != null)
        {
          foreach (BICProcessInfo bicProcessInfo in sqlResults.getbicProcessInfoList())
          {
            // The counter starts at 1 and a header is written when it reaches a multiple of 65.
            // Row 65 triggers the first break, so page one holds 64 rows and each later page holds
            // 65. Later pages get the header only, without the column line.
            if (lineOnPage % 65 == 0)
            {
              lineOnPage = 0;
              ++pageIndex;
              stringBuilder.Append(string.Format(_header, (pageIndex + 1), reportDate, name, hostName));
            }
            string queue = bicProcessInfo.BICQueue.ToString();
            string sapObject = bicProcessInfo.SAPObject;
            string transactionDate = bicProcessInfo.TransactionDate.ToString();
            string fileName = bicProcessInfo.BICFileName;
            // PadRight pads but never truncates, so a value longer than its width (14, 25, 28 or
            // 20) is written in full and shifts the columns after it.
            stringBuilder.Append(queue.PadRight(14, ' '));
            stringBuilder.Append(sapObject.PadRight(25, ' '));
            stringBuilder.Append(transactionDate.PadRight(28, ' '));
            stringBuilder.Append(fileName.PadRight(20, ' '));
            stringBuilder.Append('\n');
            ++lineOnPage;
          }
        }
        else
          stringBuilder.Append("No history found for BicProcessInfoList.");
        StorageProvider storageProvider = new StorageProvider(session);
        DocumentStorageProperties storageProperties = new DocumentStorageProperties();
        storageProperties.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(session).Find(3L);
        storageProperties.SystemProperties.FileType = FileType.GetFileTypesForSystem(session.DataSourceName).Find(1L);
        storageProperties.StorageOptions = StorageOptions.AppendNew;
        storageProperties.SystemProperties.AllowLogging = true;
        storageProperties.SystemProperties.DocumentDate = new DateTime?(DateTime.UtcNow);
        storageProperties.KeywordProperties.KeywordRecords = new Meldanix.Common.Core.Keywords.KeywordRecordList();
        // Encoding.ASCII replaces any non-ASCII character with '?'; the whole report is stored as
        // a single txt page.
        using (PageData pageData = PageData.CreatePageDataOnBytes(Encoding.ASCII.GetBytes(stringBuilder.ToString()), "txt"))
        {
          using (PageDataList pages = new PageDataList(pageData))
            storageProvider.StoreNewDocument(pages, storageProperties);
        }
      }
      catch (Exception ex)
      {
        // Any failure while building or storing the report is logged at Error and not rethrown, so
        // the method returns normally even when no document was stored.
        TraceLogWriter.Write(Microsoft.Extensions.Logging.LogLevel.Error, "Exception Caught in GenerateReport call: " + ex.Message, Array.Empty<object>());
      }
      finally
      {
        if (session != null)
          pool.Release(session);
      }
    }

    internal static Pool<Session> GetPool()
    {
      // The pool is built on the first call from the DATASOURCE, username and password settings
      // plus a signed trustedAPI property; later calls return that same pool.
      if (BICProcessLogQuery._pool == null)
      {
        string signedProperty = SignedPropertyUtility.CreateSignedProperty("serviceLogin:true", DataAccess.ConfigInfo["DATASOURCE"]);
        BICProcessLogQuery._pool = AppServices.GetPool(DataAccess.ConfigInfo["DATASOURCE"], DataAccess.ConfigInfo["username"], DataAccess.ConfigInfo["password"], new Dictionary<string, string>((IEqualityComparer<string>) StringComparer.InvariantCultureIgnoreCase)
        {
          {
            "trustedAPI",
            signedProperty
          }
        });
      }
      return BICProcessLogQuery._pool;
    }

    public void DeleteBICProcess(string PurgeDate)
    {
      // File names are read before the history rows are deleted, because they come from those rows
      // and the query would find nothing afterwards. Files are removed last, so a failed database
      // delete leaves the files in place.
      ArrayList fileList = this.GetFileList(PurgeDate);
      this.da.DeleteBICProcessHistory(PurgeDate);
      BICProcessLogQuery.DeleteFiles(fileList);
    }

    public ArrayList GetFileList(string purgeDate)
    {
      BICProcessLogQuery processLogQuery = new BICProcessLogQuery(ConfigurationManager.AppSettings["dmsDataSource"]);
      processLogQuery.AddDateRange(purgeDate);
      Meldanix.SAPIntegration.Common.Data.BicProcessInfoList bicProcessInfoList = processLogQuery.Execute();
      if (bicProcessInfoList == null)
        return new ArrayList();
      ArrayList arrayList = new ArrayList();
      foreach (BICProcessInfo bicProcessInfo in bicProcessInfoList.getbicProcessInfoList())
        arrayList.Add((object) bicProcessInfo.BICFileName);
      return arrayList;
    }

    public static void DeleteFiles(ArrayList fileNameList)
    {
      try
      {
        foreach (string path1 in fileNameList)
        {
          // A bicPath of D:\bic with the name q1.dat gives D:\bic\q1.dat. Names whose file no
          // longer exists are skipped by the Exists check.
          string path = string.Format("{0}\\{1}", DataAccess.ConfigInfo["bicPath"], path1);
          if (System.IO.File.Exists(path))
            System.IO.File.Delete(path);
        }
      }
      catch (System.IO.FileNotFoundException ex)
      {
        // Only FileNotFoundException is logged and wrapped. Other I/O errors propagate unchanged
        // and stop the loop at that file, leaving the remaining files.
        ErrorViewerWriter.Write((Exception) ex);
        throw new Exception("File Not found.", (Exception) ex);
      }
    }
  }
}
