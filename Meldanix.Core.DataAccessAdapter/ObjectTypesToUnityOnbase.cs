namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// The kind of object a form instance belongs to: the ufforminstance row's ufitemtype column.
    /// The numbers are the ones the forms data access stores for a document's and an agenda
    /// item's instance.
    /// </summary>
    public enum ObjectTypesToUnityOnbase : long
    {
        Document = 0,
        Agenda = 3,
    }
}
