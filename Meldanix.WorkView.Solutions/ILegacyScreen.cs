namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// A screen kept in the older rmscreen storage.
    /// </summary>
    public interface ILegacyScreen : IScreen, IDataObjectContainer<FenteLor.rmscreen>
    {
    }
}
