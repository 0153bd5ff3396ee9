/*
 * Mirrors two settings of the shared updater in check boxes and offers a manual check. Each box
 * writes its value back to the updater when toggled. A three-second timer keeps the last-check
 * label current while the form is visible.
 */
using System;
using System.Windows.Forms;
using Szotar.WindowsForms;
using SparkleDotNET;

namespace Uploadinator
{
    public partial class FormOptionsUpdates : Form
    {
        public FormOptionsUpdates()
        {
            InitializeComponent();

            // Setting Checked here fires the CheckedChanged handlers, which write the same value
            // straight back to the updater.
            checkBoxAuto.Checked = SUUpdater.SharedUpdater().AutomaticallyChecksForUpdates;
            checkBoxProfile.Checked = SUUpdater.SharedUpdater().SendsSystemProfile;

            // Polling lets the label follow checks that complete while the dialog stays open.
            Timer aTimer = new Timer();
            aTimer.Interval = 3000;
            aTimer.Tick += (sender, e) => { RefreshLastCheck(); };
            aTimer.Start();
            // It runs only while the dialog shows, and goes with the dialog.
            VisibleChanged += (sender, e) => aTimer.Enabled = Visible;
            Disposed += (sender, e) => aTimer.Dispose();

            // Fills the label at once instead of after the first tick.
            RefreshLastCheck();
        }

        private void RefreshLastCheck()
        {
            // Show last update check date
            labelLastCheck.Text = "Last check: " + SUUpdater.SharedUpdater().LastUpdateCheckDate.ToLongDateString() + " " + SUUpdater.SharedUpdater().LastUpdateCheckDate.ToShortTimeString();
        }

        private void checkBoxAuto_CheckedChanged(object sender, EventArgs e)
        {
            SUUpdater.SharedUpdater().AutomaticallyChecksForUpdates = checkBoxAuto.Checked;
        }

        private void checkBoxProfile_CheckedChanged(object sender, EventArgs e)
        {
            SUUpdater.SharedUpdater().SendsSystemProfile = checkBoxProfile.Checked;
        }

        private void buttonCheck_Click(object sender, EventArgs e)
        {
            SUUpdater.SharedUpdater().CheckForUpdates();
        }
    }
}
