/*
 * Exposes one stored repository property row for a given data source: its number, name, value and
 * description. Name and NameLocalized both return the property name unchanged, with no
 * localization lookup.
 */
using Meldanix.Workflow.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.Workflow.Core.Trace;

namespace Meldanix.Workflow.Core
{
    public class RepositoryProperty : CoreDataObjectContainerDataSourceBased<wfrepositoryproperty>, IRepositoryProperty
    {
        /// <summary>
        /// Neither argument is checked here.
        /// </summary>
        public RepositoryProperty(string dsn, wfrepositoryproperty dataobject)
        {
            this.DataSourceName = dsn;
            dataObject = dataobject;
        }

        public long ID => this.dataObject.wfreppropnum;

        public string PropertyName => this.dataObject.wfreppropname;

        public string PropertyValue => this.dataObject.wfreppropvalue;

        public string Description => this.dataObject.description;

        public string Name => PropertyName;

        public string NameLocalized => Name;
    }
}
