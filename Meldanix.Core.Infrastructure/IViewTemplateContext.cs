using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Context obect to access view template objects.
    /// </summary>
    public interface IViewTemplateContext
    {
        /// <summary>
        /// Get all view templates
        /// </summary>
        /// <returns>List of view templates.</returns>
        IEnumerable<viewtemplate> GetViewTemplates();
    }
}
