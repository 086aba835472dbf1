/*
 * Reads and writes, through ModelBase keyed storage, one file that an S3 analysis flagged. It
 * records when the file was stored and when the problem was found, the S3BadFileType and error
 * text, the file's number, path and size, and its disk group name and number.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3AnalysisBadFileModel : ModelBase {
        public DateTime DateStored {
            get { return GetValue<DateTime>("DateStored"); }
            set { SetValue("DateStored", value); }
        }
        public string ErrorInfo {
            get { return GetValue<string>("ErrorInfo"); }
            set { SetValue("ErrorInfo", value); }
        }
        public S3BadFileType ErrorType {
            get { return GetValue<S3BadFileType>("ErrorType"); }
            set { SetValue("ErrorType", value); }
        }
        public long FileNumber {
            get { return GetValue<long>("FileNumber"); }
            set { SetValue("FileNumber", value); }
        }
        public string FilePath {
            get { return GetValue<string>("FilePath"); }
            set { SetValue("FilePath", value); }
        }
        public long FileSize {
            get { return GetValue<long>("FileSize"); }
            set { SetValue("FileSize", value); }
        }
        /// <summary>
        /// ProblemDate and DateStored are separate keys: the first holds when the problem was
        /// found, and the second holds when the file was stored.
        /// </summary>
        public DateTime ProblemDate {
            get { return GetValue<DateTime>("ProblemDate"); }
            set { SetValue("ProblemDate", value); }
        }
        public string DiskGroupName {
            get { return GetValue<string>("DiskGroupName"); }
            set { SetValue("DiskGroupName", value); }
        }
        public long DiskGroupNumber {
            get { return GetValue<long>("DiskGroupNumber"); }
            set { SetValue("DiskGroupNumber", value); }
        }
    }
}
