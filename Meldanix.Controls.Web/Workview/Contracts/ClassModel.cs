using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Controls.Web.Workview.Contracts
{
    /// <summary>
    /// A WorkView class the user may create objects of directly, as the applications service
    /// writes it: id, name, the class it extends and its flags.
    /// </summary>
    internal class ClassModel
    {
        public long ID { get; set; }

        public string Name { get; set; }

        public long BaseClassID { get; set; }

        public long Flags { get; set; }

        /// <summary>The models of the list's elements, in order; a null list gives an empty one.</summary>
        public static List<ClassModel> CreateFromElementList(ElementList elementList)
        {
            var models = new List<ClassModel>();
            if (elementList == null)
            {
                return models;
            }
            foreach (Element element in elementList)
            {
                models.Add(new ClassModel
                {
                    ID = element.GetRequestProperty("id", 0L),
                    Name = element.GetRequestProperty("name", string.Empty),
                    BaseClassID = element.GetRequestProperty("baseclassid", 0L),
                    Flags = element.GetRequestProperty("Flags", 0L),
                });
            }
            return models;
        }
    }
}
