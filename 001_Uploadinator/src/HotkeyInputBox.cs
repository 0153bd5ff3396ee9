using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace Uploadinator
{
    /// <summary>
    /// A text box that records the key combination pressed in it (modifiers and one key) and
    /// shows it as "Ctrl + Shift + PrtScr". The combination is kept as JSON, e.g.
    /// {"Alt":false,"Control":true,"Shift":true,"Windows":false,"KeyCode":"Snapshot"}.
    /// </summary>
    public class HotkeyInputBox : TextBox
    {
        private static readonly Dictionary<Keys, string> FriendlyKeys = new Dictionary<Keys, string>
        {
            { Keys.Snapshot, "PrtScr" },
            { Keys.Capital, "CapsLock" },
            { Keys.Scroll, "ScrollLock" },
            { Keys.D0, "0" }, { Keys.D1, "1" }, { Keys.D2, "2" }, { Keys.D3, "3" }, { Keys.D4, "4" },
            { Keys.D5, "5" }, { Keys.D6, "6" }, { Keys.D7, "7" }, { Keys.D8, "8" }, { Keys.D9, "9" }
        };

        public bool Alt { get; set; }
        public bool Control { get; set; }
        public bool Shift { get; set; }
        public bool Windows { get; set; }
        public Keys KeyCode { get; set; }

        public event EventHandler HotkeyChanged;

        /// <summary>
        /// Reads the combination from its JSON; text that isn't one leaves the box as it was.
        /// </summary>
        public void SetHotkey(string json)
        {
            JObject hotkey;
            try
            {
                hotkey = JObject.Parse(json);
            }
            catch (Exception)
            {
                return;
            }
            Alt = (bool?)hotkey["Alt"] ?? false;
            Control = (bool?)hotkey["Control"] ?? false;
            Shift = (bool?)hotkey["Shift"] ?? false;
            Windows = (bool?)hotkey["Windows"] ?? false;
            KeyCode = Enum.TryParse((string)hotkey["KeyCode"], out Keys key) ? key : Keys.None;
            Text = GetReadableHotkey();
        }

        public string GetJsonHotkey()
        {
            return new JObject
            {
                ["Alt"] = Alt,
                ["Control"] = Control,
                ["Shift"] = Shift,
                ["Windows"] = Windows,
                ["KeyCode"] = KeyCode.ToString()
            }.ToString(Newtonsoft.Json.Formatting.None);
        }

        private string GetReadableHotkey()
        {
            var parts = new List<string>();
            if (Control) parts.Add("Ctrl");
            if (Alt) parts.Add("Alt");
            if (Shift) parts.Add("Shift");
            if (Windows) parts.Add("Win");
            if (KeyCode != Keys.None) parts.Add(FriendlyKeys.TryGetValue(KeyCode, out var name) ? name : KeyCode.ToString());
            return parts.Count == 0 ? "None" : string.Join(" + ", parts);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.SuppressKeyPress = true;
            e.Handled = true;
            Record(e);
        }

        /// <summary>
        /// PrtScr gives no key-down, only a key-up.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            e.Handled = true;
            if (e.KeyCode == Keys.Snapshot)
                Record(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return true;
        }

        private void Record(KeyEventArgs e)
        {
            Control = e.Control;
            Alt = e.Alt;
            Shift = e.Shift;
            // Windows has no modifier flag: it counts from its own key-down until a combination
            // with another key is done.
            Windows = e.KeyCode == Keys.LWin || e.KeyCode == Keys.RWin || (Windows && KeyCode == Keys.None);
            var isModifier = e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.Menu || e.KeyCode == Keys.LWin || e.KeyCode == Keys.RWin;
            KeyCode = isModifier ? Keys.None : e.KeyCode;
            Text = GetReadableHotkey();
            HotkeyChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
