namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// A cell of a table row component.
    /// </summary>
    public interface IConfigCellComponent : IConfigComponent
    {
    }
}
