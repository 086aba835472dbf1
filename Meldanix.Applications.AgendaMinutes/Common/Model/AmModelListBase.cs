using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// Base of the lists of agenda and minutes models: built from the rows of a query, one model a
    /// row with the row as its backing element, and handing the models' elements back for saving.
    /// </summary>
    public abstract class AmModelListBase<TModel> : List<TModel> where TModel : AmModelBase, new() {
        protected AmModelListBase() {
        }

        protected AmModelListBase(IEnumerable<TModel> models) : base(models) {
        }

        protected AmModelListBase(ElementList elements) {
            foreach (Element element in elements) {
                TModel model = new TModel();
                model.SetBackingElement(element);
                Add(model);
            }
        }

        /// <summary>Adds the model unless the list already holds it.</summary>
        public void TryAdd(TModel model) {
            if (!Contains(model)) {
                Add(model);
            }
        }

        /// <summary>The backing elements of the models, in list order.</summary>
        public ElementList BackingElementList {
            get {
                ElementList elements = new ElementList();
                foreach (TModel model in this) {
                    elements.Add(model.BackingElement);
                }
                return elements;
            }
        }
    }
}
