/*
 * Holds string constants shared by the environment value definitions. These are key names for the
 * data source, user name and passwords, plus the names of entries inside a barcode property,
 * grouped by whether the entry carries security values or not.
 */
namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal static class SapConstants
    {
        public const string SapDefault = "L3SEifQYNkA=";
        public const string Datasource = "datasource";
        public const string Username = "username";
        public const string Password = "password";
        public const string PbaPassword = "pbaPassword";

        // Contents of BarcodeProperty that will have security values
        public const string BarcodeDestination = "Destination";
        public const string BarcodeClient = "Client";
        public const string BarcodeUser = "User";
        public const string BarcodePassword = "Password";

        // Contents of BarcodeProperty that will not have security values
        public const string BarcodeHostname = "Hostname";
        public const string BarcodeSystem = "System";
        public const string BarcodeGatewayHost = "GatewayHost";
        public const string BarcodeGatewayService = "GatewayService";
        public const string BarcodeSenderid = "senderid";
    }
}
