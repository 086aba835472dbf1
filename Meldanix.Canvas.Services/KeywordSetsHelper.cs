/*
 * Converts between keyword set data and the Element/ElementList shapes used by the KeywordSets
 * service. Two static serializers describe keyword types: one with the full list of type
 * attributes, and one shaped as display column definitions. ElementListFromKeysetDataResults and
 * SerializeKeySetInstance turn stored or newly created set data into element lists. SaveKeywords
 * runs the reverse path: KeywordFromElement builds a Keyword from each element, the list is
 * checked for exactly one primary keyword, and the values are either stored as a new instance or
 * written over an existing one. The serializers are static fields, built once and shared by every
 * caller.
 */
using System;
using System.Linq;
using System.Web;
using Meldanix.Applications.Web.Security;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Keywords;
using static Meldanix.Types.Serialization.ElementSerializerFactory;

namespace Meldanix.Canvas.Services
{
    class KeywordSetsHelper
    {
        /// <summary>
        /// Properties are emitted in the order they are chained. Name holds the localized name
        /// rather than a raw name, and DataType is written as its numeric long value, so clients
        /// compare numbers instead of enum names. The service uses this serializer for set types,
        /// instance keywords and empty instances.
        /// </summary>
        static public ElementSerializer<KeywordType> KeywordTypeSerializer =
            BuildSerializer<KeywordType>().AddProperty("ID")
                                          .AddValue("Name", kt => kt.NameLocalized)
                                          .AddValue("DataType", kt => (long)kt.DataType)
                                          .AddProperty("Mask")
                                          .AddProperty("Static")
                                          .AddProperty("FullFieldRequired")
                                          .AddProperty("DataLength")
                                          .AddProperty("KeysetID")
                                          .AddProperty("CurrencyFormatID")
                                          .AddProperty("RawKeyTypeFlags")
                                          .AddProperty("Invisible")
                                          .AddProperty("UsesDataSet")
                                          .AddProperty("DropDownList")
                                          .AddProperty("MustExist")
                                          .AddProperty("MustBeUnique")
                                          .AddProperty("InformationOnly")
                                          .AddProperty("CaseSensitive")
                                          .AddProperty("ProcessFileName")
                                          .AddProperty("DistributionType")
                                          .AddProperty("NotForRetrieval")
                                          .AddProperty("StoreMask")
                                          .AddProperty("Masked")
                                          .AddProperty("ForceLeftToRight")
                                          .CreateSerializer();

        /// <summary>
        /// Describes each keyword type as a display column. Name and label both hold the localized
        /// name, and type holds the numeric data type. Each "is" flag is true only for its own data
        /// type: Date sets isdate, DateTime sets isdatetime, Currency sets isCurrency, Character
        /// sets isLong and Long sets isInteger. Every other flag is a constant false. For example,
        /// a Date type gets isdate true and all other flags false.
        /// </summary>
        static public ElementSerializer<KeywordType> KeywordTypeColumnSerializer =
            BuildSerializer<KeywordType>()
                                          .AddProperty("ID")
                                          .AddValue("Name", kt => kt.NameLocalized)
                                          .AddValue("type", kt => (long)kt.DataType)
                                          .AddValue("label", kt => kt.NameLocalized)
                                          .AddValue("isdate", kt => (kt.DataType == KeywordDataType.Date) ? true : false)
                                          .AddValue("isdatetime", kt => (kt.DataType == KeywordDataType.DateTime) ? true : false)
                                           .AddValue("istime", kt => false)
                                           .AddValue("isicon", kt => false)
                                           .AddValue("isbool", kt => false)
                                           .AddValue("isCurrency", kt => (kt.DataType == KeywordDataType.Currency) ? true : false)
                                           .AddValue("isLong", kt => (kt.DataType == KeywordDataType.Character) ? true : false)
                                           .AddValue("isResource", kt => false)
                                           .AddValue("isSecondary", kt => false)
                                           .AddValue("IsScrollTipField", kt => false)
                                           .AddValue("HasToolTip", kt => false)
                                           .AddValue("isInteger", kt => (kt.DataType == KeywordDataType.Long) ? true : false)
                                           .AddValue("ismarkup", kt => false)
                                          .CreateSerializer();

        /// <summary>
        /// Produces a "Keysets" list with one KeysetElementCollection element per KeysetData. Each
        /// element holds a Keywords list under KeywordElementCollection and the data's ID under
        /// keysetDataInstanceId. Empty results give an empty list. The caller must still hold the
        /// results open, because they are enumerated here.
        /// </summary>
        static internal ElementList ElementListFromKeysetDataResults(KeysetDataResults keysetResults)
        {
            ElementList keysetsList = new ElementList("Keysets");
            foreach (KeysetData keysetData in keysetResults)
            {
                Element keysetElement            = new Element("KeysetElementCollection");

                ElementList keywordsList         = new ElementList("Keywords");
                foreach (KeysetValue keysetValue in keysetData.KeysetValues)
                {
                    // Each value is turned into a Keyword so that both its normalized and
                    // localized strings can be read. The keysetnum of each keyword comes from the
                    // value's own KeysetInstanceID.
                    Keyword keyword              = keysetValue.CreateKeyword();
                    Element keywordElement       = new Element("keyword");
                    keywordElement["ID"]         = keyword.KeywordType.ID;
                    keywordElement["label"]      = keyword.KeywordType.NameLocalized;
                    keywordElement["Value"]      = keyword.GetNormalizedString();
                    keywordElement["LocValue"]   = keyword.GetLocalizedString();
                    keywordElement["keysetnum"]  = keysetValue.KeysetInstanceID;
                    keywordsList.Add(keywordElement);
                }
                keysetElement.Properties.Add("KeywordElementCollection", keywordsList);
                keysetElement.Properties.Add("keysetDataInstanceId", keysetData.ID);

                keysetsList.Add(keysetElement);
            }
            return keysetsList;
        }

        /// <summary>
        /// Creates an empty keyword of the given type and fills it from the element.
        /// Convert.ToInt64 throws on a currencyFormat that is not numeric.
        /// </summary>
        static internal Keyword KeywordFromElement(Session session, KeywordType keywordType, Element element)
        {
            Keyword keyword = keywordType.CreateKeyword(session);

            if (element.ContainsProperty("currencyFormat"))
            {
                long currencyFormatID = Convert.ToInt64(element["currencyFormat"]);
                // A currency format is applied only to SpecificCurrency keywords with a nonzero
                // format ID. For every other type, or for ID 0, the property is read and then
                // ignored.
                if (keyword.DataType == KeywordDataType.SpecificCurrency && currencyFormatID != 0)
                {
                    keyword.TrySetCurrencyFormat(session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatID));
                }
            }
            // The value is set last, after any currency format, and as a normalized string. The
            // element's value object is converted with ToString.
            keyword.SetNormalizedString(((object)element["value"]).ToString());

            return keyword;
        }

        /// <summary>
        /// Initializes the Keywords element list, serializing the information over
        /// by keyword to maintain the original labels
        /// </summary>
        /// <param name="session">Meldanix.Core.Session instance</param>
        /// <param name="keySet">Meldanix.Core.Keyset instance</param>
        /// <returns>The Keywords element list, empty if no keyset data could be created</returns>
        static internal ElementList SerializeKeySetInstance(Session session, Keyset keySet)
        {
            ElementList kwEllist = new ElementList("Keywords");
            KeysetData setData;
            if (keySet.TryCreateKeysetData(session, out setData))
            {
                foreach (KeysetValue keysetVal in setData.KeysetValues)
                {
                    Element keywordElement = KeywordSetsHelper.KeywordTypeSerializer.CreateElement(keysetVal.KeywordType);
                    keywordElement["LocValue"] = keysetVal.GetLocalizedString();
                    // Blank values become an empty string, while LocValue is still taken from the
                    // value's localized string. CurrencyFormat is copied from the keyword type
                    // rather than from the value.
                    keywordElement["Value"] = keysetVal.IsBlank ? "" : keysetVal.GetNormalizedString();
                    keywordElement["CurrencyFormat"] = keysetVal.KeywordType.CurrencyFormatID;
                    kwEllist.Add(keywordElement);
                }
            }
            return kwEllist;
        }

        /// <summary>
        /// Saves the keywords from the ElementList in the Keyset if the keyset instance
        /// Is 0, a new entry will be saved into the database. Otherwise, the preexisting
        /// instance is updated.
        /// </summary>
        /// <param name="session">Meldanix.Core.Session instance</param>
        /// <param name="keySet">Meldanix.Core.Keyset instance of the keyset to be saved</param>
        /// <param name="keysetNum">The instance of the keyset we are changing</param>
        /// <param name="kwElementList">the ElementList to be saved, the result of SerializeKeySetInstance</param>
        /// <param name="newKeysetNum">the new instance number if the keysetNum parameter is 0, otherwise 0</param>
        /// <returns>true if the keyset data was stored</returns>
        static internal bool SaveKeywords(Session session, Keyset keySet, long keysetNum, ElementList kwElementList, out long newKeysetNum)
        {
            // The out value is set to 0 first. It stays 0 for updates and for failed creates, and
            // only a successful create overwrites it.
            newKeysetNum = 0;
            bool isSuccessfulSave = false;
            var keywordList = new KeywordList();
            // Every element must carry an ID that resolves to a keyword type in the session's data
            // source. An unknown ID throws before anything is stored. Keywords are added in the
            // order the elements arrive.
            foreach (Element keywordElement in kwElementList)
            {
                long keywordTypeID = Convert.ToInt64(keywordElement["ID"]);
                KeywordType keywordType = KeywordType.FromID(session.DataSourceName, keywordTypeID);
                if (keywordType == null)
                {
                    throw new Exception("Invalid keyword type");
                }
                Keyword keyword = KeywordFromElement(session, keywordType, keywordElement);
                keywordList.Add(keyword);
            }

            // Exactly one keyword of the set's primary type must be present. For example, no
            // primary element gives a count of 0, and two primary elements give a count of 2, and
            // both throw.
            KeywordList primaryKeyList = keywordList.GetKeywordsOfType(keySet.PrimaryKeywordTypeID);
            if (primaryKeyList.Count != 1)
            {
                throw new Exception("Primary keyword not provided");
            }
            else
            {
                Keyword pk_keyword = primaryKeyList[0];
            }
            // An instance number of 0 selects creating a new instance. Any other number selects
            // updating the instance with that number.
            if (keysetNum == 0 )
            {
                KeysetData keyData = keySet.CreateKeysetData(session);
                // When the keywords cannot be applied to the new data, nothing is stored and the
                // method returns false.
                if (keyData.SetKeysetValuesFromKeywords(keywordList))
                {
                    // The ID is read only after a successful store, with FailIfAlreadyExists used
                    // for the create.
                    isSuccessfulSave = keySet.StoreData(session, keyData, Keyset.StoreDataType.FailIfAlreadyExists);
                    if (isSuccessfulSave)
                    {
                        newKeysetNum = keyData.ID;
                    }
                }
            }
            else
            {
                KeysetData keyData = null;
                // Only the first matching KeysetData is kept, and the loop stops after it.
                using (KeysetDataResults results = keySet.FindData(session, keysetNum))
                {
                    foreach (KeysetData foundKey in results)
                    {
                        keyData = foundKey;
                        break;
                    }
                }
                // A missing instance throws instead of returning false, so the service sends no
                // Error value for this case.
                if (keyData == null)
                {
                    throw new Exception("KeySet instance not found");
                }
                if (keyData.UpdateKeysetValuesFromKeywords(keywordList))
                {
                    // The update is stored with FailIfAlreadyExists as well. When
                    // UpdateKeysetValuesFromKeywords returns false, nothing is stored and false is
                    // returned.
                    isSuccessfulSave = keySet.StoreData(session, keyData, Keyset.StoreDataType.FailIfAlreadyExists);
                }
            }

            return isSuccessfulSave;
        }
    }
}
