/*
 * Builds a fixed dialog with one row per performance counter category: a name, a status label and
 * an Install or Uninstall button. The constructor fills in the full-text engine category and adds
 * its row. Every row button shares one click handler. The handler looks up the row's counter set
 * by button, checks whether the category exists right then, and then deletes it or creates it from
 * the counter names. After every click, success or failure, ShowStatus refreshes the label, the
 * button text and the button's visibility.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Meldanix.Logging;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Shows whether each of the product's performance counter categories exists and creates it,
    /// or in advanced mode also deletes it. A service creates its own category at start only when
    /// it runs with administrative rights; the console, run as administrator, creates it ahead.
    /// </summary>
    public class PerformanceCounterCreator : Form
    {
        /// <summary>
        /// Decides whether an installed category shows its Uninstall button.
        /// </summary>
        private readonly bool _advancedMode;
        /// <summary>
        /// Lets the shared click handler find which row's counter set was clicked. Each row has its
        /// own new Button, so Add never meets a duplicate key.
        /// </summary>
        private readonly Dictionary<Button, MeldanixPerfCounters> _buttonCounterMap = new Dictionary<Button, MeldanixPerfCounters>();

        /// <summary>
        /// The full-text engine's category, with the counters and types its engine writes
        /// (part 025's Engine.initPerfCounters).
        /// </summary>
        private const string FullTextCategory = "Meldanix Full-Text Engine";
        /// <summary>
        /// The types go by position in counterNames. The first name gets NumberOfItems64 and the
        /// second gets RateOfCountsPerSecond64.
        /// </summary>
        private static readonly PerformanceCounterType[] _fullTextCounterTypes =
        {
            PerformanceCounterType.NumberOfItems64,
            PerformanceCounterType.RateOfCountsPerSecond64
        };

        public PerformanceCounterCreator(bool advancedMode)
        {
            _advancedMode = advancedMode;

            Text = Localize.GetString("STR_RC_PERFORMANCE_COUNTERS");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(480, 110);

            // counterType is the fallback for any name past the end of _fullTextCounterTypes.
            var fullText = new MeldanixPerfCounters
            {
                name = FullTextCategory,
                counterButton = new Button(),
                statusLabel = new Label { AutoSize = false },
                counterNames = new ArrayList { "Total Items Processed", "Items/sec" },
                counterHelp = string.Empty,
                counterType = PerformanceCounterType.NumberOfItems64
            };
            AddRow(fullText, 12);

            // With DialogResult OK, this one button closes the dialog for Enter, for Esc and for a
            // click.
            var btnClose = new Button { Text = Localize.GetString("STR_RC_CLOSE"), DialogResult = DialogResult.OK };
            btnClose.SetBounds(393, 76, 75, 23);
            Controls.Add(btnClose);
            AcceptButton = btnClose;
            CancelButton = btnClose;
        }

        private void AddRow(MeldanixPerfCounters counters, int top)
        {
            var lblName = new Label { Text = counters.name, AutoSize = false };
            lblName.SetBounds(12, top + 5, 200, 20);
            // The name covers x 12 to 212, the status 218 to 358 and the button 364 to 468, inside
            // the 480-pixel width. The labels are offset 5 pixels down to line up with the taller
            // button.
            counters.statusLabel.SetBounds(218, top + 5, 140, 20);
            counters.counterButton.SetBounds(364, top, 104, 25);
            counters.counterButton.Click += InstallUninstallButton_Click;
            Controls.Add(lblName);
            Controls.Add(counters.statusLabel);
            Controls.Add(counters.counterButton);
            _buttonCounterMap.Add(counters.counterButton, counters);
            // The row shows its current state as soon as the dialog is built.
            ShowStatus(counters);
        }

        /// <summary>
        /// An existing category offers removal in advanced mode only, as the event log creator does.
        /// </summary>
        private bool ShowStatus(MeldanixPerfCounters counters)
        {
            bool exists = PerformanceCounterCategory.Exists(counters.name);
            counters.statusLabel.Text = Localize.GetString(exists ? "STR_RC_INSTALLED" : "STR_RC_NOT_INSTALLED");
            counters.counterButton.Text = Localize.GetString(exists ? "STR_RC_UNINSTALL" : "STR_RC_INSTALL");
            // The button is hidden only when the category exists and advanced mode is off. A
            // missing category always shows Install.
            counters.counterButton.Visible = !exists || _advancedMode;
            return exists;
        }

        private void InstallUninstallButton_Click(object sender, EventArgs e)
        {
            MeldanixPerfCounters counters = _buttonCounterMap[(Button)sender];
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The handler checks existence again instead of trusting the label, so it acts on
                // the state as it is at the moment of the click.
                if (PerformanceCounterCategory.Exists(counters.name))
                {
                    PerformanceCounterCategory.Delete(counters.name);
                }
                else
                {
                    var data = new CounterCreationDataCollection();
                    for (int i = 0; i < counters.counterNames.Count; i++)
                    {
                        // For the full-text category, i = 0 gives NumberOfItems64 and i = 1 gives
                        // RateOfCountsPerSecond64. Any other category, or i of 2 or more, uses
                        // counters.counterType.
                        PerformanceCounterType type = counters.name == FullTextCategory && i < _fullTextCounterTypes.Length
                            ? _fullTextCounterTypes[i]
                            : counters.counterType;
                        data.Add(new CounterCreationData((string)counters.counterNames[i], string.Empty, type));
                    }
                    PerformanceCounterCategory.Create(counters.name, counters.counterHelp, PerformanceCounterCategoryType.Unknown, data);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                // The cursor is reset before the message box, so the box does not show the wait
                // cursor.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Refreshes the row whether the change succeeded or failed.
            ShowStatus(counters);
            Cursor.Current = Cursors.Default;
        }
    }
}
