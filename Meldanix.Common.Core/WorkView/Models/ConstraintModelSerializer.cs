using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// Carries constraint models to and from the Canvas WorkView filter service, one element a
    /// constraint under the keys the service reads a user's constraint values by: dataaddress,
    /// value, and operator, connector and grouping as numbers.
    /// </summary>
    public class ConstraintModelSerializer {
        private const string ElementName = "Constraint";

        public static ElementList CreateElementList(IEnumerable<ConstraintModel> models) {
            var elementList = new ElementList(ElementName);
            foreach (ConstraintModel model in models ?? Enumerable.Empty<ConstraintModel>()) {
                var element = new Element(ElementName);
                element["dataaddress"] = model.DottedAddress;
                element["value"] = model.Value;
                element["operator"] = Convert.ToInt64(model.Operator);
                element["connector"] = Convert.ToInt64(model.Connector);
                element["grouping"] = Convert.ToInt64(model.Grouping);
                elementList.Add(element);
            }
            return elementList;
        }

        /// <summary>The models of the list's elements, in order; a null list gives an empty one.</summary>
        public static List<ConstraintModel> CreateFromElementList(ElementList elementList) {
            var models = new List<ConstraintModel>();
            if (elementList == null) {
                return models;
            }
            foreach (Element element in elementList) {
                models.Add(new ConstraintModel {
                    DottedAddress = Convert.ToString(element["dataaddress"]),
                    Value = Convert.ToString(element["value"]),
                    Operator = (wvOperator)element.GetRequestProperty("operator", 0L),
                    Connector = (wvConnector)element.GetRequestProperty("connector", 0L),
                    Grouping = (wvGrouping)element.GetRequestProperty("grouping", 0L),
                });
            }
            return models;
        }
    }
}
