using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
    /// <summary>
    /// Defines an object representing a Unity Print queue.
    /// </summary>
    public sealed class PrintQueue : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// Backs Icon. It is built on first read from IconID and IconBitmapID, so those IDs must be
        /// set before then. Later changes to them are not picked up.
        /// </summary>
        private Icon _icon;

        /// <summary>
        /// The Gets the icon associated with this print queue.
        /// </summary>
        public Icon Icon
        {
            get { return _icon ?? (_icon = new Icon(Application, IconID, IconBitmapID)); }
            internal set { _icon = value; }
        }

        /// <summary>
        /// Gets whether the Print Queue is a working print provider or not.
        /// </summary>
        public QueueType PrintQueueType { get; internal set; }

        /// <summary>
        /// Gets the unique ID of the print Queue
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Gets the common/display name for this print queue
        /// </summary>
        public string Name { get; internal set; }

        #region Internal Properties

        internal long IconBitmapID { get; set; }

        internal long IconID { get; set; }

        #endregion

        internal PrintQueue(Application app)
            : base(app)
        { }
    }
}
