using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// A data presenter that shows its data as a list.
    /// </summary>
    public interface IDataPresenterList : IDataPresenter
    {
    }
}
