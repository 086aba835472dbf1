/*
 * Reads an element as a Filter through FilterDeserializer and wraps that filter, with the
 * application, in a PopulateExternalClassFilterQuery.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity;
using Meldanix.Types;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    internal class PopulateExternalClassFilterQueryDeserializer : IElementDeserializer<PopulateExternalClassFilterQuery>
    {

        /// <summary>
        /// Implements the interface directly rather than deriving from ItemDeserializer, so it
        /// keeps its own application for building the filter deserializer and the result.
        /// </summary>
        private Meldanix.Unity.Application Application { get; }

        public PopulateExternalClassFilterQueryDeserializer(Meldanix.Unity.Application application)
        {
            Application = application;
        }

        public PopulateExternalClassFilterQuery Deserialize(Element element)
        {
            Filter populatedFilter = new FilterDeserializer(Application).Deserialize(element);
            return new PopulateExternalClassFilterQuery(Application, populatedFilter);
        }
    }
}
