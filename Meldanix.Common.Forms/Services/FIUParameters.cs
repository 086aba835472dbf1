namespace Meldanix.Common.Forms.Services
{
    /// <summary>
    /// What a form instance update (FIU) moves: the instances of a template's source revision, to
    /// the revision the update type names.
    /// </summary>
    public class FIUParameters
    {
        public long TemplateID { get; set; }
        public long SourceRevisionID { get; set; }
        /// <summary>The target revision of a <see cref="FormInstanceUpdateType.Specific"/> update.</summary>
        public long DestinationRevisionID { get; set; }
        public FormInstanceUpdateType UpdateType { get; set; }
    }
}
