/*
 * Holds the caller's choices for creating a project: flags to store on it, creation flags, and an
 * optional custom identifier.
 */
namespace Meldanix.Applications.PlanReview.Data
{
    public class CreateProjectOptions
    {
        public long ProjectFlags { get; set; }
        public long CreateFlags { get; set; }
        public string CustomProjectIdentifier { get; set; }
    }
}
