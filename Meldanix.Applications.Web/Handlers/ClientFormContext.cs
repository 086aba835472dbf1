namespace Meldanix.Applications.Web.Handlers
{
    /// <summary>
    /// Where the client that launched a Unity form runs, as the forms module leaves it in the web
    /// session ("ClientFormContext") before the form is stored; the handler passes it on as a number.
    /// </summary>
    public enum ClientFormContext : long
    {
        /// <summary>No client set a context: the form was opened in the web client itself.</summary>
        None = 0
    }
}
