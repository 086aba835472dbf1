/*
 * Numbers the kinds of content a work item can carry, from one through nine, for internal use.
 */
namespace Meldanix.Workflow.Cca.Data.Enumerations
{
    internal enum WorkItemContentType
    {
        Document = 1,
        Folder = 2,
        WorkViewItem = 3,
        MedicalChart = 4,
        EntityItem = 5,
        EISMessageItem = 6,
        ContentComposerBundle = 7,
        Json = 8,
        LegacyContent = 9,
    }
}
