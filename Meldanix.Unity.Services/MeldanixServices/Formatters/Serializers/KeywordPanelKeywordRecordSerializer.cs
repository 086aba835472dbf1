/*
 * Serializes keyword records for a keyword panel, choosing the output shape by record type. The
 * overridden SerializeList passes the serialized keywords of single-instance and stand-alone
 * records to Copy on the output list. Before that, it sets IsSIKGMember on the shared keyword
 * serializer. Only multi-instance records are wrapped in "KeywordRecord" elements, each carrying a
 * group ID, record ID and nested keywords. Any other record type throws InvalidOperationException
 * naming the type.
 */
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
	internal class KeywordPanelKeywordRecordSerializer : FullSerializer<KeywordRecord>
	{
    protected override string ElementListName
		{
      get
      {
				return "keywordRecordCollection";
			}
		}

    /// <summary>
    /// One keyword serializer is reused for every record, so its IsSIKGMember flag must be set
    /// before each use, or the previous record's value carries over.
    /// </summary>
    readonly KeywordPanelKeywordSerializer keywordSerializer = new KeywordPanelKeywordSerializer();

    public override Meldanix.Types.Element Serialize(KeywordRecord item)
    {
      Meldanix.Types.Element element = new Meldanix.Types.Element("KeywordRecord")
      {
        ["GroupID"] = item.KeywordRecordType.ID,
        ["ID"] = item.ID
      };
      var serializeList = keywordSerializer.SerializeList(item.Keywords);
      element["Keywords"] = serializeList;
      return element;
    }

    public override Meldanix.Types.ElementList SerializeList(ICollection<KeywordRecord> list)
    {
      Meldanix.Types.ElementList elementList = new Meldanix.Types.ElementList();
      foreach (KeywordRecord keywordRecord in list)
      {
        switch (keywordRecord.KeywordRecordType.RecordType)
        {
          case RecordType.SingleInstance:
            keywordSerializer.IsSIKGMember = true;
            ((Meldanix.Public.ServiceObject)elementList).Copy(keywordSerializer.SerializeList(keywordRecord.Keywords));
            continue;
          case RecordType.StandAlone:
            keywordSerializer.IsSIKGMember = false;
            ((Meldanix.Public.ServiceObject)elementList).Copy(keywordSerializer.SerializeList(keywordRecord.Keywords));
            continue;
          case RecordType.MultiInstance:
            // Reset to false before Serialize so that a preceding single-instance record does not
            // mark these keywords.
            keywordSerializer.IsSIKGMember = false;
            elementList.AddFast(Serialize(keywordRecord));
            continue;
          default:
            throw new InvalidOperationException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, "Failed to serialize KeywordRecord: {0}", keywordRecord.KeywordRecordType.Name));
        }
      }
      return elementList;
    }
	}
}
