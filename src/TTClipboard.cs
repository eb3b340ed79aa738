/*
 * Copies and pastes page rows either through an internal buffer or through the system clipboard.
 * Internal copies store a whole 40-byte row at its packet number and record that number in
 * _Filled. Internal pastes write back only into the same packet number. Pastes leave packet 0's
 * first eight columns alone. System clipboard rows travel as 80-character hex strings, and the
 * control flags are kept in a separate 14-entry array.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace TeletextMeddler {
    public class TTClipboard {
        private bool _CFFilled;
        private readonly TTViewer _Viewer;
        /// <summary>
        /// Rows are indexed by packet number, so only packets 0–31 can be held.
        /// </summary>
        private readonly byte[,] _Clipboard = new byte[32, 40];
        private readonly byte[] _Buffer = new byte[40];
        private readonly List<byte> _Filled = new List<byte>();
        private readonly bool[] _CFlags = new bool[14];

        public TTClipboard(TTViewer vIn) { _Viewer = vIn; }

        // Copy packet to clipboard
        public void InternalCopy(TTXY xyIn) {
            // The caller's TTXY serves as the loop variable and its column is restored afterwards,
            // because that object is the live cursor position.
            byte tCol = xyIn.Column;
            for (xyIn.Column = 0; xyIn.Column < 40; xyIn.Column++)
                _Clipboard[xyIn.Packet, xyIn.Column] = _Viewer.Page.Data.Raw(xyIn);
            if (!_Filled.Contains(xyIn.Packet)) _Filled.Add(xyIn.Packet);
            // Copying only enables the general paste item for packets below 25.
            if (xyIn.Packet < 25) TTUI.MSRPaste.Enabled = true;
            xyIn.Column = tCol;
        }

        // Copy packet 27 to clipboard if it exists
        public void InternalCopy27() {
            if (_Viewer.Page.Data.HasPacket(27)) {
                InternalCopy(new TTXY(0, 27));
                TTUI.M27Paste.Enabled = true;
            }
        }

        // Copy packet to system clipboard
        public void ExternalCopy(TTXY xyIn) {
            string cbString = "";
            byte tCol = xyIn.Column;
            for (xyIn.Column = 0; xyIn.Column < 40; xyIn.Column++)
                cbString += _Viewer.Page.Data.Raw(xyIn).ToString("X2");
            xyIn.Column = tCol;
            // The true argument keeps the text available after the program exits; the call retries
            // twice, 500 ms apart, before throwing.
            try { Clipboard.SetDataObject(cbString, true, 2, 500); }
            catch (ExternalException) { TTUI.SBMessage.Text = "Error: Clipboard operation did not succeed."; }
        }

        // Copy control flags to class
        public void CFlagCopy() {
            for (byte i = 0; i < 14; i++) _CFlags[i] = _Viewer.Page.Control[i];
            TTUI.MCFPaste.Enabled = true;
            _CFFilled = true;
        }

        // Paste buffer to packet
        public void InternalPaste(TTXY xyIn) {
            if (_Filled.Contains(xyIn.Packet)) {
                byte tCol = xyIn.Column;
                // For packet 0 the paste starts at column 8, which keeps the existing header
                // bytes.
                for (xyIn.Column = (xyIn.Packet == 0 ? (byte)8 : (byte)0); xyIn.Column < 40; xyIn.Column++)
                    _Viewer.Page.Data.Set(xyIn, _Clipboard[xyIn.Packet, xyIn.Column]);
                xyIn.Column = tCol;
                _Viewer.Refresh();
            }
        }

        // Paste packet 27 from buffer to packet 27
        public void InternalPaste27() {
            if (_Filled.Contains(27)) {
                TTXY t = new TTXY(0, 27);
                // Only the first 38 columns of packet 27 are pasted; the page's fast-text values
                // are then extracted again from the new data.
                for (t.Column = 0; t.Column < 38; t.Column++) _Viewer.Page.Data.Set(t, _Clipboard[27, t.Column]);
                _Viewer.Page.ExtractFastText();
                _Viewer.Refresh();
            }
        }

        // Paste system clipboard to packet if valid 80 character hex string
        public void ExternalPaste(TTXY xyIn) {
            bool haveString = false;
            string cbString = "";
            try {
                if ((haveString = Clipboard.ContainsText()))
                    cbString = Clipboard.GetText().Trim();
            }
            catch (ExternalException) { TTUI.SBMessage.Text = "Error: Clipboard operation did not succeed."; }
            // The text must be exactly 80 characters after trimming, and every pair is parsed
            // before any byte is written, so one bad pair leaves the page unchanged.
            if (haveString && cbString.Length == 80) {
                bool cbOk = true;
                for (byte i = 0; i < 40; i++) {
                    byte hexByte;
                    if (byte.TryParse(cbString.Substring((i * 2), 2), NumberStyles.HexNumber, null, out hexByte))
                        _Buffer[i] = hexByte;
                    else { cbOk = false; break; }
                }
                if (cbOk) {
                    byte tCol = xyIn.Column;
                    for (xyIn.Column = (xyIn.Packet == 0 ? (byte)8 : (byte)0); xyIn.Column < 40; xyIn.Column++)
                        _Viewer.Page.Data.Set(xyIn, _Buffer[xyIn.Column]);
                    xyIn.Column = tCol;
                    _Viewer.Refresh();
                }
            }
        }

        // Paste from control flags
        public void CFlagPaste() {
            if (_CFFilled)
                for (byte i = 0; i < 14; i++) _Viewer.Page.Control[i] = _CFlags[i];
            // The header is rewritten and the flags are shown again even when no flags were ever
            // copied.
            _Viewer.Page.RewriteHeader();
            _Viewer.PopulateFlags();
            if (TTSettings.Control) _Viewer.Refresh();
        }

        // Test to see if clipboard is filled
        public bool Filled(byte bIn) { return _Filled.Contains(bIn); }
    }
}
