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

        private long _id;

        /// <summary>
        /// The column that holds the row ID in the backing element, for models read from their
        /// rows; null where the ID is kept on the model alone.
        /// </summary>
        protected virtual string IdColumn {
            get { return null; }
        }

        /// <summary>The model's row ID; zero until the row is saved.</summary>
        public long Id {
            get { return IdColumn == null ? _id : BackingElement.GetRequestProperty(IdColumn, 0L); }
            set {
                if (IdColumn == null) {
                    _id = value;
                } else {
                    BackingElement.SetProperty(IdColumn, value);
                }
            }
        }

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
