namespace Meldanix.Common.Core
{
    public class AssemblyAndEndPoints
    {
        public AssemblyAndEndPoints()
        {
        }
        public AssemblyAndEndPoints(System.Reflection.Assembly arg0, System.ServiceModel.Description.ServiceEndpointCollection endpoints)
        {
        }
    }
}
