using System;
namespace Meldanix.Unity.DocumentComposition
{
    /// <summary>
    /// A Document Composition placeholder object.
    /// </summary>
    public sealed class Placeholder : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// This field is never read. The Guid property is the one that is checked and sent.
        /// </summary>
        readonly Guid _guid = Guid.Empty;
        private string _value;
        /// <summary> The unique identifier for the Document Composition Placeholder. </summary>
        public long ID { get; internal set; }
        /// <summary> The name of the Document Composition Placeholder. </summary>
        public string Name { get; internal set; }
        /// <summary> The value of the Document Composition Placeholder. </summary>
        public string Value
        {
            get
            {
                // Null means not yet loaded, so a value explicitly set to null is fetched again on
                // the next read.
                if (_value == null)
                {
                    _value = getPlaceholderValue();
                }
                return _value;
            }
            internal set
            {
                _value = value;
            }
        }

        internal Guid Guid { get; set; }

        internal Placeholder(Application app)
            : base(app)
        { }

        internal Placeholder(Application app, long id, string name, string value, Guid guid)
            : base(app)
        {
            ID = id;
            Name = name;
            Value = value;
            Guid = guid;
        }

        /// <summary>
        /// A value can be fetched only after a Guid has been assigned. The composition event args
        /// assign it.
        /// </summary>
        private string getPlaceholderValue()
        {
            // A placeholder that was never bound to a run throws here instead of calling the
            // service.
            if (Guid == Guid.Empty)
            {
                throw new InvalidOperationException("Guid is empty. Cannot retrieve Placeholder value.");
            }

            return Application.CoreContext.DocumentCompositionServiceAccess.RuntimeServicesServiceAccess.
                GetPlaceholderValue(ID, Guid.ToString());
        }
    }
    /// <summary>
    /// Helper type for opening a collection of document composition placeholders objects.
    /// </summary>
    public sealed class PlaceholderList : SearchableIndexedList<Placeholder>
    {
        internal PlaceholderList()
        { }
    }
}
