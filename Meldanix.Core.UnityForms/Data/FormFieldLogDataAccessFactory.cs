/*
 * Builds form field log data access objects per data source; the registry uses this factory when
 * none was initialized.
 */
#region Using Directives

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

#endregion

namespace Meldanix.Core.UnityForms.Data
{
    internal class FormFieldLogDataAccessFactory : IFormFieldLogDataAccessFactory
    {
        public IFormFieldLogDataAccess Create(string dataSourceName)
        {
            // Each call returns a new instance with its own DatabaseContext for that data source.
            return new FormFieldLogDataAccess(dataSourceName);
        }
    }
}
