/*
 * Parameterless repository error that HttpExceptionHandler turns into 403.
 */
namespace Meldanix.OWIN.Core.Diagnostics
{
    public class ForbiddenException : RepositoryException
    {
        public ForbiddenException()
        {
        }
    }
}
