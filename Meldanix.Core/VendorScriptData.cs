/*
 * Wraps one vbscripttable record holding a named script's text along with its flags, security
 * number and lifecycle number. A private static loader reads all scripts for a data source through
 * DataCaptureDataAccess.GetAllScriptData.
 */
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public sealed class VendorScriptData : CoreDataObjectContainerDataSourceBased<vbscripttable>
	{
		#region Initializer

		public VendorScriptData(){}

		#endregion

		#region Meldanix Specific

		private static DatasourceLoader<VendorScriptDataList> _datasourceLoader = 
			new DatasourceLoader<VendorScriptDataList>(loadDataSource);

		private static VendorScriptDataList loadDataSource(string datasourceName)
		{
			DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);

			return dataAccess.GetAllScriptData();
		}

		#endregion

		#region Standard Properties

		public long ScriptId
		{
			get{return base.dataObject.vbscriptnum;}
			set{base.dataObject.vbscriptnum = value;}
		}

		public string ScriptName
		{
			get{return base.dataObject.vbscriptname;}
			set{base.dataObject.vbscriptname = value;}
		}

		/// <summary>
		/// The script text is passed through as stored; nothing here parses or runs it.
		/// </summary>
		public string Script
		{
			get{return base.dataObject.vbscript;}
			set{base.dataObject.vbscript = value;}
		}

		/// <summary>
		/// Flag, SecurityToken and Lifecycle expose raw numeric columns, with no checks or decoding
		/// here.
		/// </summary>
		public long Flag
		{
			get{return base.dataObject.flags;}
			set{base.dataObject.flags = value;}
		}

		public long SecurityToken
		{
			get{return base.dataObject.apisecuritynum;}
			set{base.dataObject.apisecuritynum = value;}
		}

		public long Lifecycle
		{
			get{return base.dataObject.lcnum;}
			set{base.dataObject.lcnum = value;}
		}

		#endregion
	}
}
