/*
 * Holds SpsColumnSearch entries and converts them to and from an ElementList named columns, whose
 * items are column elements carrying the four values under lower-case keys.
 */
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsColumnSearchList : DataObjectList<SpsColumnSearch>
  {
    public const string ELEMENTLISTCOLUMNS = "columns";
    public const string ELEMENTCOLUMN = "column";
    public const string ELEMENTID = "searchid";
    public const string ELEMENTACTIONID = "actionid";
    public const string ELEMENTMAPPINGID = "mappingid";
    public const string ELEMENTFLAGS = "flags";

    public SpsColumnSearchList() : base() { }
    public SpsColumnSearchList(ElementList list)
    {
      // A null list yields an empty collection; each item must be an Element, and a null numeric
      // value converts to 0.
      if (list == null)
      {
        return;
      }
      for (int i = 0, count = list.Count; i < count; i++)
      {
        Element element = (Element)list[i];
        SpsColumnSearch csearch = new SpsColumnSearch();
        csearch.ID = System.Convert.ToInt64(element.Properties[ELEMENTID]);
        csearch.ActionID = System.Convert.ToInt64(element.Properties[ELEMENTACTIONID]);
        csearch.MappingID = System.Convert.ToInt64(element.Properties[ELEMENTMAPPINGID]);
        csearch.Flags = System.Convert.ToInt64(element.Properties[ELEMENTFLAGS]);
        this.Add(csearch);
      }
    }

    /// <summary>
    /// Uses the same four keys the constructor reads, so ID, ActionID, MappingID and Flags
    /// round-trip; these keys differ from the rule list's keys and are not interchangeable with
    /// them.
    /// </summary>
    public ElementList GetElementList()
    {
      ElementList list = new ElementList(ELEMENTLISTCOLUMNS);

      foreach (SpsColumnSearch csearch in this)
      {
        Element element = new Element(ELEMENTCOLUMN);
        element.SetProperty(ELEMENTID, csearch.ID);
        element.SetProperty(ELEMENTACTIONID, csearch.ActionID);
        element.SetProperty(ELEMENTMAPPINGID, csearch.MappingID);
        element.SetProperty(ELEMENTFLAGS, csearch.Flags);
        list.Add(element);
      }
      return list;
    }
  }
}  
