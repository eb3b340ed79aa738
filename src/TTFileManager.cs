/*
 * Keeps the main form's title bar in step with the open file, the new or closed state and unsaved
 * changes. Each state change ends in SetTitle, which rebuilds the whole title from the fields
 * instead of editing the current text.
 */
using System.IO;
using System.Windows.Forms;

namespace TeletextMeddler
{
    public class TTFileManager
    {
        private readonly Main _Main;
        private string _File;
        private bool _Modified;
        private bool _Closed;
        public bool NewFile { get; set; }

        public TTFileManager(Main mIn)
        {
            this._Main = mIn;
        }

        public string File
        {
            get => _File;
            set
            {
                // Ignored while a file is open; ChangeFile replaces the name without this check.
                if (!FileIsOpen) { ChangeFile(value); }
            }
        }

        /// <summary>
        /// Null and the empty string both mean no file, which is how New and Close mark the
        /// manager.
        /// </summary>
        public bool FileIsOpen => _File != "" && _File != null;

        public bool Modified
        {
            get => _Modified;
            set
            {
                // Only a real change of the flag refreshes the title; setting the same value again
                // just stores it.
                if (_Modified == false & value == true)
                {
                    _Modified = true;
                    SetTitle();
                }
                else if (_Modified == true & value == false)
                {
                    _Modified = false;
                    // Clearing the flag also ends the new-file state, so the title no longer shows
                    // (Untitled).
                    NewFile = false;
                    SetTitle();
                }
                else
                {
                    _Modified = value;
                }
            }
        }

        public void ChangeFile(string sFile)
        {
            _File = sFile;
            SetTitle();
        }

        private void SetTitle()
        {
            var s = "Teletext Meddler SE";
            if (!_Closed)
            {
                // A file name takes precedence over the new-file marker; an open, modified file
                // gives "Teletext Meddler SE - [name]*".
                if (FileIsOpen) { s = s + " - [" + Path.GetFileName(_File) + "]"; }
                else if (NewFile) { s += " - [ (Untitled) ]"; }
                if (_Modified) { s += "*"; }
            }
            _Main.Text = s;
        }

        public void New()
        {
            _Closed = false;
            _Modified = false;
            NewFile = true;
            _File = "";
            SetTitle();
        }

        public void Close()
        {
            _Closed = true;
            _Modified = false;
            NewFile = false;
            _File = "";
            SetTitle();
        }
    }
}
