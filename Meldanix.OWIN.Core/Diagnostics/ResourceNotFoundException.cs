/*
 * Parameterless repository error that HttpExceptionHandler turns into 404.
 */
namespace Meldanix.OWIN.Core.Diagnostics
{
    public class ResourceNotFoundException : RepositoryException
    {
        public ResourceNotFoundException()
        {
        }
    }
}
