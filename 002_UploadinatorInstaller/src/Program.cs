using System;
using System.Windows.Forms;

namespace UploadinatorInstaller
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the installer. Without .NET 4.5 it first offers to fetch it,
        /// and goes on only when that succeeded.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (!IsNet45OrNewerInstalled())
            {
                using (var form = new FormDownloadNet45())
                {
                    form.ShowDialog();
                    if (form.InstallResult != FormDownloadNet45.Result.Success)
                        return;
                }
            }

            Application.Run(new FormMain(args));
        }

        /// <summary>
        /// ReflectionContext came with .NET 4.5, so it is there in 4.5 and every later 4.x.
        /// </summary>
        public static bool IsNet45OrNewerInstalled()
        {
            return Type.GetType("System.Reflection.ReflectionContext", false) != null;
        }
    }
}
