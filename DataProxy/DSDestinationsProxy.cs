/*
 * Lists, updates and deletes SAP destinations stored in the data source named by the dmsDataSource
 * setting. Each static method creates its own DataAccess and reloads the destinations, so nothing
 * is cached between calls. The three loaders each return one destination type. The four Update
 * overloads each copy a different set of fields onto a found destination before saving it, and
 * Delete reports whether the id was found.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Security;
using Meldanix.SAPIntegration.Common.Data;

namespace DataProxy;

public class DSDestinationsProxy
{
    public static SAPDestination[] LoadAll()
    {
        var dds = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
        var destinations = dds.GetDestinations();
        // Keeps only RFC destinations; the other two loaders differ only in the type they keep.
        var desList = destinations.GetSAPDestinationList().Where(e =>  e.Type == SAPDestination.DestinationType.RFC);

        return desList.ToArray();
    }

    public static SAPDestination[] LoadAllLoadBalanceDestination()
    {
        var dds = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
        var destinations = dds.GetDestinations();
        var desList = destinations.GetSAPDestinationList().Where(e => e.Type == SAPDestination.DestinationType.LoadBalance);

        return desList.ToArray();
    }
    public static SAPDestination[] LoadAllHTTP()
    {
        var dds = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
        var destinations = dds.GetDestinations();
        var desList = destinations.GetSAPDestinationList().Where(e => e.Type == SAPDestination.DestinationType.HTTP);

        return desList.ToArray();
    }

    /// <summary>
    /// Sets the host, system and gateway fields, and fields not passed here keep their stored
    /// values. Type is stored as given, with no check that it fits these fields. Id must name an
    /// existing destination: Delete shows that Find can return null, and here the first assignment
    /// would then throw.
    /// </summary>
    public static void Update(
        String Name,
        String Client,
        String User,
        SecureString DecryptedPassword,
        String Language,
        String HostName,
        String System,
        String GatewayHost,
        String GatewayService,
        String SenderID,
        long Id,
        SAPDestination.DestinationType Type)
    {
        DataAccess dd = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
        var des = dd.GetDestinations().Find(Id);
        des.Client = Client;
        des.Name = Name;
        des.User = User;
        des.DecryptedPassword = DecryptedPassword;
        des.HostName = HostName;
        des.Language = Language;
        des.HostName = HostName;
        des.GatewayHost = GatewayHost;
        des.GatewayService = GatewayService;
        des.SenderID = SenderID;
        des.Type = Type;
        des.System = System;

        dd.UpdateDestination(des);
    }

    /// <summary>
    /// Sets target system, message server and login group instead of host and gateway fields. It
    /// differs from the first overload only by its eleven parameters, so argument order must match
    /// exactly.
    /// </summary>
    public static void Update(
        String Name,
        String Client,
        String User,
        SecureString DecryptedPassword,
        String Language,
        String TargetSystem,
        String MessageServer,
        String LoginGroup,
        String SenderID,
        long Id,
        SAPDestination.DestinationType Type)
    {
        DataAccess dd = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
        var des = dd.GetDestinations().Find(Id);
        des.Client = Client;
        des.Name = Name;
        des.User = User;
        des.DecryptedPassword = DecryptedPassword;
        des.TargetSystem = TargetSystem;
        des.Language = Language;
        des.MessageServer = MessageServer;
        des.LoginGroup = LoginGroup;
        des.SenderID = SenderID;
        des.Type = Type;

        dd.UpdateDestination(des);
    }

    /// <summary>
    /// Takes Client after the password, unlike the first two overloads, and sets the HTTPS flag;
    /// System keeps its stored value.
    /// </summary>
    public static void Update(
        String Name,
        String User,
        SecureString DecryptedPassword,
        String Client,
        String SenderID,
        String GatewayHost,
        bool HTTPS,
        long Id,
        SAPDestination.DestinationType Type)
    {
        DataAccess dd = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
        var des = dd.GetDestinations().Find(Id);
        des.Client = Client;
        des.Name = Name;
        des.User = User;
        des.DecryptedPassword = DecryptedPassword;
        des.GatewayHost = GatewayHost;
        des.HTTPS = HTTPS;
        des.SenderID = SenderID;
        des.Type = Type;

        dd.UpdateDestination(des);
    }

    /// <summary>
    /// Same as the previous overload plus System, chosen by the extra string parameter before
    /// HTTPS.
    /// </summary>
    public static void Update(
        String Name,
        String User,
        SecureString DecryptedPassword,
        String Client,
        String SenderID,
        String GatewayHost,
        String System,
        Boolean HTTPS,
        long Id,
        SAPDestination.DestinationType Type)
    {
        DataAccess dd = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
        var des = dd.GetDestinations().Find(Id);
        des.Client = Client;
        des.Name = Name;
        des.User = User;
        des.DecryptedPassword = DecryptedPassword;
        des.GatewayHost = GatewayHost;
        des.SenderID = SenderID;
        des.Type = Type;
        des.System = System;
        des.HTTPS = HTTPS;

        dd.UpdateDestination(des);
    }

    /// <summary>
    /// Returns false without deleting when no destination has this Id, and true once
    /// DeleteDestination returns.
    /// </summary>
    public static Boolean Delete(long Id)
    {
        DataAccess dd = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
        var des = dd.GetDestinations().Find(Id);
        if (des == null)
            return false;
        dd.DeleteDestination(des);
        return true;
    }

}
