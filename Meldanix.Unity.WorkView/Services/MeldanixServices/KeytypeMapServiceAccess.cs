/*
 * Fetches the keytypes of a keytype map. A single KeytypeMap\GetKeytypes request carries the map
 * ID, and KeytypeDeserializer turns the Keytypes list in the reply into a KeytypeList. Each call
 * goes to the server; nothing is cached.
 */
using Deserializers = Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices
{
    class KeytypeMapServiceAccess : Meldanix.Unity.Services.MeldanixServices.ServiceAccessBase, IKeytypeMapServiceAccess
    {
        public KeytypeMapServiceAccess(Meldanix.Unity.Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient) { }

        KeytypeList IKeytypeMapServiceAccess.GetKeyTypes(long keyTypeMapID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "KeytypeMap\\GetKeytypes");

            request.AddParameter("KeytypeMapID", keyTypeMapID);

            Meldanix.Types.Response response = ServiceClient.Execute(request);

            // The as cast gives null for a parameter that is not an ElementList, and that null is
            // passed on unchanged.
            Meldanix.Types.ElementList keytypes = response.Parameters.AccessList("Keytypes") as Meldanix.Types.ElementList;

            Deserializers.KeytypeDeserializer deserializer = new Deserializers.KeytypeDeserializer(Application);

            return deserializer.DeserializeList(keytypes);
        }
    }
}
