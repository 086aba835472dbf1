/*
 * Plain pair of a string id and a name, both null unless set.
 */
namespace Meldanix.Workflow.Cca.Api.SystemIssues
{
    public class CategoryModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
