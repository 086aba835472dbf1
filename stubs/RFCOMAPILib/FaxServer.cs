// Stand-in for RFCOMAPILib.FaxServer (RightFax COM API): a session with a RightFax server.
namespace RFCOMAPILib
{
    public interface FaxServer
    {
        CommunicationProtocolType Protocol { get; set; }
        string ServerName { get; set; }
        string AuthorizationUserID { get; set; }
        string AuthorizationUserPassword { get; set; }
        BoolType UseNTAuthentication { get; set; }
        BoolType ADSIEnabled { get; set; }
        User AuthorizationUser { get; }
        BillingCodes BillingCodes { get; }
        CoverSheets CoverSheets { get; }
        Groups Groups { get; }
        Users Users { get; }

        /// <summary>The fax of a handle: Fax[handle].</summary>
        IndexedProperty<object, Fax> Fax { get; }

        /// <summary>The group of an ID: Group[id].</summary>
        IndexedProperty<string, Group> Group { get; }

        /// <summary>The user of an ID: User[id].</summary>
        IndexedProperty<string, User> User { get; }

        void OpenServer();
        void CloseServer();
    }

    /// <summary>
    /// A COM property that takes an argument (C# reads it as property[argument]).
    /// </summary>
    public interface IndexedProperty<TArgument, TValue>
    {
        TValue this[TArgument argument] { get; }
    }
}
