using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Meldanix.Unity;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// Provides information about a versioning entry.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = EnhancedUnityObject.Namespace)]
    public sealed class Version : UnityObject, IIndexed
    {
        #region Properties

        /// <summary>
        /// Gets the ID of the user who created the version entry.
        /// </summary>
        [DataMember(Name = "CreatedByUserId")]
        internal long CreatedByUserID { get; set; }

        /// <summary>
        /// Gets the user who created the version entry.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public User CreatedBy
        {
            // Looked up on each read from the serialized user ID, so the User itself is never
            // serialized.
            get { return Application.Core.GetUser(CreatedByUserID, true); }
        }

        /// <summary>
        /// Gets the creation date of the version entry.
        /// </summary>
        [DataMember]
        public DateTime Date { get; internal set; }

        /// <summary>
        /// Gets the unique ID of the version.
        /// </summary>
        [DataMember]
        public long ID { get; internal set; }

        /// <summary>
        /// Gets the name of the version.
        /// </summary>
        [DataMember]
        public string Name { get; internal set; }

        /// <summary>
        /// Gets the ID of the rendition for this version entry.
        /// </summary>
        [DataMember(Name = "RenditionId")]
        internal long RenditionID { get; set; }

        /// <summary>
        /// Rendition is derived rather than stored, so it is excluded from both XML and data
        /// contract serialization.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public Rendition Rendition
        {
            get
            {
                // Read once into a local so the null check and the lookup use the same revision.
                Revision revision = this.Revision;
                // Null when no revision is attached or it has no renditions; only RenditionID
                // survives serialization.
                if (revision != null && revision.Renditions != null)
                    return revision.Renditions.Find(RenditionID);
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets the revision this version references.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        internal Revision Revision { get; set; }

        /// <summary>
        /// Gets the revision ID this version references.
        /// </summary>
        internal long RevisionID { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Version"/> class. This method is
        /// intended for use by <see cref="Unity"/> framework code only.
        /// </summary>
        /// <param name="application"></param>
        internal Version(Application application) : base(application) { }

        #endregion
    }
}
