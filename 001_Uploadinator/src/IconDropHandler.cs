/*
 * Turns items dragged onto the tray icon into uploads or bookmarks. Init must run first: it stores
 * the adder and icon handler and hooks the four drag handlers to the icon's drag events. DragEnter
 * sorts the dragged data into _dropping (files, URL or unrecognised) and keeps any URL in
 * _droppingUrl. DragOver and DragLeave check that result before updating the drag helper, and
 * DragDrop uses it to pick the adder call.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Uploadinator
{
    class IconDropHandler
    {
        private Control _dragDummy;

        /// <summary>
        /// Set at the start of every DragEnter and read by the later drag events; it stays
        /// Unrecognised when the drag is refused or the data is neither files nor matching text.
        /// </summary>
        private DropType _dropping;
        private string _droppingUrl;
        
        private DropAdder _itemAdder;
        private IconHandler _iconHandler;

        public void Init(DropAdder itemAdder, IconHandler iconHandler)
        {
            _dragDummy = new Control();

            _itemAdder = itemAdder;
            _iconHandler = iconHandler;

            _iconHandler.SuperNotifyIcon.DragEnter += SuperNotifyIcon_DragEnter;
            _iconHandler.SuperNotifyIcon.DragOver += SuperNotifyIcon_DragOver;
            _iconHandler.SuperNotifyIcon.DragLeave += SuperNotifyIcon_DragLeave;
            _iconHandler.SuperNotifyIcon.DragDrop += SuperNotifyIcon_DragDrop;
        }
        
        private void SuperNotifyIcon_DragEnter(object sender, DragEventArgs e)
        {
            _dropping = DropType.Unrecognised;

            // While an upload is running, every drag is refused and _dropping stays Unrecognised,
            // so a drop then does nothing.
            if (_itemAdder.IsUploading)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;

                // The drag helper is only called on Vista or later; earlier systems get just the
                // Copy effect.
                if (DialogHelper.IsWindowsVistaOrLater)
                {
                    DropTargetHelper.DragEnter(_dragDummy, e.Data, new Point(e.X, e.Y), e.Effect, "Upload with %1", "CloudApp");
                }

                _dropping = DropType.Files;
            }
            else if (e.Data.GetDataPresent(DataFormats.Text))
            {
                var urlRegex = @"^(http|https|ftp)://([^\n]+)\.([^\n]+)$";

                var s = (string)e.Data.GetData(DataFormats.Text);
                if (Regex.IsMatch(_droppingUrl = s.Trim(), urlRegex) ||
                    Regex.IsMatch(_droppingUrl = "http://" + s.Trim(), urlRegex))
                {
                    e.Effect = DragDropEffects.Copy;
                    _dropping = DropType.Url;
                }
                else
                {
                    _droppingUrl = "";
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }

        }

        private void SuperNotifyIcon_DragOver(object sender, DragEventArgs e)
        {
            if (DialogHelper.IsWindowsVistaOrLater && _dropping == DropType.Files)
            {
                e.Effect = DragDropEffects.Copy;

                DropTargetHelper.DragOver(new Point(e.X, e.Y), e.Effect);
            }
        }

        private void SuperNotifyIcon_DragLeave(object sender, EventArgs e)
        {
            if (DialogHelper.IsWindowsVistaOrLater && _dropping == DropType.Files)
            {
                DropTargetHelper.DragLeave(new Control());
            }
        }

        private void SuperNotifyIcon_DragDrop(object sender, DragEventArgs e)
        {
            switch (_dropping)
            {
                case DropType.Files:
                    DropTargetHelper.Drop(e.Data, new Point(e.X, e.Y), DragDropEffects.Copy);

                    var files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    
                    // A single dropped folder goes through UploadFiles as a one-element array;
                    // only a single plain file uses UploadFile.
                    if (files.Length == 1 && Directory.Exists(files[0]))
                    {
                        _itemAdder.UploadFiles(files);
                    }
                    else if (files.Length == 1)
                    {
                        _itemAdder.UploadFile(files[0]);
                    }
                    else
                    {
                        _itemAdder.UploadFiles(files);
                    }

                    break;
                case DropType.Url:
                    _itemAdder.AddBookmark(_droppingUrl, null);
                    // Cleared after use so the URL is not carried into a later drag.
                    _droppingUrl = "";
                    break;
            }
        }
    }
}
