/*
 * Shows and edits the hotkey settings, reading each value from Properties.Settings.Default in the
 * constructor and writing it back from the matching event handler as soon as the user changes it.
 * Each checkbox enables or disables its key button so a sequence can only be edited while its
 * feature is on. Each key button opens a FormKeyInput dialog seeded with the stored sequence,
 * stores the dialog's Result, and relabels itself with FormKeyInput.GetReadableKeys.
 */
using System;
using System.Windows.Forms;

namespace Uploadinator
{
    public partial class FormOptionsHotkeys : Form
    {
        public FormOptionsHotkeys()
        {
            InitializeComponent();

            // The CheckedChanged handlers are already wired by InitializeComponent, so setting
            // Checked here can fire them; they only write the same setting value back and set the
            // same Enabled state.
            checkBoxGlobalHotkey.Checked = Properties.Settings.Default.GlobalHotkeyEnabled;
            buttonGlobalHotkeyKeys.Enabled = Properties.Settings.Default.GlobalHotkeyEnabled;
            buttonGlobalHotkeyKeys.Text = FormKeyInput.GetReadableKeys(Properties.Settings.Default.GlobalHotkeyKeys);

            checkBoxAutoScreenshots.Checked = Properties.Settings.Default.AutoScreenshots;
            checkBoxRegion.Checked = Properties.Settings.Default.AutoRegion;
            buttonRegionKeys.Enabled = Properties.Settings.Default.AutoRegion;
            buttonRegionKeys.Text = FormKeyInput.GetReadableKeys(Properties.Settings.Default.AutoRegionKeys);
        }

        private void checkBoxGlobalHotkey_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.GlobalHotkeyEnabled = checkBoxGlobalHotkey.Checked;
            buttonGlobalHotkeyKeys.Enabled = Properties.Settings.Default.GlobalHotkeyEnabled;
        }

        private void checkBoxAutoScreenshots_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.AutoScreenshots = checkBoxAutoScreenshots.Checked;
        }

        private void checkBoxRegion_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.AutoRegion = checkBoxRegion.Checked;
            buttonRegionKeys.Enabled = Properties.Settings.Default.AutoRegion;
        }

        private void buttonRegionKeys_Click(object sender, EventArgs e)
        {
            using (var form = new FormKeyInput(Properties.Settings.Default.AutoRegionKeys))
            {
                form.ShowDialog();
                // When the dialog leaves Result null or empty, the stored keys and the button
                // caption stay as they were.
                if (!string.IsNullOrEmpty(form.Result))
                {
                    Properties.Settings.Default.AutoRegionKeys = form.Result;
                    ((Button) sender).Text = FormKeyInput.GetReadableKeys(Properties.Settings.Default.AutoRegionKeys);
                }
            }
        }

        private void buttonGlobalHotkeyKeys_Click(object sender, EventArgs e)
        {
            using (var form = new FormKeyInput(Properties.Settings.Default.GlobalHotkeyKeys))
            {
                form.ShowDialog();
                // Same rule as the region button: only a non-empty Result replaces the stored
                // sequence.
                if (!string.IsNullOrEmpty(form.Result))
                {
                    Properties.Settings.Default.GlobalHotkeyKeys = form.Result;
                    ((Button)sender).Text = FormKeyInput.GetReadableKeys(Properties.Settings.Default.GlobalHotkeyKeys);
                }
            }
        }
    }
}
