/*
 * Writes a keyword modification package as one "Package" element holding four element lists:
 * keyword actions, added records, set records and removed records. The keywords of every action
 * and record go through one shared KeywordSerializer. Records are written with their type, and set
 * and removed records also carry their instance ID as RecordID.
 */
using Meldanix.Types;
using System;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
	internal class KeywordModificationPackageSerializer : IElementSerializer<KeywordModificationPackage>
	{
		private KeywordSerializer KeywordSerializer { get; } = new KeywordSerializer();

    public Meldanix.Types.Element Serialize(KeywordModificationPackage item)
    {
      Meldanix.Types.Element element1 = new Meldanix.Types.Element("Package");
      Meldanix.Types.ElementList elementList1 = new Meldanix.Types.ElementList("KeywordAction");
      foreach (KeywordModificationPackage.KeywordAction keywordAction in item.KeywordActions)
      {
        Meldanix.Types.Element element2 = new Meldanix.Types.Element();
        // The action type is stored as its long value.
        element2.Properties["KeywordActionType"] = (long)keywordAction.ActionType;
        Meldanix.Types.Element element3 = element2;
        ElementList elementList2 = new ElementList("Keyword");
        // The new keyword is always added first and the old one, when present, second, so a list
        // of one means no old keyword was supplied.
        elementList2.Add(this.KeywordSerializer.Serialize(keywordAction.NewKeyword));
        Meldanix.Types.ElementList elementList3 = elementList2;
        if (keywordAction.OldKeyword != null)
          elementList3.Add(this.KeywordSerializer.Serialize(keywordAction.OldKeyword));
        element3.Properties["Keywords"] = (object)elementList3;
        elementList1.Add(element3);
      }
      element1["KeywordActions"] = (object)elementList1;
      Meldanix.Types.ElementList elementList4 = new Meldanix.Types.ElementList("AddPair");
      foreach (KeywordModificationPackage.KeywordRecordInfo addedRecord in item.AddedRecords)
      {
        Meldanix.Types.Element element2 = new Meldanix.Types.Element("AddPair");
        element2.Properties["RecordType"] = (object)addedRecord.Type;
        element2.Properties["Keywords"] = (object)this.KeywordSerializer.SerializeList(addedRecord.Keywords);
        Meldanix.Types.Element element3 = element2;
        elementList4.Add(element3);
      }
      element1["AddedRecords"] = (object)elementList4;
      // The variable is pointed at a new list only after the previous list is stored, so
      // AddedRecords keeps its own list.
      elementList4 = new Meldanix.Types.ElementList("SetPair");
      // The dictionary key is not written; RecordID comes from the value's InstanceID.
      foreach (System.Collections.Generic.KeyValuePair<long, KeywordModificationPackage.KeywordRecordInfo> keyValuePair in item.SetKeywords)
      {
        Meldanix.Types.Element element2 = new Meldanix.Types.Element("SetPair");
        element2.Properties["RecordID"] = (object)keyValuePair.Value.InstanceID;
        element2.Properties["RecordType"] = (object)keyValuePair.Value.Type;
        element2.Properties["Keywords"] = (object)this.KeywordSerializer.SerializeList(keyValuePair.Value.Keywords);
        Meldanix.Types.Element element3 = element2;
        elementList4.Add(element3);
      }
      element1["SetRecords"] = (object)elementList4;
      elementList4 = new Meldanix.Types.ElementList("RemovedRecord");
      // Only the keys of RemovedRecords are read, each giving a record ID and type but no
      // keywords.
      foreach (KeywordModificationPackage.KeywordRecordInfo keywordRecordInfo in item.RemovedRecords.Keys)
      {
        Meldanix.Types.Element element2 = new Meldanix.Types.Element("RemovedRecord");
        element2.Properties["RecordID"] = (object)keywordRecordInfo.InstanceID;
        element2.Properties["RecordType"] = (object)keywordRecordInfo.Type;
        Meldanix.Types.Element element3 = element2;
        elementList4.Add(element3);
      }
      element1["RemovedRecords"] = (object)elementList4;
      return element1;
    }
	}
}
