/*
 * Deserializes Class items from Elements, and each item is stamped with the second Application
 * given at construction. DeserializeList walks an ElementList and fills a ClassList that it
 * creates itself, rather than one from CreateItemList.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    internal class ClassDeserializer : IElementListDeserializer<Class, ClassList>
    {
        private readonly Meldanix.Unity.Application _application;
        /// <summary>
        /// Set by the two-argument constructor, or by other code in the assembly since the field is
        /// internal. While it is null, every deserialized Class gets a null WVApplication.
        /// </summary>
        internal Application _wvApplication;

        public ClassDeserializer(Meldanix.Unity.Application application)
        {
            _application = application;
        }

        public ClassDeserializer(Meldanix.Unity.Application application, Application wvApp)
        {
            _application = application;
            _wvApplication = wvApp;
        }

        public Class Deserialize(Element element)
        {
            
            return new Class(_application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name"),
                WVApplication = _wvApplication
            };
        }

        public ClassList CreateItemList()
        {
            return new ClassList();
        }

        /// <summary>
        /// Builds one Class per Element, in the input order. An empty ElementList gives an empty
        /// ClassList.
        /// </summary>
        public ClassList DeserializeList(ElementList elementList)
        {
            ClassList classList = new ClassList();
            foreach (Element element in elementList)
            {
                classList.Add(Deserialize(element));
            }
            return classList;
        }
    }
}
