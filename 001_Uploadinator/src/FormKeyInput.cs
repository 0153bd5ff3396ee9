/*
 * Lets the user record a keyboard shortcut of up to four keys and hands it back as a
 * comma-separated list of Keys values. ProcessKeyPreview sees each key message before the text box
 * does, adds the key to shortcutKeys and redraws the box through GetReadableKeys. It then purges
 * any character messages queued for the box, so the typed character never appears there. Enter
 * stores the list in Result, or the string given to the constructor when the list is empty; Escape
 * closes with Result left null. The static helpers convert between the stored CSV form and a
 * readable text such as "Ctrl + Shift + A".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Uploadinator
{
	public class FormKeyInput : Form
	{
		/// <summary>
		/// friendly names for some keys
		/// </summary>
		static readonly Dictionary<Keys, string> friendlyKeys = new Dictionary<Keys, string>(){
			{Keys.ControlKey, "Ctrl"},
			{Keys.ShiftKey, "Shift"},
			{Keys.Menu, "Alt"},
			{Keys.Capital, "CapsLock"},
			{Keys.Scroll, "ScrollLock"},
			{Keys.Snapshot, "PrtScr"},
			{Keys.D1, "1"},
			{Keys.D2, "2"},
			{Keys.D3, "3"},
			{Keys.D4, "4"},
			{Keys.D5, "5"},
			{Keys.D6, "6"},
			{Keys.D7, "7"},
			{Keys.D8, "8"},
			{Keys.D9, "9"}
		};

		/// <summary>
		/// Key codes in the order pressed; numKeys is kept equal to its count and caps it at four.
		/// </summary>
		List<int> shortcutKeys = new List<int>();
		int numKeys;
		string _original;
		/// <summary>
		/// Stays null unless Enter closes the form, so a caller can tell a cancel from a confirm.
		/// </summary>
		string _result;
		public string Result
		{
			get { return _result; }
		}

		private IContainer components;
		private TextBox textBoxKeys;

		//gets the list of shortcut keys indices from a CSV string
		public static List<int> GetListKeys(string keys)
		{
			if (string.IsNullOrEmpty(keys)) return new List<int>();
			// Every entry must be an integer or int.Parse throws; "17,65" gives [17, 65].
			return keys.Split(',').Select(x => int.Parse(x)).ToList();
		}
		//gets the shortcut key names from a CSV string
		public static string GetReadableKeys(string keys)
		{
			return GetReadableKeys(GetListKeys(keys));
		}

		//gets the shortcut key names from a list of key indices
		public static string GetReadableKeys(List<int> keys)
		{
			// "None" is returned as is for an empty list; otherwise the first name replaces it and
			// later names are appended, e.g. [17, 16, 65] gives "Ctrl + Shift + A".
			bool first = true;
			string text = "None";

			foreach (var key in keys)
			{
				string name;
				if (!friendlyKeys.TryGetValue((Keys)key, out name)) name = ((Keys)key).ToString();

				if (!first) text += " + " + name;
				else
				{
					text = name;
					first = false;
				}
			}
			return text;
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern bool PeekMessage([In, Out] ref MSG msg, [In] HandleRef hwnd, int msgMin, int msgMax, int remove);

		/// <summary>
		/// Mirrors the Win32 MSG layout so PeekMessage can fill it; the filled values are never
		/// read.
		/// </summary>
		private struct MSG
		{
			public IntPtr hwnd;
			public int message;
			public IntPtr wParam;
			public IntPtr lParam;
			public int time;
			public int pt_x;
			public int pt_y;
		}


		public FormKeyInput(string existing)
		{
			Font = SystemFonts.MessageBoxFont;
			AutoScaleMode = AutoScaleMode.Font;

			this.InitializeComponent();

			this.textBoxKeys.Font = new Font(SystemFonts.MessageBoxFont.FontFamily, 14);

			textBoxKeys.Text = GetReadableKeys(existing);
			// Kept so that Enter with no keys recorded hands back the previous shortcut unchanged.
			_original = existing;
		}

		/// <summary>
		/// Selecting all text marks the whole shortcut for replacement: the next key press takes
		/// the SelectionLength branch in ProcessKeyPreview and starts a new list.
		/// </summary>
		private void textBoxKeys_MouseDown(object sender, MouseEventArgs e)
		{
			textBoxKeys.SelectAll();
		}

		private void textBoxKeys_MouseClick(object sender, MouseEventArgs e)
		{
			textBoxKeys.SelectAll();
		}

		private void textBoxKeys_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.None) textBoxKeys.SelectAll();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.textBoxKeys = new System.Windows.Forms.TextBox();
			this.SuspendLayout();

			this.textBoxKeys.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left)
			  | AnchorStyles.Right)));
			this.textBoxKeys.BorderStyle = BorderStyle.None;
			this.textBoxKeys.Location = new System.Drawing.Point(0, 0);
			this.textBoxKeys.Name = "textBoxKeys";
			this.textBoxKeys.Size = new System.Drawing.Size(284, 16);
			this.textBoxKeys.TabIndex = 0;
			this.textBoxKeys.TextAlign = HorizontalAlignment.Center;
			this.textBoxKeys.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBoxKeys_MouseClick);
			this.textBoxKeys.MouseDown += new MouseEventHandler(this.textBoxKeys_MouseDown);
			this.textBoxKeys.MouseMove += new MouseEventHandler(this.textBoxKeys_MouseMove);
			//
			// FormKeyInput
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(284, 32);
			this.Controls.Add(this.textBoxKeys);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormKeyInput";
			this.ShowInTaskbar = false;
			this.Text = "Press Enter to confirm, or Escape to cancel";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		protected override bool ProcessKeyPreview(ref Message m)
		{
			// For some reason some of these keystrokes get input into the textbox...
			const int WM_KEYDOWN = 0x0100;
			const int WM_SYSKEYDOWN = 0x0104; // Alt key down.
			const int WM_CHAR = 0x0102; // key typed.
			const int WM_SYSCHAR = 0x0106;
			const int WM_IME_CHAR = 0x0286;


			if (m.Msg != WM_CHAR && m.Msg != WM_SYSCHAR && m.Msg != WM_IME_CHAR)
			{
				// WParam carries the virtual key; KeyCode masks the OR-ed modifiers off again, so
				// KeyCode and KeyValue are the bare key, e.g. A pressed while Ctrl is held gives
				// 65.
				var e = new KeyEventArgs((Keys)(int)(long)m.WParam | ModifierKeys);
				if (e.KeyCode == Keys.Escape)
				{
					//Close without changing anything
					this.Close();
				}
				else if (e.KeyCode == Keys.Return)
				{
					// Delete followed by Enter also lands in the else branch, so clearing alone
					// can't store an empty shortcut.
					if (shortcutKeys.Count > 0)
						//set the result
						_result = string.Join(",", shortcutKeys.Select(x => x.ToString()).ToArray());
					else
						//don't set the shortcut
						_result = _original;
					this.Close();
				}
				else if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
				{
					//clear the shortcut
					this.textBoxKeys.Text = "";

					shortcutKeys.Clear();
					numKeys = 0;
				}
				else 
				{
					// PrtScr also gets through in a message that isn't a key-down.
					if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN || (int)m.WParam == (int)Keys.Snapshot)
					{
						// With no selection the key is appended; a repeated key or a fifth key
						// beeps and changes nothing.
						if (this.textBoxKeys.SelectionLength == 0)
						{
							//add key to shortcut, up to a maximum of 4
							if (numKeys < 4 && !shortcutKeys.Exists(x => x == e.KeyValue))
							{
								shortcutKeys.Add(e.KeyValue);
								this.textBoxKeys.Text = GetReadableKeys(shortcutKeys);
								numKeys++;
							}
							else System.Media.SystemSounds.Beep.Play();
						}
						else
						{
							// A selection, such as the one the mouse handlers make, means the
							// shortcut is being replaced, so the list restarts with this key
							// alone.
							shortcutKeys.Clear();
							shortcutKeys.Add(e.KeyValue);
							this.textBoxKeys.Text = GetReadableKeys(shortcutKeys);
							numKeys = 1;
						}
					}
					// Collapsing the selection to the end makes the following keys append instead
					// of replacing.
					this.textBoxKeys.Select(this.textBoxKeys.TextLength, 0);
					//and also of course prevent this from causing problems in the next form...
					KeysRemovePendingMessages(WM_CHAR, WM_CHAR);
					// Each character message type is drained separately; without these calls the
					// character produced by the key-down would still reach the text box.
					KeysRemovePendingMessages(WM_SYSCHAR, WM_SYSCHAR);
					KeysRemovePendingMessages(WM_IME_CHAR, WM_IME_CHAR);
				}
			}
			// Every message, handled here or not, still goes on to the base implementation.
			return base.ProcessKeyPreview(ref m);
		}

		void KeysRemovePendingMessages(int msgMin, int msgMax)
		{
			const int PM_REMOVE = 0x0001;

			// Reading Handle on a disposed control throws, so nothing is purged once the box is
			// gone.
			if (textBoxKeys.IsDisposed) return;
			MSG msg = new MSG();
			//this handle is just the control, so this should work fine
			IntPtr handle = this.textBoxKeys.Handle;
			// With PM_REMOVE each PeekMessage call takes one matching message for the text box off
			// the queue and returns false when none remain, so the empty loop drains the whole
			// range.
			do
			{
			}
			while (PeekMessage(ref msg, new HandleRef(this, handle), msgMin, msgMax, PM_REMOVE));
		}
	}
}
