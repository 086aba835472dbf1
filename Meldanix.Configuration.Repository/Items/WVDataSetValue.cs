/*
 * Wraps one rmdatasetvalue row together with the repository it came from and exposes the row's
 * fields as properties that read and write the row directly. Only DataSetValue raises
 * PropertyChanged, and only when the new text actually differs from the stored text.
 */
using Meldanix.Common.Core.WorkView;
using FenteLor;
using System;
using System.ComponentModel;

namespace Meldanix.Configuration.Repository.Items
{
	public class WVDataSetValue : INotifyPropertyChanged, IWVDataSetValue
	{
		private Meldanix.Configuration.Repository.Repository _repository;

		private rmdatasetvalue _dataObject;

		internal rmdatasetvalue dataObject => _dataObject;

		public Meldanix.Configuration.Repository.Repository Repository => _repository;

		public long ID => _dataObject.dsvalueid;

		public string DataSetValue
		{
			get
			{
				return dataObject.datavalue;
			}
			set
			{
				// The comparison is ordinal, so a change of case alone ("abc" to "ABC") counts as
				// a change and raises the event, while assigning an identical string leaves the
				// row untouched and raises nothing.
				if (!string.Equals(dataObject.datavalue, value, StringComparison.Ordinal))
				{
					dataObject.datavalue = value;
					OnPropertyChanged("DataSetValue");
				}
			}
		}

		public long DataSetID => dataObject.datasetid;

		public long ParentDataID
		{
			get
			{
				return dataObject.parentdsvalueid;
			}
			set
			{
				dataObject.parentdsvalueid = value;
			}
		}

		public WVDataSetValue(Meldanix.Configuration.Repository.Repository repository, rmdatasetvalue dbObject)
		{
			_repository = repository;
			_dataObject = dbObject;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
