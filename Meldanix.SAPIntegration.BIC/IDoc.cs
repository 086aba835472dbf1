/*
 * Reads an SAP IDoc XML packet and works out the document numbers it refers to. The constructor
 * reads the sender, IDoc type and message type from the control record, and throws if any one is
 * missing. On first access, DocNum looks up the configured object keys for that type pair.
 * CreateList resolves each key through GetDocumentNumber, which takes each component from an XPath
 * in the packet, from a constant, or from an SAP table query sent to the destination chosen by
 * Sender. GetMainDocNumbers then merges the component values into '|'-separated rows, and these
 * are split into the final list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.SAPIntegration.BIC
{
  /// <summary>
  /// Candidate values for one key component, in order. A single value applies to every output row.
  /// </summary>
  public struct DocNumbers
  {
    /// <summary>
    /// The caller's list is stored as the same instance, so changes the caller makes to it later
    /// show up in Numbers.
    /// </summary>
    public DocNumbers(List<string> numbers)
      : this()
    {
      this.Numbers = numbers;
    }

    public DocNumbers(string num)
      : this()
    {
      this.Numbers = new List<string>();
      this.Numbers.Add(num);
    }

    /// <summary>
    /// Gets the numbers.
    /// </summary>
    /// <value>The numbers.</value>
    public List<string> Numbers { get; private set; }
  }

  public class IDoc
  {
    private string idString;
    private ArrayList docNums;

    private string _msgType;

    private string sender;

    private XPathDocument updatePacket;

    /// <summary>
    /// The packet is kept so that XPath and query components can be evaluated against it later,
    /// when DocNum is first read.
    /// </summary>
    public IDoc(XPathDocument updatePacket)
    {
      this.updatePacket = updatePacket;
      XPathNavigator navigator = updatePacket.CreateNavigator();
      // The navigator descends three levels, to the first child at each level, to reach the
      // control record where SNDPRN, IDOCTYP and MESTYP are read.
      navigator.MoveToFirstChild();
      navigator.MoveToFirstChild();
      navigator.MoveToFirstChild();
      string returnString1 = "";
      string returnString2 = "";
      string returnString3 = "";
      // The three control fields are read from the same navigator position, and a missing field
      // throws before any later field is read. An object is therefore only ever built with Sender,
      // IdString and MessageType all set.
      if(!IDocIndexer.SelectSingleValue(navigator, "SNDPRN", ref returnString1))
      {
        throw new Exception("IDoc message contains no sender.");
      }

      this.Sender = returnString1;
      Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Retrieved sender ID" + returnString1, new object[0]);
      if(!IDocIndexer.SelectSingleValue(navigator, "IDOCTYP", ref returnString2))
      {
        throw new Exception("IDoc contains no type.");
      }

      if(!IDocIndexer.SelectSingleValue(navigator, "MESTYP", ref returnString3))
      {
        throw new Exception("Message has no type.");
      }

      this.MessageType = returnString3;
      // IdString holds the IDOCTYP value and MessageType holds the MESTYP value, and DocNum uses
      // this pair to find the configuration.
      this.IdString = returnString2;
      Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Retrieved ID string" + this.IdString, new object[0]);
    }

    public string IdString
    {
      get
      {
        return this.idString;
      }
      set
      {
        this.idString = value;
      }
    }

    public ArrayList DocNum
    {
      get
      {
        // The document numbers are built once, on first access, and cached. Later changes to
        // IdString or MessageType do not rebuild them.
        if(this.docNums == null)
        {
          ArrayList arrayList = new ArrayList();
          // When the lookup fails, nothing is cached, so every later access repeats the lookup and
          // throws again.
          IDocInfo idocInformation = Config.GetIDocInformation().FindWithMessageType(this.IdString, MessageType);
          if(idocInformation == null)
          {
            Exception exception = new Exception("Request contains an unrecognized IDoc ID. Please configure an IDoc of this type in configuration.");
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Error, exception.Message, new object[0]);
            throw exception;
          }

          // The result has one entry for each output row of each key that resolved completely, in
          // the order the keys are configured.
          arrayList = this.CreateList(idocInformation.ObjectKeys);
          this.docNums = arrayList;
        }

        return this.docNums;
      }
    }

    public string Sender
    {
      get
      {
        return this.sender;
      }
      set
      {
        this.sender = value;
      }
    }

    public XPathDocument UpdatePacket
    {
      get
      {
        return this.updatePacket;
      }
      set
      {
        this.updatePacket = value;
      }
    }

    public string MessageType
    {
      get
      {
        return this._msgType;
      }
      set
      {
        this._msgType = value;
      }
    }

    /// <summary>
    /// Components are resolved in configuration order, and each becomes one DocNumbers entry. The
    /// return value uses the '|'-separated row format from GetMainDocNumbers. When complete is
    /// false, the string is still built from the components resolved before the break.
    /// </summary>
    private string GetDocumentNumber(IDocObjectKeyComponentList ObjectKeyComponents, out bool complete)
    {
      complete = true;
      List<DocNumbers> numbersList = new List<DocNumbers>();
      foreach(IDocObjectKeyComponent ObjectKeyComponent in ObjectKeyComponents)
      {
        bool flag = false;
        string returnString = "";
        // Each XPath is evaluated from a fresh navigator at the packet root, not from the
        // control-record position the constructor used. A component of any other type leaves the
        // flag false, which marks the key incomplete.
        if(ObjectKeyComponent is XPathKey)
          flag = IDocIndexer.SelectSingleValue(this.updatePacket.CreateNavigator(), ((XPathKey)ObjectKeyComponent).XPath, ref returnString);
        else if(ObjectKeyComponent is ConstKey)
        {
          flag = true;
          returnString = ((ConstKey)ObjectKeyComponent).Constant;
        }
        else if(ObjectKeyComponent is QueryKey)
          flag = this.QuerySAP((QueryKey)ObjectKeyComponent, ref returnString);
        // One component that cannot be resolved abandons the whole key, and the caller then
        // discards it.
        if(!flag)
        {
          complete = false;
          break;
        }

        // A QueryKey returns its multiple rows joined by commas. For any other key type, a value
        // containing commas is kept whole.
        List<string> list = returnString.Split(',').ToList<string>();
        if(list.Count > 0)
        {
          DocNumbers docNumbers;
          // For a QueryKey set to First or Last, several rows are reduced to one value through
          // GetDocId. For example, "7,12,3" with Last gives "12". Any other selection keeps every
          // row as a separate candidate.
          if(list.Count == 1)
            docNumbers = new DocNumbers(list[0]);
          else if(ObjectKeyComponent is QueryKey)
          {
            QueryKey.RecordSelection selectType = ((QueryKey)ObjectKeyComponent).SelectType;
            if(selectType == QueryKey.RecordSelection.First)
              docNumbers = new DocNumbers(this.GetDocId(list, QueryKey.RecordSelection.First));
            else if(selectType == QueryKey.RecordSelection.Last)
              docNumbers = new DocNumbers(this.GetDocId(list, QueryKey.RecordSelection.Last));
            else
              docNumbers = new DocNumbers(list);
          }
          else
            docNumbers = new DocNumbers(returnString);
          numbersList.Add(docNumbers);
        }
      }

      return this.GetMainDocNumbers(numbersList);
    }

    /// <summary>
    /// Values that parse as long are compared as numbers, and once at least one value parses, the
    /// others are ignored. For example, First on ["10","9","x"] gives "9". Ordinal string order is
    /// used only when none of the values parse, so First on ["b","a"] gives "a". An empty list
    /// gives an empty string.
    /// </summary>
    private string GetDocId(List<string> docIds, QueryKey.RecordSelection selection)
    {
      string str = string.Empty;
      if(docIds.Count > 0)
      {
        SortedDictionary<long, string> sortedDictionary = new SortedDictionary<long, string>();
        foreach (string docId in docIds)
        {
          long key;
          // Numeric duplicates fall onto the same key, and the last string seen for that key is
          // kept.
          if(long.TryParse(docId, out key))
            sortedDictionary[key] = docId;
        }
        if(sortedDictionary.Count == 0)
        {
          List<string> ordered = docIds.OrderBy(id => id, StringComparer.Ordinal).ToList();
          if(selection == QueryKey.RecordSelection.First)
            str = ordered.First();
          else if(selection == QueryKey.RecordSelection.Last)
            str = ordered.Last();
        }
        else if(selection == QueryKey.RecordSelection.First)
          str = sortedDictionary.First<KeyValuePair<long, string>>().Value;
        else if(selection == QueryKey.RecordSelection.Last)
          str = sortedDictionary.Last<KeyValuePair<long, string>>().Value;
      }

      return str;
    }

    private bool QuerySAP(QueryKey Query, ref string idString)
    {
      // The SAP destination is chosen by the sender ID read in the constructor.
      SAPDestination destination = new Meldanix.SAPIntegration.Common.Data.DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]).GetDestinations().FindBySenderID(Sender);
      bool flag = false;
      SAPTableReader sapTableReader = DataServiceFactory.NewTableReaderService(destination);
      sapTableReader.QueryTable = Query.TableName;
      sapTableReader.RowSkip = 0;
      // No more than 1024 rows are requested, so a longer result is cut short.
      sapTableReader.RowCount = 1024;
      sapTableReader.NoData = false;
      string str = "";
      sapTableReader.AddQueryField(Query.ReturnColumn);
      Meldanix.SAPIntegration.Data.ResultSet results;
      // Each condition is written as the component's clause, then the quoted value, then its
      // connector, in configuration order. The connectors are what join the conditions together.
      foreach(SAPQueryInfo queryComponent in Query.QueryComponents)
      {
        string returnString = "";
        if(queryComponent.Type == SAPQueryInfo.QueryType.PATH)
          IDocIndexer.SelectSingleValue(this.updatePacket.CreateNavigator(), queryComponent.Value, ref returnString);
        else
          returnString = queryComponent.Value;
        // Single quotes inside the value are doubled before it is placed in quotes. For example,
        // O'B becomes 'O''B'.
        sapTableReader.AddWhereClause(queryComponent.Clause + " '" + (returnString ?? string.Empty).Replace("'", "''") + "'" + queryComponent.Connector);
      }

      // The returned message is only logged, and whether the key resolved depends only on the row
      // count.
      str = sapTableReader.Read(out results);
      Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "SAP Response Message: " + str, new object[0]);
      // The query succeeds only when at least one row is returned. With no rows, idString is left
      // unchanged and false is returned.
      if(results.RowCount > 0)
      {
        for(int index = 0; index < results.RowCount; ++index)
        {
          // idString is passed by ref and appended to, so the caller must pass it in empty.
          idString = idString + ((string)results.GetRow(index)[Query.ReturnColumn]).Trim();
          // The rows are joined with commas so that GetDocumentNumber can split them back into
          // candidates.
          if(index != results.RowCount - 1)
            idString += ",";
        }

        flag = true;
        IDoc.LogIfMultipleKeys(idString, results);
      }

      return flag;
    }

    /// <summary>
    /// The warning is written only when the query returned more than one row.
    /// </summary>
    private static void LogIfMultipleKeys(string IdString, Meldanix.SAPIntegration.Data.ResultSet results)
    {
      if(results.RowCount <= 1)
        return;
      Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Warning, "BIC has encountered multiple entries for sap document GUID: " + IdString + ". Possible BIC misconfiguration issue.", new object[0]);
    }

    private ArrayList CreateList(ArrayList ObjectKeys)
    {
      ArrayList arrayList = new ArrayList();
      // Each entry in ObjectKeys is one complete key, made of its own list of components.
      foreach(IDocObjectKeyComponentList ObjectKeyComponents in ObjectKeys)
      {
        try
        {
          bool complete = true;
          // A failure in one key is logged and skipped, so the other keys still produce numbers.
          string documentNumber = this.GetDocumentNumber(ObjectKeyComponents, out complete);
          if(complete)
          {
            // Each '|'-separated row becomes its own document number in the result.
            string[] strArray = documentNumber.Split('|');
            for(int index = 0; index < strArray.Length; ++index)
              arrayList.Add(strArray[index]);
          }
        }
        catch(Exception ex)
        {
          ErrorViewerWriter.Write(ex);
        }
      }

      return arrayList;
    }

    private string GetMainDocNumbers(List<DocNumbers> docNumbersList)
    {
      int num = 0;
      StringBuilder stringBuilder = new StringBuilder();
      if(docNumbersList.Count > 0)
      {
        // Output rows are built by concatenating the components position by position. A component
        // with fewer values repeats its first value. For example, [A] and [1,2] give "A1|A2".
        num = docNumbersList.Max<DocNumbers>((Func<DocNumbers, int>)(dn => dn.Numbers.Count));
        // The row count is set by the component with the most values.
        for(int index1 = 0; index1 < num; ++index1)
        {
          string str = string.Empty;
          foreach (DocNumbers docNumbers in docNumbersList)
          {
            if (index1 < docNumbers.Numbers.Count)
              str += docNumbers.Numbers[index1];
            else
              str += docNumbers.Numbers[0];
          }

          // A '|' is appended after every row, and the last one is removed after the loop.
          stringBuilder.AppendFormat("{0}|", (object) str);
        }

        // The trailing '|' is removed. This only happens when the list is non-empty, so that
        // Length never goes below zero.
        stringBuilder.Length = stringBuilder.Length - 1;
      }

      // An empty component list gives an empty string.
      return stringBuilder.ToString();
    }
  }
}
