/*
 * Exposes service methods for AutoFill keyword sets: listing the set types, querying the rows of a
 * set, reading one stored instance or an empty one, saving and deleting. Every method first
 * validates the session and then checks the combined view/store privilege. Five of the six then
 * look up a set ID from the request in Keyset.GetKeysets and throw ArgumentException when no set
 * matches. Conversion to Element and ElementList is done by KeywordSetsHelper, and saving is
 * handed to its SaveKeywords. Results leave as SoaResponse parameters named like the
 * ServiceParameter attributes.
 */
using Meldanix.Core;
using System;
using Meldanix.Core.MedicalRecords;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Canvas.Services
{
    [ServiceClass(typeof(CanvasProvider), "Core\\KeywordSets")]
    public class KeywordSets : ServiceClassBase
    {
        /// <summary>
        /// Takes no request values and sends one element per keyword set visible to the session.
        /// Each element holds the set's ID, its Name, and its primary keyword type serialized under
        /// PrimaryKeyType.
        /// </summary>
        [ServiceMethod("GetAutoFillKeySetTypes"),
        ServiceParameter("KeySetTypes", true, ServiceParameterDirection.Out)]
        private void GetAutoFillKeySetTypes()
        {
            EnsureValidSession();
            // The two privilege flags are combined into one value for a single check. When the
            // check fails, the method throws before any keyset data is loaded. The same guard is
            // repeated in each service method of this class.
            if (!User.AccessPermissions(Session, ClientPrivilege.AutoFillSetView | ClientPrivilege.AutoFillSetStore))
            {
                throw new Exception("User does not have product rights for this operation");
            }

            var keysets = Keyset.GetKeysets(Session);

            ElementList keySetTypesElementList = new ElementList("KeySetTypes");

            foreach (Keyset keyset in keysets)
            {
                Element keysetElement = new Element();
                keysetElement["ID"] = keyset.ID;
                keysetElement["Name"] = keyset.Name;
                // PrimaryKeyType nests a whole element built by the shared KeywordTypeSerializer,
                // so it carries every keyword type attribute that serializer lists, not just an
                // ID.
                Element primaryKeywordTypeElement = KeywordSetsHelper.KeywordTypeSerializer.CreateElement(keyset.PrimaryKeywordType);
                keysetElement["PrimaryKeyType"] = primaryKeywordTypeElement;

                keySetTypesElementList.Add(keysetElement);
            }

            SoaResponse.AddParameter("KeySetTypes", keySetTypesElementList);
        }

        /// <summary>
        /// Sends the column layout and the rows of one set. The rows are filtered by a primary key
        /// value when one is given, and the whole set is sent when it is not.
        /// </summary>
        [ServiceMethod("GetKeySetValues"),
        ServiceParameter("KeySetID", true, ServiceParameterDirection.In),
        ServiceParameter("PrimKeyValue", true, ServiceParameterDirection.In),
        ServiceParameter("DisplayColumns", true, ServiceParameterDirection.Out),
        ServiceParameter("KeywordValues", true, ServiceParameterDirection.Out)]
        private void GetKeySetValues()
        {
            EnsureValidSession();

            if (!User.AccessPermissions(Session, ClientPrivilege.AutoFillSetView | ClientPrivilege.AutoFillSetStore))
            {
                throw new Exception("User does not have product rights for this operation");
            }

            // 0 and the empty string are passed as the default values. An ID of 0 still goes
            // through Find and ends at the null check below when no set has that ID.
            long keysetId = GetRequestProperty("KeySetID", 0L);
            string primKeyValue = GetRequestProperty("PrimKeyValue", string.Empty);

            Keyset keyset = Keyset.GetKeysets(Session).Find(keysetId);
            if (null == keyset)
            {
                throw new ArgumentException("Invalid keyword set");
            }

            keyset.PrimaryKeywordType.CreateKeyword(Session);
            var primaryKey = keyset.PrimaryKeywordType.CreateKeyword(Session);
            // The request value is loaded into a primary key keyword as a normalized string. That
            // keyword is only read by FindData in the non-empty branch.
            primaryKey.SetNormalizedString(primKeyValue);

            // A non-empty value searches by primary key, and an empty value takes every row from
            // GetKeysetData. Both branches build the same DisplayColumns from all keyword types of
            // the set.
            if (StringUtils.IsNotNullOrEmpty(primKeyValue))
            {
                using (var results = keyset.FindData(Session, primaryKey))
                {
                    var columnElements = KeywordSetsHelper.KeywordTypeColumnSerializer.CreateElementList(keyset.KeywordTypes);
                    SoaResponse.AddParameter("DisplayColumns", columnElements);
                    // The list is built by enumerating the results, so this call must stay inside
                    // the using block, before the results are disposed.
                    SoaResponse.AddParameter("KeywordValues", KeywordSetsHelper.ElementListFromKeysetDataResults(results));
                }
            }
            else
            {
                using (var results = keyset.GetKeysetData(Session))
                {
                    var columnElements = KeywordSetsHelper.KeywordTypeColumnSerializer.CreateElementList(keyset.KeywordTypes);
                    SoaResponse.AddParameter("DisplayColumns", columnElements);
                    SoaResponse.AddParameter("KeywordValues", KeywordSetsHelper.ElementListFromKeysetDataResults(results));
                }
            }
        }

        /// <summary>
        /// Sends the keyword values of one stored instance, found by KeysetNum, as one flat
        /// Keywords list. If FindData yields several entries, their values are added one after
        /// another to the same list.
        /// </summary>
        [ServiceMethod("GetKeySetInstance"),
        ServiceParameter("KeySetTypeID", true, ServiceParameterDirection.In),
        ServiceParameter("KeysetNum", true, ServiceParameterDirection.In),
        ServiceParameter("Keywords", true, ServiceParameterDirection.Out)]
        private void GetKeySetInstance()
        {
            EnsureValidSession();
            if (!User.AccessPermissions(Session, ClientPrivilege.AutoFillSetView | ClientPrivilege.AutoFillSetStore))
            {
                throw new Exception("User does not have product rights for this operation");
            }
            long keysetID = GetRequestProperty("KeySetTypeID", 0L);
            long keysetInstanceID = GetRequestProperty("KeysetNum", 0L);

            Keyset keyset = Keyset.GetKeysets(Session).Find(keysetID);
            if (null == keyset)
            {
                throw new ArgumentException("Invalid keyword set");
            }

            ElementList keywordList = new ElementList("Keywords");

            using (KeysetDataResults keysetResults = keyset.FindData(Session, keysetInstanceID))
            {
                foreach (KeysetData keysetData in keysetResults)
                {
                    foreach (KeysetValue keysetValue in keysetData.KeysetValues)
                    {
                        Element keywordElement = KeywordSetsHelper.KeywordTypeSerializer.CreateElement(keysetValue.KeywordType);
                        // Blank values are sent as an empty string instead of the normalized
                        // string of an unset keyword.
                        if (keysetValue.IsBlank)
                        {
                            keywordElement["Value"] = string.Empty;
                        }
                        else
                        {
                            keywordElement["Value"] = keysetValue.GetNormalizedString();
                        }
                        keywordElement["CurrencyFormat"] = keysetValue.KeywordType.CurrencyFormatID;
                        // Only the keyword of the set's primary keyword type gets a ReadOnly
                        // property. Other elements carry no ReadOnly property at all, rather than
                        // false.
                        if (keysetValue.KeywordType.ID == keyset.PrimaryKeywordTypeID)
                        {
                            keywordElement["ReadOnly"] = true;
                        }
                        keywordList.Add(keywordElement);
                    }
                }
            }

            SoaResponse.AddParameter("Keywords", keywordList);
        }

        /// <summary>
        /// Sends the keywords of a newly created, unsaved instance of the set, built by
        /// SerializeKeySetInstance. Nothing is stored, and the list is empty when the helper cannot
        /// create the set data.
        /// </summary>
        [ServiceMethod("GetEmptyKeySetInstance"),
        ServiceParameter("KeySetTypeID", true, ServiceParameterDirection.In),
        ServiceParameter("Keywords", true, ServiceParameterDirection.Out)]
        private void GetEmptyKeySetInstance()
        {
            EnsureValidSession();

            if (!User.AccessPermissions(Session,
                            ClientPrivilege.AutoFillSetView | ClientPrivilege.AutoFillSetStore))
            {
                throw new Exception("User does not have product rights for this operation");
            }
            long keysetID = GetRequestProperty("KeySetTypeID", 0L);
            long keysetInstanceID = GetRequestProperty("KeysetNum", 0L);

            Keyset keyset = Keyset.GetKeysets(Session).Find(keysetID);
            if (null == keyset)
            {
                throw new ArgumentException("Invalid keyword set");
            }

            var keywordList = KeywordSetsHelper.SerializeKeySetInstance(Session, keyset);

            SoaResponse.AddParameter("Keywords", keywordList);
        }

        [ServiceMethod("SaveKeywords"),
        ServiceParameter("KeySetTypeID", true, ServiceParameterDirection.In),
        ServiceParameter("KeySetNum", true, ServiceParameterDirection.In),
        ServiceParameter("Keywords", true, ServiceParameterDirection.In),
        ServiceParameter("NewKeySetNum", false, ServiceParameterDirection.Out),
        ServiceParameter("Error", false, ServiceParameterDirection.Out)]
        private void SaveKeywords()
        {
            EnsureValidSession();

            if (!User.AccessPermissions(Session, ClientPrivilege.AutoFillSetView | ClientPrivilege.AutoFillSetStore))
            {
                throw new Exception("User does not have product rights for this operation");
            }

            long keysetId          = GetRequestProperty("KeySetTypeID", 0L);
            // A KeysetNum of 0 makes the helper create a new instance, and any other value updates
            // the instance with that number.
            long keysetInstanceNum = GetRequestProperty("KeysetNum", 0L);

            Keyset keyset = Keyset.GetKeysets(Session).Find(keysetId);
            if (null == keyset)
            {
                throw new ArgumentException("Invalid keyword set");
            }

            // The Keywords list is passed to the helper as received. The helper throws when an
            // element names an unknown keyword type, when the primary keyword is missing or
            // repeated, or when the instance to update is not found. Those exceptions reach the
            // caller instead of becoming an Error value.
            ElementList keywordElements = GetRequestElementList("Keywords");

            long newKeysetNum = 0L;
            // On success NewKeySetNum is sent. It holds the new instance number after a create and
            // stays 0 after an update. On failure only the Error text is sent.
            if (KeywordSetsHelper.SaveKeywords(Session, keyset, keysetInstanceNum, keywordElements, out newKeysetNum))
            {
                SoaResponse.AddParameter("NewKeySetNum", newKeysetNum);
            }
            else
            {
                SoaResponse.AddParameter("Error", "Failed to store the AutoFill Set");
            }
        }

        [ServiceMethod("DeleteKeySet"),
        ServiceParameter("KeySetTypeID", true, ServiceParameterDirection.In),
        ServiceParameter("KeysetNum", true, ServiceParameterDirection.In)]
        private void DeleteKeySet()
        {
            EnsureValidSession();

            if (!User.AccessPermissions(Session, ClientPrivilege.AutoFillSetView | ClientPrivilege.AutoFillSetStore))
            {
                throw new Exception("User does not have product rights for this operation");
            }

            long keysetId = GetRequestProperty("KeySetTypeID", 0L);
            long keysetInstanceNum = GetRequestProperty("KeysetNum", 0L);

            Keyset keyset = Keyset.GetKeysets(Session).Find(keysetId);
            if (null == keyset)
            {
                throw new ArgumentException("Invalid keyword set");
            }

            // Every KeysetData that FindData returns for the given number is deleted one by one
            // while the results are still open. Nothing is added to the response.
            using (KeysetDataResults keysetResults = keyset.FindData(Session, keysetInstanceNum))
            {
                foreach (KeysetData keysetData in keysetResults)
                {
                    keyset.DeleteKeysetData(Session, keysetData);
                }
                return;
            }
        }
    }
}
