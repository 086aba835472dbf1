using System;
using System.Collections;
using System.Net;
using System.Text;

using Meldanix.Logging;
using Meldanix.SAP.Proxies_and_factories;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Data;

namespace Meldanix.SAPIntegration.WebData
{
  /// <summary>
  /// Reads SAP tables through the XI service MI_RFCReadTable_os (RFC_READ_TABLE), the web
  /// counterpart of Data.TableReader. No RFC destination is made: the base gets none, as for
  /// BSP_BBPTableRead, and the calls go through the XI proxy.
  /// </summary>
  internal class WebTableReader : SAPTableReader
  {
    private readonly WebProxy _webProxy;
    protected TAB512Table _data = new TAB512Table();
    protected RFC_DB_FLDTable _fields = new RFC_DB_FLDTable();
    protected RFC_DB_OPTTable _options = new RFC_DB_OPTTable();

    public WebTableReader(SAPDestination dest)
      : base(null)
    {
      // XISupport runs the licence check and builds the proxy with the destination's credentials.
      _webProxy = new XISupport(dest).GetWebProxy();
    }

    public override void AddQueryField(string fieldName)
    {
      RFC_DB_FLD field = new RFC_DB_FLD();
      field.Fieldname = fieldName;
      _fields.Add(field);
    }

    public override void AddWhereClause(string clauseText)
    {
      RFC_DB_OPT option = new RFC_DB_OPT();
      option.Text = clauseText;
      _options.Add(option);
    }

    public override void Clear()
    {
      _data.Clear();
      _fields.Clear();
      _options.Clear();
      _results.Clear();
    }

    /// <summary>
    /// Same outcome as Data.TableReader.Read: "No data found." when nothing came back, one row of
    /// BLANK_DATA values when NoData is set, else one row per DATA line cut by the returned field
    /// offsets and lengths.
    /// </summary>
    public override string Read(out ResultSet results)
    {
      results = null;

      Meldanix.SAP.RFCReadTableReference.TAB512[] data = new Meldanix.SAP.RFCReadTableReference.TAB512[0];
      Meldanix.SAP.RFCReadTableReference.RFC_DB_FLD[] fields = new Meldanix.SAP.RFCReadTableReference.RFC_DB_FLD[_fields.Count];
      Meldanix.SAP.RFCReadTableReference.RFC_DB_OPT[] options = new Meldanix.SAP.RFCReadTableReference.RFC_DB_OPT[_options.Count];
      for (int i = 0; i < fields.Length; i++)
      {
        fields[i] = new Meldanix.SAP.RFCReadTableReference.RFC_DB_FLD();
        fields[i].Fieldname = _fields[i].Fieldname;
      }
      for (int i = 0; i < options.Length; i++)
      {
        options[i] = new Meldanix.SAP.RFCReadTableReference.RFC_DB_OPT();
        options[i].Text = _options[i].Text;
      }

      try
      {
        using (Meldanix.SAP.RFCReadTableReference.MI_RFCReadTable_osService service = new Meldanix.SAP.RFCReadTableReference.MI_RFCReadTable_osService())
        {
          service.Credentials = _webProxy.Credentials;
          service.Url = _webProxy.Address.OriginalString + ":Sender_SOAP_RFCReadTable";
          service.MI_RFCReadTable_os(_delim, _noData, _qTable, _rowCount, _rowSkip, ref data, ref fields, ref options);
        }
      }
      catch (Exception)
      {
        // The table, fields and where clauses are logged to show which query failed.
        StringBuilder sb = new StringBuilder();
        sb.Append("Table: " + _qTable);
        foreach (RFC_DB_FLD f in _fields) sb.Append("\nFields: " + f.Fieldname);
        foreach (RFC_DB_OPT o in _options) sb.Append("\nOptions: " + o.Text);
        ErrorViewerWriter.Write(new Exception(sb.ToString()), true);
        throw;
      }

      // The service rows are the RFC rows' own type, so they go into the tables as they are;
      // FIELDS comes back with each field's offset and length.
      _data.Clear();
      foreach (Meldanix.SAP.RFCReadTableReference.TAB512 row in data ?? new Meldanix.SAP.RFCReadTableReference.TAB512[0]) _data.Add(row);
      if (fields != null)
      {
        _fields.Clear();
        foreach (Meldanix.SAP.RFCReadTableReference.RFC_DB_FLD field in fields) _fields.Add(field);
      }

      if (!NoData && _data.Count == 0)
      {
        results = _results;
        return "No data found.";
      }

      if (NoData)
      {
        Hashtable row = new Hashtable();
        foreach (RFC_DB_FLD fieldRow in _fields)
        {
          row.Add(fieldRow.Fieldname, BLANK_DATA);
        }
        _results.AddRow(row);
      }
      else
      {
        foreach (TAB512 tuple in _data)
        {
          Hashtable row = new Hashtable();
          foreach (RFC_DB_FLD fieldRow in _fields)
          {
            row.Add(fieldRow.Fieldname, ParseTableRow(fieldRow.Length, fieldRow.Offset, tuple.Wa));
          }
          _results.AddRow(row);
        }
      }

      results = _results;
      return null;
    }
  }
}
