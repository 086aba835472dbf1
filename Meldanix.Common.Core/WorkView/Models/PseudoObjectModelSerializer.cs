using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// Carries pseudo objects (a class and object id with the constraints given for its dotted
    /// addresses) to and from the WorkView filter services: one element an object, its classid,
    /// objectid and its constraints as one list, each constraint under its dotted address.
    /// </summary>
    public class PseudoObjectModelSerializer {
        private const string ElementName = "PseudoObject";

        public static ElementList CreateElementList(IEnumerable<PseudoObjectModel> models) {
            var elementList = new ElementList(ElementName);
            foreach (PseudoObjectModel model in models ?? Enumerable.Empty<PseudoObjectModel>()) {
                var element = new Element(ElementName);
                element["classid"] = model.ClassID;
                element["objectid"] = model.ObjectID;
                var constraints = new List<ConstraintModel>();
                foreach (var entry in model.DottedAddressToConstraints ?? new Dictionary<string, List<ConstraintModel>>()) {
                    foreach (ConstraintModel constraint in entry.Value ?? new List<ConstraintModel>()) {
                        constraints.Add(new ConstraintModel {
                            DottedAddress = entry.Key,
                            Value = constraint.Value,
                            Operator = constraint.Operator,
                            Connector = constraint.Connector,
                            Grouping = constraint.Grouping,
                        });
                    }
                }
                element.Properties.Add("constraints", ConstraintModelSerializer.CreateElementList(constraints));
                elementList.Add(element);
            }
            return elementList;
        }

        /// <summary>
        /// The pseudo object of one element, its constraints grouped by dotted address in the
        /// order given; a null element gives null (no base object).
        /// </summary>
        public static PseudoObjectModel CreateFromElement(Element element) {
            if (element == null) {
                return null;
            }
            var model = new PseudoObjectModel {
                ClassID = element.GetRequestProperty("classid", 0L),
                ObjectID = element.GetRequestProperty("objectid", 0L),
            };
            foreach (ConstraintModel constraint in ConstraintModelSerializer.CreateFromElementList(element.GetRequestProperty("constraints", (ElementList)null))) {
                List<ConstraintModel> constraints;
                if (!model.DottedAddressToConstraints.TryGetValue(constraint.DottedAddress, out constraints)) {
                    constraints = new List<ConstraintModel>();
                    model.DottedAddressToConstraints.Add(constraint.DottedAddress, constraints);
                }
                constraints.Add(constraint);
            }
            return model;
        }
    }
}
