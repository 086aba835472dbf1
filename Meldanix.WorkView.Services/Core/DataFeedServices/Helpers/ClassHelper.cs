using System.Linq;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services.DataFeedModels;
using System.Collections.Generic;
namespace Meldanix.WorkView.Services.Core.DataFeedServices.Helpers
{
    /// <summary>
    /// Converts platform classes into transport models, one attribute model per class attribute.
    /// </summary>
    public class ClassHelper
    {
        /// <summary>
        /// Gets a class model from a WV class
        /// </summary>
        /// <param name="cls">The workview class</param>
        /// <returns>a class model</returns>
        public static ClassModel GetDataFeedClassFromWVClass(IClass cls)
        {
            var ret = new ClassModel()
            {
                ClassId = cls.ID,
                DisplayName = cls.DisplayNameLocalized
            };

            // When the class has no attribute list, Attributes stays unset rather than becoming an
            // empty list.
            if (cls.Attributes != null)
            {
                var attributes = new List<AttributeModel>();

                foreach (var attribute in cls.Attributes)
                {
                    // Class listings never carry lookup data, so the filter id is 0 and both
                    // operations are null.
                    attributes.Add(AttributeHelper.GetDataFeedAttributeFromWVAttribute(attribute, 0, null, null));
                }

                ret.Attributes = attributes;
            }

            return ret;
        }

        /// <summary>
        /// Gets a list of class models from a list of WV classes
        /// </summary>
        /// <param name="classes">The list of WV classes</param>
        /// <returns>A list class models</returns>
        public static IEnumerable<ClassModel> GetDataFeedClassListFromWVClassList(Meldanix.ICoreObjectList<IClass> classes)
        {
            var classModels = new List<ClassModel>();

            // Output order follows the input list, and the result is empty when the input is
            // empty.
            foreach (var cls in classes)
            {
                classModels.Add(GetDataFeedClassFromWVClass(cls));
            }
            return classModels;
        }
    }
}
