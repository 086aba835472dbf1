/*
 * Wraps one scheduletemplate record holding a number, name, time mode and start time. A private
 * static loader reads all templates for a data source through
 * DataCaptureDataAccess.GetAllScheduleTemplateData.
 */
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public sealed class ICAPScheduleTemplate : CoreDataObjectContainerDataSourceBased<scheduletemplate>
	{
		#region Initializer

		public ICAPScheduleTemplate(){}

		#endregion

		#region Meldanix Specific

		private static DatasourceLoader<ICAPScheduleTemplateList> _datasourceLoader = 
			new DatasourceLoader<ICAPScheduleTemplateList>(loadDataSource);

		private static ICAPScheduleTemplateList loadDataSource(string datasourceName)
		{
			DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);

			return dataAccess.GetAllScheduleTemplateData();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The key that ICAPScheduleDay records carry in their own ScheduleTemplateNum.
		/// </summary>
		public long ScheduleTemplateNum
		{
			get{return base.dataObject.schedtemplatenum;}
			set{base.dataObject.schedtemplatenum = value;}
		}

		public string ScheduleTemplateName
		{
			get{return base.dataObject.schedtemplatename;}
			set{base.dataObject.schedtemplatename = value;}
		}

		/// <summary>
		/// TimeMode and StartTime are raw longs, with no units or allowed values given in this
		/// class.
		/// </summary>
		public long TimeMode
		{
			get{return base.dataObject.timemode;}
			set{base.dataObject.timemode = value;}
		}

		public long StartTime
		{
			get{return base.dataObject.schedstarttime;}
			set{base.dataObject.schedstarttime = value;}
		}

		#endregion
	}
}
