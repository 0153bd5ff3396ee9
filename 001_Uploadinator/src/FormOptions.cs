/*
 * Shows a modal options dialog that loads each user setting into its control and writes it back to
 * the in-memory settings whenever that control changes. The constructor builds the controls,
 * corrects the startup flag against the registry and then wires the handlers in InitOptions.
 * Closing the form applies the startup choice to the current user's Run registry key, refreshes
 * the proxy and hotkeys, and only then saves the settings. The nested Startup helper reads, writes
 * and deletes one Run value, and compares full paths to decide whether that value points at the
 * running executable.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Uploadinator.Controls;

namespace Uploadinator
{
	public class FormOptions : Form
	{
		private IContainer components;

		private CheckBox checkBoxDropzoneEnabled;
		private Uploadinator.Controls.AeroGroupBox groupBoxAdvanced;
		private wyDay.Controls.LinkLabel2 linkLabelCustomConnection;
		private CheckBox checkBoxCustomConnection;
	    private CheckBox checkBoxAutoScreenshots;
	    private Button buttonSignOut;
	    private Label labelSignedInAs;
	    private AeroGroupBox groupBoxAccount;
		private HotkeyInputBox keyInputBoxRegion;
		private HotkeyInputBox keyInputBoxClipboard;
		private CheckBox checkBoxRegion;
		private CheckBox checkBoxClipboardHotkey;
		private AeroGroupBox groupBoxGeneral;
		private CheckBox checkBoxStartup;
		private CheckBox checkBoxAutoClipboardDirect;
		private CheckBox checkBoxAutoClipboard;
		private AeroGroupBox groupBoxItems;
		private CheckBox checkBoxNotifications;

	    public FormOptions()
		{
			Font = SystemFonts.MessageBoxFont;
			AutoScaleMode = AutoScaleMode.Dpi;

			InitializeComponent();
            // The designer text ends in "Signed in as: ", so appending puts the user name straight
            // after it.
            labelSignedInAs.Text += Properties.Settings.Default.Username;

		    // make sure the checkbox is accurate if something went wrong
		    if (!Startup.IsThis("Uploadinator"))
		        Properties.Settings.Default.Startup = false;

			// Runs after the startup correction so checkBoxStartup shows the corrected flag.
			InitOptions();

			// The handlers in InitOptions only change the in-memory settings; nothing is written
			// to disk until this closing handler runs.
			FormClosing += FormOptions_FormClosing;
		}

	    private void buttonSignOut_Click(object sender, EventArgs e)
	    {
	        Program.Logout();
	    }

	    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Escape closes the form from any focused control, and returning true stops further
			// handling of the key; closing still goes through FormClosing, so the settings are
			// saved.
			if (keyData == Keys.Escape)
			{
				Close();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void FormOptions_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (Properties.Settings.Default.Startup)
			{
				try
				{
					Startup.SetThis("Uploadinator");
				}
				catch (UnauthorizedAccessException)
				{
					MessageBox.Show("Couldn't set to start on login. Please check whether your Windows account has privileges to modify the registry.",
									Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);

					// Clearing the flag keeps the saved setting in line with the registry, which
					// was not changed.
					Properties.Settings.Default.Startup = false;
				}
			}
			else
			{
				// Deletes only a value that points at this executable, so an entry under the same
				// name that points elsewhere is left in place; the check also avoids calling
				// DeleteValue when no value exists.
				if (Startup.IsThis("Uploadinator"))
					Startup.Delete("Uploadinator");
			}

			// refresh proxy for the app to use at once
			Program.RefreshProxy("http://my.cl.ly");
			// Runs after every setting has changed, so new hotkey choices take effect when the
			// form closes.
			HotkeysHandler.Refresh();

			// Saving last persists any Startup flag that was cleared when the registry write
			// failed.
			Properties.Settings.Default.Save();
		}

		private void InitOptions()
		{
			checkBoxStartup.Checked = Properties.Settings.Default.Startup;
			// Each control is loaded before its handler is attached, so setting the initial value
			// writes nothing back.
			checkBoxStartup.CheckedChanged += (sender, e) => Properties.Settings.Default.Startup = ((CheckBox)sender).Checked;

		    checkBoxAutoScreenshots.Checked = Properties.Settings.Default.AutoScreenshots;
		    checkBoxAutoScreenshots.CheckedChanged += (sender, e) => Properties.Settings.Default.AutoScreenshots = ((CheckBox)sender).Checked;

            checkBoxClipboardHotkey.Checked = Properties.Settings.Default.ClipboardHotkeyEnabled;
			checkBoxClipboardHotkey.CheckedChanged += (sender, e) =>
			{
				Properties.Settings.Default.ClipboardHotkeyEnabled = ((CheckBox)sender).Checked;
				// The hotkey box can only be edited while its checkbox is ticked; the same rule is
				// applied once below for the initial state.
				keyInputBoxClipboard.Enabled = Properties.Settings.Default.ClipboardHotkeyEnabled;
			};

			keyInputBoxClipboard.Enabled = Properties.Settings.Default.ClipboardHotkeyEnabled;
			keyInputBoxClipboard.SetHotkey(Properties.Settings.Default.ClipboardHotkeyKeys);
			keyInputBoxClipboard.HotkeyChanged += (sender, e) =>
			{
				// The hotkey is stored as the string from GetJsonHotkey, and SetHotkey reads that
				// setting back when the form opens.
				Properties.Settings.Default.ClipboardHotkeyKeys = ((HotkeyInputBox)sender).GetJsonHotkey();
			};

		    checkBoxRegion.Checked = Properties.Settings.Default.AutoRegion;
		    checkBoxRegion.CheckedChanged += (sender, e) =>
		    {
		        Properties.Settings.Default.AutoRegion = ((CheckBox)sender).Checked;
		        keyInputBoxRegion.Enabled = Properties.Settings.Default.AutoRegion;
		    };

		    keyInputBoxRegion.Enabled = Properties.Settings.Default.AutoRegion;
		    keyInputBoxRegion.SetHotkey(Properties.Settings.Default.AutoRegionKeys);
		    keyInputBoxRegion.HotkeyChanged += (sender, e) =>
		    {
		        Properties.Settings.Default.AutoRegionKeys = ((HotkeyInputBox)sender).GetJsonHotkey();
		    };

            checkBoxNotifications.Checked = Properties.Settings.Default.Notifications;
			checkBoxNotifications.CheckedChanged += (sender, e) => Properties.Settings.Default.Notifications = ((CheckBox)sender).Checked;

			checkBoxAutoClipboard.Checked = Properties.Settings.Default.AutoClipboard;
			checkBoxAutoClipboard.CheckedChanged += (sender, e) =>
			{
				Properties.Settings.Default.AutoClipboard = ((CheckBox)sender).Checked;
				checkBoxAutoClipboardDirect.Enabled = Properties.Settings.Default.AutoClipboard;
			};

			checkBoxAutoClipboardDirect.Enabled = Properties.Settings.Default.AutoClipboard;
			checkBoxAutoClipboardDirect.Checked = Properties.Settings.Default.AutoClipboardEmbed;
			checkBoxAutoClipboardDirect.CheckedChanged += (sender, e) => Properties.Settings.Default.AutoClipboardEmbed = ((CheckBox)sender).Checked;

			checkBoxDropzoneEnabled.Checked = Properties.Settings.Default.DropzoneEnabled;
			checkBoxDropzoneEnabled.CheckedChanged += (sender, e) => Properties.Settings.Default.DropzoneEnabled = ((CheckBox)sender).Checked;

			// The checkbox is the inverse of the setting: ticked means custom settings, which is
			// stored as ProxyUseInternetOptions = false.
			checkBoxCustomConnection.Checked = !Properties.Settings.Default.ProxyUseInternetOptions;
			checkBoxCustomConnection.CheckedChanged += (sender, e) => Properties.Settings.Default.ProxyUseInternetOptions = !((CheckBox)sender).Checked;
			// The proxy dialog is modal and is disposed when it closes.
			linkLabelCustomConnection.Click += (sender, e) => { using (var formProxy = new FormProxy()) formProxy.ShowDialog(); };
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(FormOptions));
			groupBoxAdvanced = new AeroGroupBox();
			linkLabelCustomConnection = new wyDay.Controls.LinkLabel2();
			checkBoxCustomConnection = new CheckBox();
			checkBoxDropzoneEnabled = new CheckBox();
			groupBoxItems = new AeroGroupBox();
			checkBoxAutoClipboardDirect = new CheckBox();
			checkBoxAutoClipboard = new CheckBox();
			checkBoxNotifications = new CheckBox();
			groupBoxGeneral = new AeroGroupBox();
			checkBoxAutoScreenshots = new CheckBox();
			keyInputBoxRegion = new HotkeyInputBox();
			keyInputBoxClipboard = new HotkeyInputBox();
			checkBoxRegion = new CheckBox();
			checkBoxClipboardHotkey = new CheckBox();
			checkBoxStartup = new CheckBox();
			groupBoxAccount = new AeroGroupBox();
			buttonSignOut = new Button();
			labelSignedInAs = new Label();
			groupBoxAdvanced.SuspendLayout();
			groupBoxItems.SuspendLayout();
			groupBoxGeneral.SuspendLayout();
			groupBoxAccount.SuspendLayout();
			SuspendLayout();
			// 
			// groupBoxAdvanced
			// 
			groupBoxAdvanced.Controls.Add(linkLabelCustomConnection);
			groupBoxAdvanced.Controls.Add(checkBoxCustomConnection);
			groupBoxAdvanced.Controls.Add(checkBoxDropzoneEnabled);
			groupBoxAdvanced.Dock = DockStyle.Top;
			groupBoxAdvanced.Location = new Point(12, 324);
			groupBoxAdvanced.Name = "groupBoxAdvanced";
			groupBoxAdvanced.Size = new Size(520, 100);
			groupBoxAdvanced.TabIndex = 7;
			groupBoxAdvanced.TabStop = false;
			groupBoxAdvanced.Text = "Advanced";
			// 
			// linkLabelCustomConnection
			// 
			linkLabelCustomConnection.ForeColor = SystemColors.HotTrack;
			linkLabelCustomConnection.HoverColor = Color.Empty;
			linkLabelCustomConnection.Location = new Point(203, 53);
			linkLabelCustomConnection.Name = "linkLabelCustomConnection";
			linkLabelCustomConnection.RegularColor = Color.Empty;
			linkLabelCustomConnection.Size = new Size(70, 16);
			linkLabelCustomConnection.TabIndex = 17;
			linkLabelCustomConnection.Text = "Configure...";
			// 
			// checkBoxCustomConnection
			// 
			checkBoxCustomConnection.AutoSize = true;
			checkBoxCustomConnection.FlatStyle = FlatStyle.System;
			checkBoxCustomConnection.Location = new Point(15, 51);
			checkBoxCustomConnection.Name = "checkBoxCustomConnection";
			checkBoxCustomConnection.Size = new Size(201, 20);
			checkBoxCustomConnection.TabIndex = 16;
			checkBoxCustomConnection.Text = "Use custom connection settings";
			checkBoxCustomConnection.UseVisualStyleBackColor = true;
			// 
			// checkBoxDropzoneEnabled
			// 
			checkBoxDropzoneEnabled.AutoSize = true;
			checkBoxDropzoneEnabled.FlatStyle = FlatStyle.System;
			checkBoxDropzoneEnabled.Location = new Point(15, 25);
			checkBoxDropzoneEnabled.Name = "checkBoxDropzoneEnabled";
			checkBoxDropzoneEnabled.Size = new Size(413, 20);
			checkBoxDropzoneEnabled.TabIndex = 15;
			checkBoxDropzoneEnabled.Text = "Enable the notification icon dropzone (experimental, app restart needed)";
			checkBoxDropzoneEnabled.UseVisualStyleBackColor = true;
			// 
			// groupBoxItems
			// 
			groupBoxItems.Controls.Add(checkBoxAutoClipboardDirect);
			groupBoxItems.Controls.Add(checkBoxAutoClipboard);
			groupBoxItems.Controls.Add(checkBoxNotifications);
			groupBoxItems.Dock = DockStyle.Top;
			groupBoxItems.Location = new Point(12, 212);
			groupBoxItems.Name = "groupBoxItems";
			groupBoxItems.Size = new Size(520, 112);
			groupBoxItems.TabIndex = 6;
			groupBoxItems.TabStop = false;
			groupBoxItems.Text = "When a drop is ready";
			// 
			// checkBoxAutoClipboardDirect
			// 
			checkBoxAutoClipboardDirect.AutoSize = true;
			checkBoxAutoClipboardDirect.FlatStyle = FlatStyle.System;
			checkBoxAutoClipboardDirect.Location = new Point(23, 77);
			checkBoxAutoClipboardDirect.Name = "checkBoxAutoClipboardDirect";
			checkBoxAutoClipboardDirect.Size = new Size(198, 20);
			checkBoxAutoClipboardDirect.TabIndex = 6;
			checkBoxAutoClipboardDirect.Text = "Copy direct link instead for files";
			checkBoxAutoClipboardDirect.UseVisualStyleBackColor = true;
			// 
			// checkBoxAutoClipboard
			// 
			checkBoxAutoClipboard.AutoSize = true;
			checkBoxAutoClipboard.FlatStyle = FlatStyle.System;
			checkBoxAutoClipboard.Location = new Point(15, 51);
			checkBoxAutoClipboard.Name = "checkBoxAutoClipboard";
			checkBoxAutoClipboard.Size = new Size(200, 20);
			checkBoxAutoClipboard.TabIndex = 5;
			checkBoxAutoClipboard.Text = "Copy share link to the clipboard";
			checkBoxAutoClipboard.UseVisualStyleBackColor = true;
			// 
			// checkBoxNotifications
			// 
			checkBoxNotifications.AutoSize = true;
			checkBoxNotifications.FlatStyle = FlatStyle.System;
			checkBoxNotifications.Location = new Point(15, 25);
			checkBoxNotifications.Name = "checkBoxNotifications";
			checkBoxNotifications.Size = new Size(134, 20);
			checkBoxNotifications.TabIndex = 1;
			checkBoxNotifications.Text = "Show a notification";
			checkBoxNotifications.UseVisualStyleBackColor = true;
			// 
			// groupBoxGeneral
			// 
			groupBoxGeneral.Controls.Add(checkBoxAutoScreenshots);
			groupBoxGeneral.Controls.Add(keyInputBoxRegion);
			groupBoxGeneral.Controls.Add(keyInputBoxClipboard);
			groupBoxGeneral.Controls.Add(checkBoxRegion);
			groupBoxGeneral.Controls.Add(checkBoxClipboardHotkey);
			groupBoxGeneral.Controls.Add(checkBoxStartup);
			groupBoxGeneral.Dock = DockStyle.Top;
			groupBoxGeneral.Location = new Point(12, 70);
			groupBoxGeneral.Name = "groupBoxGeneral";
			groupBoxGeneral.Size = new Size(520, 142);
			groupBoxGeneral.TabIndex = 5;
			groupBoxGeneral.TabStop = false;
			groupBoxGeneral.Text = "General";
			// 
			// checkBoxAutoScreenshots
			// 
			checkBoxAutoScreenshots.AutoSize = true;
			checkBoxAutoScreenshots.FlatStyle = FlatStyle.System;
			checkBoxAutoScreenshots.Location = new Point(15, 51);
			checkBoxAutoScreenshots.Name = "checkBoxAutoScreenshots";
			checkBoxAutoScreenshots.Size = new Size(375, 20);
			checkBoxAutoScreenshots.TabIndex = 17;
			checkBoxAutoScreenshots.Text = "Automatically upload PrtScr screenshots (Fn+F11 on Boot Camp)";
			checkBoxAutoScreenshots.UseVisualStyleBackColor = true;
			// 
			// keyInputBoxRegion
			// 
			keyInputBoxRegion.Alt = false;
			keyInputBoxRegion.Control = false;
			keyInputBoxRegion.KeyCode = Keys.None;
			keyInputBoxRegion.Location = new Point(122, 102);
			keyInputBoxRegion.Name = "keyInputBoxRegion";
			keyInputBoxRegion.Shift = false;
			keyInputBoxRegion.ShortcutsEnabled = false;
			keyInputBoxRegion.Size = new Size(130, 23);
			keyInputBoxRegion.TabIndex = 14;
			keyInputBoxRegion.Text = "Ctrl + Shift + PrtScr";
			keyInputBoxRegion.Windows = false;
			keyInputBoxRegion.WordWrap = false;
			// 
			// keyInputBoxClipboard
			// 
			keyInputBoxClipboard.Alt = false;
			keyInputBoxClipboard.Control = false;
			keyInputBoxClipboard.KeyCode = Keys.None;
			keyInputBoxClipboard.Location = new Point(176, 76);
			keyInputBoxClipboard.Name = "keyInputBoxClipboard";
			keyInputBoxClipboard.Shift = false;
			keyInputBoxClipboard.ShortcutsEnabled = false;
			keyInputBoxClipboard.Size = new Size(130, 23);
			keyInputBoxClipboard.TabIndex = 7;
			keyInputBoxClipboard.Text = "Ctrl + Alt + Shift + U";
			keyInputBoxClipboard.Windows = false;
			keyInputBoxClipboard.WordWrap = false;
			// 
			// checkBoxRegion
			// 
			checkBoxRegion.AutoSize = true;
			checkBoxRegion.FlatStyle = FlatStyle.System;
			checkBoxRegion.Location = new Point(15, 103);
			checkBoxRegion.Name = "checkBoxRegion";
			checkBoxRegion.Size = new Size(115, 20);
			checkBoxRegion.TabIndex = 12;
			checkBoxRegion.Text = "Region capture:";
			checkBoxRegion.UseVisualStyleBackColor = true;
			// 
			// checkBoxClipboardHotkey
			// 
			checkBoxClipboardHotkey.AutoSize = true;
			checkBoxClipboardHotkey.FlatStyle = FlatStyle.System;
			checkBoxClipboardHotkey.Location = new Point(15, 77);
			checkBoxClipboardHotkey.Name = "checkBoxClipboardHotkey";
			checkBoxClipboardHotkey.Size = new Size(170, 20);
			checkBoxClipboardHotkey.TabIndex = 10;
			checkBoxClipboardHotkey.Text = "Upload clipboard content:";
			checkBoxClipboardHotkey.UseVisualStyleBackColor = true;
			// 
			// checkBoxStartup
			// 
			checkBoxStartup.AutoSize = true;
			checkBoxStartup.FlatStyle = FlatStyle.System;
			checkBoxStartup.Location = new Point(15, 25);
			checkBoxStartup.Name = "checkBoxStartup";
			checkBoxStartup.Size = new Size(114, 20);
			checkBoxStartup.TabIndex = 2;
			checkBoxStartup.Text = "Launch at login";
			checkBoxStartup.UseVisualStyleBackColor = true;
			// 
			// groupBoxAccount
			// 
			groupBoxAccount.Controls.Add(buttonSignOut);
			groupBoxAccount.Controls.Add(labelSignedInAs);
			groupBoxAccount.Dock = DockStyle.Top;
			groupBoxAccount.Location = new Point(12, 12);
			groupBoxAccount.Name = "groupBoxAccount";
			groupBoxAccount.Size = new Size(520, 58);
			groupBoxAccount.TabIndex = 18;
			groupBoxAccount.TabStop = false;
			groupBoxAccount.Text = "Account";
			// 
			// buttonSignOut
			// 
			buttonSignOut.Location = new Point(445, 21);
			buttonSignOut.Name = "buttonSignOut";
			buttonSignOut.Size = new Size(75, 23);
			buttonSignOut.TabIndex = 1;
			buttonSignOut.Text = "Sign out";
			buttonSignOut.UseVisualStyleBackColor = true;
			buttonSignOut.Click += buttonSignOut_Click;
			// 
			// labelSignedInAs
			// 
			labelSignedInAs.AutoSize = true;
			labelSignedInAs.Location = new Point(12, 25);
			labelSignedInAs.Name = "labelSignedInAs";
			labelSignedInAs.Size = new Size(76, 15);
			labelSignedInAs.TabIndex = 0;
			labelSignedInAs.Text = "Signed in as: ";
			// 
			// FormOptions
			// 
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			BackColor = SystemColors.Window;
			ClientSize = new Size(544, 413);
			Controls.Add(groupBoxAdvanced);
			Controls.Add(groupBoxItems);
			Controls.Add(groupBoxGeneral);
			Controls.Add(groupBoxAccount);
			Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = (Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormOptions";
			Padding = new Padding(12);
			Text = "Options";
			groupBoxAdvanced.ResumeLayout(false);
			groupBoxAdvanced.PerformLayout();
			groupBoxItems.ResumeLayout(false);
			groupBoxItems.PerformLayout();
			groupBoxGeneral.ResumeLayout(false);
			groupBoxGeneral.PerformLayout();
			groupBoxAccount.ResumeLayout(false);
			groupBoxAccount.PerformLayout();
			ResumeLayout(false);
		}

		private static class Startup
		{
			/// <summary>
			/// Opened writable once, when the class is first used, and shared by every method
			/// below.
			/// </summary>
			private static Microsoft.Win32.RegistryKey _startup = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);

			public static bool Exists(string name)
			{
				// True when any value exists under the name, whatever path it holds.
				return _startup.GetValue(name) != null;
			}

			public static bool IsThis(string name)
			{
				var value = "";
				var path = "";

				try
				{
					// remove any quotes that could have been
					// added by something (like windows Installer)
					var cleaned = _startup.GetValue(name).ToString().Trim('"', '\'');

					// When no value exists, GetValue returns null and the ToString call throws,
					// which the catch turns into false.
					value = Path.GetFullPath(cleaned).TrimEnd('\\');
					path = Path.GetFullPath(Application.ExecutablePath).TrimEnd('\\');
				}
				catch
				{
					// Any failure, including a missing value or a malformed path, counts as "not
					// this executable".
					return false;
				}

				// Path.GetFullPath() removes relative bits (like ..\)
				// and takes care of disk path caps (lowercase "C:" VS "C:\")
				if (!string.Equals(value, path, StringComparison.InvariantCultureIgnoreCase))
					return false;

				return true;
			}

			public static void SetThis(string name)
			{
				// Quoting keeps a path that contains spaces together as one command.
				_startup.SetValue(name, "\"" + Application.ExecutablePath + "\"");
			}

			public static void Delete(string name)
			{
				_startup.DeleteValue(name);
			}
		}
    }
}
