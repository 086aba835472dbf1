/*
 * Maps category elements from the Config\GetCategories response into Category objects with an ID
 * and a name. It also supplies the CategoryList that ConfigServiceAccess.GetCategories returns.
 */
using System;

using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices.Formatters.Deserializers
{
    internal class CategoryDeserializer : FullDeserializer<Category, CategoryList>
    {
        #region Constructors

        public CategoryDeserializer(Application application)
            : base(application)
        {
        }

        #endregion

        #region FullDeserializer<Category, CategoryList> Members

        public override CategoryList CreateItemList()
        {
            return new CategoryList();
        }

        public override Category Deserialize(Element element)
        {
            // Only ID and Name are read from the element.
            return new Category(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name", String.Empty),
            };
        }
        #endregion
    }
}
