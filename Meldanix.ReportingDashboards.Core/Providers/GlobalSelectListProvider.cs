/*
 * Creates global select lists either from a generic element or from an rptselectlist record, and
 * forwards ID and list lookups to its data access. An element is first converted to a record and
 * then wrapped the same way a stored record is, so both routes end in a GlobalSelectList over an
 * rptselectlist.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;

namespace Meldanix.ReportingDashboards.Core.Providers
{
    class GlobalSelectListProvider : IGlobalSelectListProvider
    {
        private IGlobalSelectListDataAccess _dataAccess;

        public GlobalSelectListProvider(IGlobalSelectListDataAccess dataAccess)
        {
            _dataAccess = dataAccess;
        }

        public IGlobalSelectList ConstructFromElement(IElement dbElem)
        {
            rptselectlist dbList = ConstructGlobalSelectListFromElement(dbElem);
            return ConstructFromDatabaseObject(dbList);
        }

        public IGlobalSelectList ConstructFromDatabaseObject(rptselectlist dbObject)
        {
            return new GlobalSelectList(dbObject);
        }

        public IGlobalSelectList GetGlobalSelectListByID(string dataSourceName, long id)
        {
            return _dataAccess.GetGlobalSelectListByID(dataSourceName, id);
        }

        public IEnumerable<IGlobalSelectList> GetGlobalSelectLists(string dataSourceName, bool includeXml)
        {
            // Passes this provider itself to the data access, along with the XML flag.
            return _dataAccess.GetAllGlobalSelectLists(this, dataSourceName, includeXml);
        }

        private rptselectlist ConstructGlobalSelectListFromElement(IElement dbElem)
        {
            // Only the concrete Element class can be converted; a null argument also fails the
            // check and throws, with an empty type name in the message.
            var element = dbElem as Element;
            if (!(dbElem is Element))
            {
                throw new InvalidCastException("dbElem is a " + dbElem?.GetType().FullName + " and not an Element");
            }
            return element.ToDataObject<rptselectlist>();
        }
    }
}
