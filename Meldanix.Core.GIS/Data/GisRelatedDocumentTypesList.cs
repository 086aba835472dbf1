/*
 * Typed list of GisRelatedDocumentTypes, as returned by GetLayerDataObjects; it adds nothing to
 * DataObjectList.
 */
using Meldanix.Common.Core.GIS;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Security;
using System.Xml.XPath;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Core;
using Meldanix;
using Meldanix.Data;

namespace Meldanix.Core.GIS.Data
{
    public class GisRelatedDocumentTypesList : DataObjectList<GisRelatedDocumentTypes>
    {

    }
}
