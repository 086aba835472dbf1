using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Fills an element list with the backing elements of models.
    /// </summary>
    internal static class ElementListModelExtensions
    {
        public static void AddRangeOfModels<T>(this ElementList list, IEnumerable<T> models) where T : ModelBase
        {
            foreach (var model in models)
            {
                list.Add(model.BackingElement);
            }
        }

        /// <summary>
        /// Makes the list hold the models' elements alone.
        /// </summary>
        public static void Replace<T>(this ElementList list, IEnumerable<T> models) where T : ModelBase
        {
            var elements = new List<Element>();
            foreach (var model in models)
            {
                elements.Add(model.BackingElement);
            }
            list.Clear();
            foreach (var element in elements)
            {
                list.Add(element);
            }
        }
    }
}
