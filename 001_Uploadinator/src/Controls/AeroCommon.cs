/*
 * Holds the Windows-version and theme checks and the visual-style elements shared by the Aero
 * panels and label. Those controls draw with these elements only when SupportsAeroVisualStyles is
 * true; otherwise they fall back to plain WinForms painting. Each element is created on first
 * access and then cached in a static field.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Uploadinator.Controls
{
    static class AeroCommon
    {
        /// <summary>
        /// Null until GTEWindowsVista is first read; after that it holds the cached result, so the
        /// OS check runs only once.
        /// </summary>
        private static bool? _GTEWindowsVista;
        public static bool GTEWindowsVista
        {
            get
            {
                if (_GTEWindowsVista != null)
                    return _GTEWindowsVista.Value;

                // True only on an NT-platform OS whose version is at least 6.0.6000.
                return (_GTEWindowsVista = (Environment.OSVersion.Platform == PlatformID.Win32NT) && (Environment.OSVersion.Version >= new Version(6, 0, 6000))).Value;
            }
        }

        /// <summary>
        /// Computed once when the class is initialized, so a later change in visual-style support
        /// is not reflected here.
        /// </summary>
        public static bool SupportsAeroVisualStyles = GTEWindowsVista && VisualStyleRenderer.IsSupported;

        public static class TaskDialog
        {
            private static VisualStyleElement _primaryPanel;
            private static VisualStyleElement _secondaryPanel;

            public static VisualStyleElement PrimaryPanel
            {
                get
                {
                    return _primaryPanel ?? (_primaryPanel = VisualStyleElement.CreateElement("TASKDIALOG", 1, 0));
                }
            }

            public static VisualStyleElement SecondaryPanel
            {
                get
                {
                    return _secondaryPanel ?? (_secondaryPanel = VisualStyleElement.CreateElement("TASKDIALOG", 8, 0));
                }
            }
        }

        public static class TextStyle
        {
            private static VisualStyleElement _mainInstruction;

            public static VisualStyleElement MainInstruction
            {
                get
                {
                    return _mainInstruction ?? (_mainInstruction = VisualStyleElement.CreateElement("TEXTSTYLE", 1, 0));
                }
            }
        }
    }
}
