using Meldanix.Core.Workflow.Common;
using Meldanix.Keywords;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.MedRec.ChartData
{
	/// <summary>
	/// This is an Abstract class which implements common functionality required for getting 
	/// the medical chart data as per the spec of the different implementing classes.  
	/// Each of these implementing class calls the Chart Data access layer method with the 
	/// required information based on what information each class represents and returns 
	/// back its previously assigned chart data as per the requirement. 
	/// </summary>
	abstract class ChartData
	{
		private ChartDataProvider _provider;
		private Meldanix.Core.Workflow.Common.MedRecChartDataInfo _dataInfo;

		/// <summary>
		/// Overloaded Constructor that sets the ChartDataProvider class object of the parent ChartData class
		/// <param name="provider">The provider (i.e. container) for required chart data and chart properties.</param>
		/// </summary>
		protected ChartData(ChartDataProvider provider)
		{
			Guard.DoNotVerify(provider);

			_provider = provider; 

			// The data type and case sensitivity are fixed at construction from the provider's
			// data item, so a provider must set its data item before building a chart data object.
			_dataInfo = MedRecChartDataInfo.GetChartDataInfo(provider.DataItem);
		}

		/// <summary>
		/// Read-only property that provides access to the protected _provider member.
		/// </summary>
		protected ChartDataProvider Provider
		{
			get { return _provider; }
		}

		/// <summary>
		/// Read-only property that provides the data type for the given chart.
		/// </summary>
		public KeywordDataType DataType
		{
			// The stored data type is cast to the keyword type, and the comparison code branches
			// on that cast value.
			get { return (KeywordDataType)_dataInfo.DataType; }
		}

		/// <summary>
		/// Read-only property that provides information whether a particular chart keyword 
		/// type is case sensitive.
		/// </summary>
		public bool CaseSensitive
		{
			// CompareData does not read this property; alphanumeric case sensitivity is derived
			// there from the data type alone.
			get { return _dataInfo.IsCaseSensitive; }
		}

		/// <summary>
		/// Abstract method that must be implemented by every class that implements 
		/// this base class.
		/// </summary>
		/// <returns>String value corresponding to the chart data value that is expected to be returned.</returns> 
		public abstract string[] GetChartDataItemValues();
	 
		/// <summary>
		/// This is a virtual method that returns the actual chart data value for all the chart data
		/// for which we need the value instead of text.
		/// </summary>
		/// <returns>Any object that might hold the chart data value against a chart field.</returns>
		public virtual object GetChartDataValue()
		{
			// Only items that override this return a value; every other item returns null.
			return null;
		}
	}
}
