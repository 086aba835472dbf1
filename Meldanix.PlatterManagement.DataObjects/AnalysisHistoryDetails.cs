/*
 * Holds one per-file finding of an analysis as an analysishistdetails record: the file path,
 * physical platter, error type, whether it was repaired and the error text. AnalysisHistoryNum
 * links it to an AnalysisHistory row, and the building constructor starts it at 0.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
	public class AnalysisHistoryDetails : DataObjectWrapper<analysishistdetails>
	{
		public AnalysisHistoryDetails()
            : base(new analysishistdetails())
		{
		}

		/// <summary>
		/// Builds a fresh record directly rather than chaining to the parameterless constructor;
		/// both strings are stored as given, null included.
		/// </summary>
		public AnalysisHistoryDetails(string filePath, long physicalPlatterNum, AnalysisErrorType errorType,
            bool repaired, string analysisError)
            : base(new analysishistdetails())
		{
			this.AnalysisHistoryNum = 0;
			this.FilePath = filePath;
			this.PhysicalPlatterNum = physicalPlatterNum;
			this.ErrorType = errorType;
			this.Repaired = repaired;
			this.AnalysisError = analysisError;
		}

		public long AnalysisHistoryNum
		{
			get
			{
				return DataObject.analysishistnum;
			}

			set
			{
				DataObject.analysishistnum = value;
			}
		}

		public string FilePath
		{
			get
			{
				return DataObject.filepath;
			}

			set
			{
				DataObject.filepath = value;
			}
		}

		public long PhysicalPlatterNum
		{
			get
			{
				return DataObject.physicalplatternum;
			}

			set
			{
				DataObject.physicalplatternum = value;
			}
		}

		public AnalysisErrorType ErrorType
		{
			get
			{
				// No range check on the cast, so an undefined stored number is returned as is.
				return (AnalysisErrorType)DataObject.errortype;
			}

            set
            {
                DataObject.errortype = Convert.ToInt64(value);
            }
		}

		public bool Repaired
		{
			get
			{
				// Any non-zero value reads as repaired; the setter writes 1 or 0.
				return DataObject.repaired != 0;
			}

			set
			{
				DataObject.repaired = value ? 1 : 0;
			}
		}

		public string AnalysisError
		{
			get
			{
				return DataObject.analysiserror;
			}

			set
			{
				DataObject.analysiserror = value;
			}
		}
	}
}
