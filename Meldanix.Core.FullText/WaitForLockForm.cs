using System;
using System.Windows.Forms;

namespace Meldanix.Core.FullText
{
    public partial class WaitForLockForm : Form
    {
        /// <summary>
        /// Shown by IndexLockManager.Lock while it waits. Lock checks CancelPressed between
        /// half-second sleeps.
        /// </summary>
        public WaitForLockForm()
        {
            InitializeComponent();
            CancelPressed = false;

            //make it so it opens at center screen
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Called by the IndexLockManager so that the user can see how much
        /// time is left for the wait check.
        /// </summary>
        /// <param name="secondsToWait"></param>
        public void UpdateMessage(long secondsToWait)
        {
            // secondsToWait is the remaining whole seconds computed by Lock.
            labelMessage.Text = string.Format("Waiting {0} seconds for Full Text Index files to become available ...", secondsToWait);
        }

        /// <summary>
        /// Set to true if the user pressed the cancel button on the form
        /// </summary>
        public bool CancelPressed
        {
            get;
            set;
        }

        /// <summary>
        /// Only sets the flag. The form stays open until Lock closes it.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            CancelPressed = true;
        }
    }
}
