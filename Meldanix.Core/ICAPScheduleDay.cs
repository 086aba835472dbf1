/*
 * Wraps one scheduledday record that belongs to a schedule template. A private static loader reads
 * all such records for a data source through DataCaptureDataAccess.GetAllScheduleDayData.
 */
using System;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public sealed class ICAPScheduleDay : CoreDataObjectContainerDataSourceBased<scheduledday>
	{
		#region Initializer

		public ICAPScheduleDay(){}

		#endregion

		#region Meldanix Specific

		private static DatasourceLoader<ICAPScheduleDayList> _datasourceLoader = 
			new DatasourceLoader<ICAPScheduleDayList>(loadDataSource);

		private static ICAPScheduleDayList loadDataSource(string datasourceName)
		{
			DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);

			return dataAccess.GetAllScheduleDayData();
		}

		#endregion

		#region Public Properties

		public long ScheduleDayNum
		{
			get{return base.dataObject.scheddaynum;}
			set{base.dataObject.scheddaynum = value;}
		}

		/// <summary>
		/// Links this day to its template, matching the schedtemplatenum column that
		/// ICAPScheduleTemplate exposes as ScheduleTemplateNum.
		/// </summary>
		public long ScheduleTemplateNum
		{
			get{return base.dataObject.schedtemplatenum;}
			set{base.dataObject.schedtemplatenum = value;}
		}

		public long EncodingType
		{
			get{return base.dataObject.encodingtype;}
			set{base.dataObject.encodingtype = value;}
		}

		/// <summary>
		/// DayOfWeek, DayOfMonth and Month sit on the generic value1 to value3 columns; nothing
		/// here checks their ranges or ties them to EncodingType.
		/// </summary>
		public long DayOfWeek
		{
			get{return base.dataObject.value1;}
			set{base.dataObject.value1 = value;}
		}

		public long DayOfMonth
		{
			get{return base.dataObject.value2;}
			set{base.dataObject.value2 = value;}
		}

		public long Month
		{
			get{return base.dataObject.value3;}
			set{base.dataObject.value3 = value;}
		}

		/// <summary>
		/// A raw long whose unit is not defined in this class.
		/// </summary>
		public long StartTime
		{
			get{return base.dataObject.schedstarttime;}
			set{base.dataObject.schedstarttime = value;}
		}

		#endregion
	}
}
