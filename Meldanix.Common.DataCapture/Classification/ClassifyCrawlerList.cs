/*
 * Lists crawler entries through the legacy DataObjectList base and adds an IsEmpty check on Count.
 */
namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifyCrawlerList : Meldanix.Data.Legacy.DataObjectList<ClassifyCrawler>
    {
        public bool IsEmpty
        {
            get { return Count == 0; }
        }
    }
}
