/*
 * Exposes a system property record whose string value is read-only here.
 */
using FenteLor;

namespace Meldanix.WorkView
{
    public interface ISystemProperty : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, IDataObjectContainer<rmsystemproperties>
    {
        string Value { get; }
    }
}
