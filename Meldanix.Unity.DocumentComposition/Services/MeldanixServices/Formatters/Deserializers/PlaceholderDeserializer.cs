/*
 * Maps placeholder elements into Placeholder objects carrying ID, Name and Value, and supplies
 * PlaceholderList for list results. It reads the same three properties that PlaceholderSerializer
 * writes, so the two must stay in step.
 */
using System;
using System.Text;

using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices.Formatters.Deserializers
{
    internal class PlaceholderDeserializer : FullDeserializer<Placeholder, PlaceholderList>
    {
        #region Constructors

        public PlaceholderDeserializer(Application application)
            : base(application)
        {
        }

        #endregion

        #region FullDeserializer<Placeholder, PlaceholderList> Members

        public override PlaceholderList CreateItemList()
        {
            return new PlaceholderList();
        }

        public override Placeholder Deserialize(Element element)
        {
            // Value is read with GetString, while Name uses GetName with String.Empty as its
            // second argument.
            return new Placeholder(Application)
            {
              ID = element.GetID("ID"),
              Name = element.GetName("Name", String.Empty),
              Value = element.GetString("Value"),
            };
        }
        #endregion
    }
}
