namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Shares the static accessors of MeldanixWebBase.
    /// </summary>
    public class MeldanixRepositoryBase : MeldanixWebBase
    {
    }
}
