/*
 * Records one finding from a past platter analysis: the file path, physical platter, error kind
 * and message, and whether it was repaired. It is kept in ModelBase's keyed store and tied to its
 * run by the history number.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class AnalysisHistoryDetailsModel : ModelBase {
        /// <summary>
        /// Keyed AnalysisHistoryNumber, whereas AnalysisHistoryModel uses AnalysisHistoryNum, so
        /// the same element does not fill both.
        /// </summary>
        public long AnalysisHistoryNumber {
            get { return GetValue<long>("AnalysisHistoryNumber"); }
            set { SetValue("AnalysisHistoryNumber", value); }
        }
        public string FilePath {
            get { return GetValue<string>("FilePath"); }
            set { SetValue("FilePath", value); }
        }
        public long PhysicalPlatterNum {
            get { return GetValue<long>("PhysicalPlatterNum"); }
            set { SetValue("PhysicalPlatterNum", value); }
        }
        public AnalysisErrorType ErrorType {
            get { return GetValue<AnalysisErrorType>("ErrorType"); }
            set { SetValue("ErrorType", value); }
        }
        public bool Repaired {
            get { return GetValue<bool>("Repaired"); }
            set { SetValue("Repaired", value); }
        }
        public string AnalysisError {
            get { return GetValue<string>("AnalysisError"); }
            set { SetValue("AnalysisError", value); }
        }
    }
}
