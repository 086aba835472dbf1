// Stand-in for RFCOMAPILib's users, groups and fax lists (RightFax COM API).
using System.Collections;

namespace RFCOMAPILib
{
    public interface User
    {
        string ID { get; }
        string UserName { get; }
        string MemberOfGroupID { get; }
        Faxes Faxes { get; }
    }

    public interface Group
    {
        string ID { get; }
        Users Users { get; }
    }

    /// <summary>Enumerates User objects.</summary>
    public interface Users : IEnumerable
    {
    }

    /// <summary>Enumerates Group objects.</summary>
    public interface Groups : IEnumerable
    {
    }

    /// <summary>Enumerates Fax objects.</summary>
    public interface Faxes : IEnumerable
    {
    }

    public interface BillingCodes
    {
    }

    public interface CoverSheets
    {
    }
}
