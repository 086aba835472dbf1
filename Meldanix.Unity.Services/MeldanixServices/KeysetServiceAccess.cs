/*
 * Creating, deleting, reading and updating keyset data each follow the same path. The method
 * builds a named request on the shared ServiceClient, adds its parameters and executes it. It then
 * turns the keysetData element or list in the reply back into keyset objects through a
 * KeysetDataDeserializer bound to the Application. Keywords go out through KeywordSerializer,
 * either one keyword as a single element or a collection as an element list. No state is kept
 * between calls, so the methods may be called in any order.
 */
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
    internal class KeysetServiceAccess : ServiceAccessBase, IKeysetServiceAccess
    {
        public KeysetServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #region IKeysetServiceAccess Members

        KeysetData IKeysetServiceAccess.CreateKeysetData(long keySetID, ICollection<Keyword> keywords)
        {
            // The whole keyword collection becomes one element list and is sent as a single
            // keywords parameter beside the keyset ID.
            Meldanix.Types.ElementList keywordElements = new KeywordSerializer().SerializeList(keywords);
            Request request = ServiceClient.CreateRequest("Keyset\\CreateKeyset");
            request.AddParameter("ID", keySetID);
            request.AddParameter("keywords", keywordElements);

            Response response = ServiceClient.Execute(request);
            // If the keysetData parameter is not an Element, the as cast gives null, and that null
            // is what the deserializer receives.
            Meldanix.Types.Element keysetElement = response.Parameters.AccessElement("keysetData") as Meldanix.Types.Element;

            return new KeysetDataDeserializer(this.Application).Deserialize(keysetElement);
        }

        bool IKeysetServiceAccess.DeleteKeysetData(KeysetData keySetData)
        {
            Request request = ServiceClient.CreateRequest("Keyset\\DeleteKeyset");
            // DeleteKeyset names its target by three values: the owning keyset's ID, the keyset
            // data's own ID, and the primary keyword's value as text. That last value is not
            // serialized as an element, unlike in the get and update requests.
            request.AddParameter("ID", keySetData.Keyset.ID);
            request.AddParameter("ksdID", keySetData.ID);
            request.AddParameter("primary", keySetData.PrimaryKeyword.Value.ToString());

            Response response = ServiceClient.Execute(request);
            // The success value is read through the response indexer. Convert.ToBoolean gives
            // false for a null value and throws for a string that is neither "True" nor "False".
            return System.Convert.ToBoolean(response["success"]);
        }

        KeywordList IKeysetServiceAccess.ExpandKeyset(long keySetID, long keySetExpansionOptions, KeywordList keyList)
        {
            throw new System.NotImplementedException("This service request is not being called anywhere");
        }

        /// <summary>
        /// Both GetKeysetData overloads use the same request path and read the same keysetData
        /// list. This one sends a single serialized keyword under primary.
        /// </summary>
        KeysetDataList IKeysetServiceAccess.GetKeysetData(long keySetID, Keyword primaryKeyword)
        {
            Request request = ServiceClient.CreateRequest("Keyset\\GetKeysetData");
            request.AddParameter("KeysetID", keySetID);
            request.AddParameter("primary", new KeywordSerializer().Serialize(primaryKeyword));

            Response response = ServiceClient.Execute(request);
            Meldanix.Types.ElementList keysetDataElements = response.Parameters.AccessList("keysetData") as Meldanix.Types.ElementList;
            
            return new KeysetDataDeserializer(this.Application).DeserializeList(keysetDataElements);
        }

        KeysetDataList IKeysetServiceAccess.GetKeysetData(long keySetID, ICollection<Keyword> keywords)
        {
            Request request =  ServiceClient.CreateRequest("Keyset\\GetKeysetData");
            request.AddParameter("KeysetID", keySetID);
            // Unlike the single-keyword overload, the keywords go as an element list under
            // primaryList, so several primary keywords reach the service in one call.
            request.AddParameter("primaryList", new KeywordSerializer().SerializeList(keywords));

            Response response = ServiceClient.Execute(request);
            Meldanix.Types.ElementList keysetDataElements = response.Parameters.AccessList("keysetData") as Meldanix.Types.ElementList;

            return new KeysetDataDeserializer(this.Application).DeserializeList(keysetDataElements);
        }

        KeysetData IKeysetServiceAccess.UpdateKeysetData(long keySetID, long keysetDataID, Keyword primaryKeyword, ICollection<Keyword> keywords)
        {
            Request request = ServiceClient.CreateRequest("Keyset\\UpdateKeyset");
            // One serializer instance is reused for both the single primary keyword and the
            // keyword list.
            KeywordSerializer keywordSerializer = new KeywordSerializer();
        
            // ID names the keyset and keysetDataID the entry within it. The reply carries the
            // resulting entry under keysetData, read the same way as in CreateKeysetData.
            request.AddParameter("ID", keySetID);
            request.AddParameter("primary", keywordSerializer.Serialize(primaryKeyword));
            request.AddParameter("keysetDataID", keysetDataID);
            request.AddParameter("keywords", keywordSerializer.SerializeList(keywords));

            Response response = ServiceClient.Execute(request);
            Meldanix.Types.Element keysetElement = response.Parameters.AccessElement("keysetData") as Meldanix.Types.Element;
            return new KeysetDataDeserializer(this.Application).Deserialize(keysetElement);
        }

        #endregion
    }
}
