namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Progress a scheduler task reports while it executes. The text given to the constructor is
    /// what ProgressText returns; subclasses that build their text from their own fields override it.
    /// </summary>
    public class ExecuteTaskProgressInfo {
        private readonly string _progressText;

        public ExecuteTaskProgressInfo() {
        }

        public ExecuteTaskProgressInfo(string progressText) {
            _progressText = progressText;
        }

        /// <summary>The text shown for this progress update.</summary>
        public virtual string ProgressText {
            get { return _progressText; }
        }

        public override string ToString() {
            return ProgressText;
        }
    }
}
