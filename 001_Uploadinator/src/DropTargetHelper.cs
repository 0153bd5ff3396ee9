using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ComIDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace Uploadinator
{
    /// <summary>
    /// The shell's drag-image helper, which draws the dragged files' image and a description
    /// while they are over the drop zone. Where the helper can't be made (not Windows), every call
    /// does nothing and the drop goes on without the image.
    /// </summary>
    static class DropTargetHelper
    {
        [ComImport, Guid("4657278B-411B-11D2-839A-00C04FD918D0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IDropTargetHelper
        {
            void DragEnter(IntPtr hwndTarget, ComIDataObject dataObject, ref Win32Point pt, int effect);
            void DragLeave();
            void DragOver(ref Win32Point pt, int effect);
            void Drop(ComIDataObject dataObject, ref Win32Point pt, int effect);
            void Show(bool show);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public int X, Y;
        }

        private static readonly IDropTargetHelper _helper = CreateHelper();

        private static IDropTargetHelper CreateHelper()
        {
            try
            {
                var type = Type.GetTypeFromCLSID(new Guid("4657278A-411B-11D2-839A-00C04FD918D0"));
                return type == null ? null : Activator.CreateInstance(type) as IDropTargetHelper;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The description reads message with insert in place of %1, e.g. "Upload with CloudApp".
        /// </summary>
        public static void DragEnter(Control control, IDataObject data, Point cursor, DragDropEffects effect, string message, string insert)
        {
            if (_helper == null || !(data is ComIDataObject comData))
                return;
            SetDescription(data, effect, message, insert);
            var pt = new Win32Point { X = cursor.X, Y = cursor.Y };
            _helper.DragEnter(control.Handle, comData, ref pt, (int)effect);
        }

        public static void DragOver(Point cursor, DragDropEffects effect)
        {
            if (_helper == null)
                return;
            var pt = new Win32Point { X = cursor.X, Y = cursor.Y };
            _helper.DragOver(ref pt, (int)effect);
        }

        public static void DragLeave(Control control)
        {
            _helper?.DragLeave();
        }

        public static void Drop(IDataObject data, Point cursor, DragDropEffects effect)
        {
            if (_helper == null || !(data is ComIDataObject comData))
                return;
            var pt = new Win32Point { X = cursor.X, Y = cursor.Y };
            _helper.Drop(comData, ref pt, (int)effect);
        }

        /// <summary>
        /// Writes the shell's DROPDESCRIPTION (type, then message and insert as 260 UTF-16
        /// characters each) into the data; data that won't take it keeps the shell's text.
        /// </summary>
        private static void SetDescription(IDataObject data, DragDropEffects effect, string message, string insert)
        {
            try
            {
                var stream = new MemoryStream();
                var writer = new BinaryWriter(stream);
                writer.Write(effect == DragDropEffects.Copy ? 1 : 0);
                foreach (var text in new[] { message, insert })
                {
                    var chars = new char[260];
                    text.CopyTo(0, chars, 0, Math.Min(text.Length, 259));
                    writer.Write(Encoding.Unicode.GetBytes(chars));
                }
                data.SetData("DropDescription", stream);
            }
            catch (Exception)
            {
            }
        }
    }
}
