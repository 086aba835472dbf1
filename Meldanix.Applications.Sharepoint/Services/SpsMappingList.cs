using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  /// <summary>
  /// List of field-to-keyword mappings that can be built from, or turned back into, an element
  /// list.
  /// </summary>
  public class SpsMappingList : DataObjectList<SpsMapping>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SpsMappingList"/> class.
    /// </summary>
    public SpsMappingList()
    {}

    /// <summary>
    /// Initializes a new instance of the <see cref="SpsMappingList"/> class.
    /// </summary>
    /// <param name="mappingList">The mapping list.</param>
    public SpsMappingList(ElementList mappingList)
    {
      // A null or empty list simply leaves this list empty.
      if (mappingList != null && mappingList.Count > 0)
      {
        foreach (Element item in mappingList)
        {
          Add(new SpsMapping(item));
        }
      }
    }

    /// <summary>
    /// Gets a list of mapped Sharepoint fields for a specified Sps keyword type.
    /// </summary>
    /// <param name="keyTypeID">Unique identifier of a Sps keyword type.</param>
    /// <returns></returns>
    public List<string> GetMappedFields(long keyTypeID)
    {
      // Gives an empty list when nothing matches. Fields are returned in list order, and
      // duplicates are kept.
      var mappedFields = new List<string>();

      foreach (var item in this)
      {
        if (item.KeyTypeID == keyTypeID)
        {
          mappedFields.Add(item.SpsFieldID);
        }
      }

      return mappedFields;
    }

    /// <summary>
    /// Finds the specified SPS Mapping.
    /// </summary>
    /// <param name="keyTypeID">The keytype ID.</param>
    /// <param name="spsFieldID">The sps field ID.</param>
    /// <returns></returns>
    public SpsMapping Find(long keyTypeID, string spsFieldID)
    {
      // Returns the first match, or null when none matches. Field IDs compare as case-sensitive,
      // ordinal strings.
      return base.Find(
        delegate(SpsMapping item)
        {
          // The null check lets the list hold null entries without this search throwing.
          return item != null &&
                 item.KeyTypeID == keyTypeID &&
                 item.SpsFieldID == spsFieldID;
        });
    }

    public ElementList GetElementList()
    {
      ElementList mappingList = new ElementList(SpsMapping.ELEMENTMAPPING);
      foreach (SpsMapping mapping in this)
      {
        mappingList.Add(mapping.GetElement());
      }

      return mappingList;
    }
  }
}
