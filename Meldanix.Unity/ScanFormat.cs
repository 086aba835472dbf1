using System.Runtime.Serialization;
using Meldanix.Unity;

namespace Meldanix.Unity
{
    /// <summary>
    /// Provides information about an available scan format.
    /// </summary>
    [DataContract(Namespace = EnhancedUnityObject.Namespace)]
    public sealed class ScanFormat : UnityObject, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// Gets the scan format ID.
        /// </summary>
        [DataMember]
        public long ID { get; internal set; }

        /// <summary>
        /// Gets the name of the scan format.
        /// </summary>
        [DataMember]
        public string Name { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanFormat"/> class. This method is intended for use 
        /// by <see cref="Unity"/> framework code only.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="app"></param>
        internal ScanFormat(long id, string name, Application app)
            : base(app)
        {
            // Both values are set only here or through internal setters during deserialization.
            ID = id;
            Name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanFormat"/> class. This method is intended for use by
        /// <see cref="Unity"/> framework code only.
        /// </summary>
        /// <param name="app"></param>
        internal ScanFormat(Application app)
            : base(app)
        {
        }
    }
}
