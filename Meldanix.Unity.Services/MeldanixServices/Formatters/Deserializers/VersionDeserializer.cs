using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.ElementList to
    /// Meldanix.Unity.Version.
    /// </summary>
    internal class VersionDeserializer : FullDeserializer<Version, VersionList>
    {
        /// <summary>
        /// Stores the RevisionList while processing versions.
        /// </summary>
        public RevisionList RevisionList { get; set; } = null;

        /// <summary>
        /// Constructs a new deserializer instance.
        /// </summary>
        /// <param name="application">
        /// Application to user with newly created Version instances.
        /// </param>
        public VersionDeserializer(Application application)
            : base(application)
        {
        }

        /// <inheritdoc />
        public override VersionList CreateItemList()
        {
            return new VersionList();
        }

        /// <inheritdoc />
        public override Version Deserialize(Element element)
        {
            Version newVersion = new Version(Application)
            {
                ID = element.GetID("ID", 0),
                Name = element.GetName("ReleaseName", ""),
                CreatedByUserID = element.GetID("ReleaseUserID", 0)
            };

            newVersion.Date = element.GetDateTime("ReleaseDate", default(System.DateTime));
            newVersion.RenditionID = element.GetID("RenditionID", 0);
            long revisionId = element.GetID("RevisionID", 0);
            // The revision is looked up in the list the caller set; when that list is unset or has
            // no match, it stays null.
            newVersion.Revision = RevisionList?.Find(revisionId);
            return newVersion;
        }
    }
}
