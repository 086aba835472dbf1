using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// Base of the agenda and minutes models. A model names the entity table it is stored in and
    /// carries its values in a backing element, which the entity items fill from their current
    /// values (or hand over whole when they came from an update) and save from.
    /// </summary>
    public abstract class AmModelBase {
        private Element _backingElement = new Element();

        /// <summary>The name of the entity type (table) the model is stored in.</summary>
        public abstract string TableName { get; }

        /// <summary>The element holding the model's values, keyed by column name.</summary>
        public Element BackingElement {
            get { return _backingElement; }
        }

        /// <summary>The model's row ID; zero until the row is saved.</summary>
        public long Id { get; set; }

        /// <summary>True while the model has no stored row; setting it true drops the row ID, so
        /// the model is saved as a new row.</summary>
        public bool IsNew {
            get { return Id <= 0; }
            set {
                if (value) {
                    Id = 0;
                }
            }
        }

        /// <summary>Makes the given element the model's backing element.</summary>
        public void SetBackingElement(Element element) {
            _backingElement = element ?? new Element();
        }
    }
}
