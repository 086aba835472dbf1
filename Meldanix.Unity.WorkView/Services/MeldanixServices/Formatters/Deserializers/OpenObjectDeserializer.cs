/*
 * Turns a serialized element into an OpenObject by reading the whole element as a plain Object
 * with ObjectDeserializer, then wrapping that Object together with the application.
 */
using System;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    internal class OpenObjectDeserializer : ItemDeserializer<OpenObject>
    {
        public OpenObjectDeserializer(Meldanix.Unity.Application application) : base(application){}

        public override OpenObject Deserialize(Element element)
        {
            Object updatedObject = new ObjectDeserializer(Application).Deserialize(element);
            return new OpenObject(Application, updatedObject);
        }
    }
}
