using Meldanix.Common.Core.GIS;
using Meldanix.Data.Legacy;
using Meldanix.DataAccess.Database;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using FenteLor.SchemaString;
using Meldanix.Types;
using FenteLor.ESQL;
using Meldanix.Security;
using Meldanix.Security.Legacy;
using Meldanix.SystemServices.Types;
using Meldanix.UtilityPage.Security;
using System.Xml.XPath;
using Meldanix.SystemServices.Impl;
using Meldanix.Common;
using Meldanix.Types.Coercion;
using Meldanix.Types.EventRefs;
using Meldanix.Types.Routing;
using Meldanix.Types.Routing.Internal;
using Meldanix.SystemServices;
using Meldanix.SystemServices.ImportExport.Data;
using Meldanix.SystemServices.ImportExport.Settings;
using Meldanix.Workflow;
using Meldanix.Workflow.Legacy;
using Meldanix.Utility;
using Meldanix.Reporting.Legacy.Data;
using Meldanix.ObjectCache;
using Meldanix.SystemServices.Impl.Generic;
using Meldanix.NCODData;
using Meldanix.Core;
using Meldanix;
using Meldanix.Data;

namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Typed list of document-type links for one layer, as returned by GetLayerDataObjects.
    /// </summary>
    public class GisRelatedDocumentTypesList : DataObjectList<GisRelatedDocumentTypes>
    {

    }
}
