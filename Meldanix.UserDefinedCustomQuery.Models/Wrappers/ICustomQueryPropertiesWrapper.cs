namespace Meldanix.UserDefinedCustomQuery.Models.Wrappers
{
    /// <summary>
    /// Wraps the properties of a core custom query (its display columns, sort and options); only the core wrapper reads what it wraps.
    /// </summary>
    public interface ICustomQueryPropertiesWrapper
    {
    }
}
