using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Typed list of style configuration wrappers; it adds no behaviour of its own.
    /// </summary>
    public class AgendaPublicAccessStyleConfigurationList : DataObjectList<AgendaPublicAccessStyleConfiguration>
    {
        #region Public Constructors

        public AgendaPublicAccessStyleConfigurationList()
        {
        }

        #endregion
    }
}
