using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.WorkView.Shared.Models;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// Carries composite key models (class, object and composite key) to and from the service
    /// that resolves or creates external objects, one element a model under its property names.
    /// </summary>
    public class CompositeKeyModelSerializer {
        private const string ElementName = "CompositeKey";

        public static ElementList CreateElementList(IEnumerable<CompositeKeyModel> models) {
            var elementList = new ElementList(ElementName);
            foreach (CompositeKeyModel model in models ?? Enumerable.Empty<CompositeKeyModel>()) {
                var element = new Element(ElementName);
                element[nameof(CompositeKeyModel.ClassId)] = model.ClassId;
                element[nameof(CompositeKeyModel.ObjectId)] = model.ObjectId;
                element[nameof(CompositeKeyModel.CompositeKey)] = model.CompositeKey;
                elementList.Add(element);
            }
            return elementList;
        }

        /// <summary>The models of the list's elements, in order; a null list gives an empty one.</summary>
        public static List<CompositeKeyModel> CreateFromElementList(ElementList elementList) {
            var models = new List<CompositeKeyModel>();
            if (elementList == null) {
                return models;
            }
            foreach (Element element in elementList) {
                models.Add(new CompositeKeyModel {
                    ClassId = element.GetRequestProperty(nameof(CompositeKeyModel.ClassId), 0L),
                    ObjectId = element.GetRequestProperty(nameof(CompositeKeyModel.ObjectId), 0L),
                    CompositeKey = element.GetRequestProperty(nameof(CompositeKeyModel.CompositeKey), (string)null),
                });
            }
            return models;
        }
    }
}
