using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.ROI.Data{using Meldanix.Data;using Meldanix.Data.Legacy;using Meldanix.Data.Legacy.Extensions;using Meldanix.Data.StaticQuery;using FenteLor;using System.Collections.Generic;using System.Linq;/// <summary>Data access class used to retrieve record packet templates</summary>
///
///<remarks>Note that this class directly executes static queries against a database. This is done because the query is very
///specific and doesn't warrant the overhead of datatable definition, classes, and maintenance</remarks>
///
///<seealso cref="ROIPacketTemplate"/>
internal class ROIPacketTemplateDataAccess:DataAccessBase{internal ROIPacketTemplateDataAccess(string datasourceName):base(datasourceName){}/// <summary>Retrieves the record packet templates,named pages with text overlays</summary>
///
///<returns>A list of templates</returns>
///
///<seealso cref="ROIPacketTemplate"/>
///<seealso cref="ROIPacketTemplateList"/>
internal ROIPacketTemplateList GetTemplates(){ROIPacketTemplateList templates=new ROIPacketTemplateList();foreach(var group in _getPacketTemplates.ExecuteList(NewDataOperation()).GroupBy(ado=>ado.GetDataObject<roipackettemplate>().roipackettmpltnum,ado=>ado)){IEnumerable<ROITextOverlay>overlays=group.Where(ado=>ado.GetDataObject<roitextoverlay>().roitextoverlaynum!=0).As<roitextoverlay,ROITextOverlay>(overlay=>{overlay.DataSourceName=DataSourceName;});templates.Add(new ROIPacketTemplate(group.First().GetDataObject<roipackettemplate>(),overlays){DataSourceName=DataSourceName});}return templates;}private static IQuery _getPacketTemplates=Select.Columns(roitextoverlay.Columns.All,roipackettemplate.Columns.All).From<roipackettemplate>().LeftOuterJoin<roipkttmplxoverlay>().On.Column(roipackettemplate.Columns.ROIPACKETTMPLTNUM).Equals.Column(roipkttmplxoverlay.Columns.ROIPACKETTMPLTNUM).LeftOuterJoin<roitextoverlay>().On.Column(roipkttmplxoverlay.Columns.ROITEXTOVERLAYNUM).Equals.Column(roitextoverlay.Columns.ROITEXTOVERLAYNUM).EndQuery;}}
