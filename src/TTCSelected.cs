/*
 * Tracks the editing cursor's cell on the page viewer. TTXY holds a column and row pair.
 * TTCSelected keeps one pair and moves it within a 40-column by 25-row grid, placing TTUI.Cursor
 * at 12 pixels per cell and asking its TTCursor to refresh the status. Turning it on or off also
 * shows or hides the cursor and switches the copy and paste menu items.
 */
using System.Windows.Forms;


namespace TeletextMeddler {
    public class TTXY {
        public byte X { get; set; }
        public byte Y { get; set; }
        /// <summary>
        /// Packet and Column are aliases of Y and X, so writing either one changes the other name
        /// too.
        /// </summary>
        public byte Packet { get { return Y; } set { Y = value; } }
        public byte Column { get { return X; } set { X = value; } }

        public TTXY() { X = 0; Y = 0; }

        public TTXY(byte xIn, byte yIn) { X = xIn; Y = yIn; }
    }

    public class TTCSelected {
        private readonly TTCursor _Parent;
        private readonly TTViewer Viewer;
        private bool _Enabled;
        public TTXY XY { get; set; }

        public TTCSelected(TTCursor pIn, TTViewer vIn) {
            XY = new TTXY();
            _Parent = pIn;
            Viewer = vIn;
            _Enabled = false;
        }

        public bool Enabled {
            get { return _Enabled; }
            set {
                // Enabling is refused while the viewer is blank; paste is enabled only when the
                // clipboard holds the current packet row.
                _Enabled = !Viewer.Blank & value;
                if (Enabled) Move(XY);
                TTUI.Cursor.Visible = _Enabled;
                TTUI.MSRCopy.Enabled = _Enabled;
                TTUI.MSRPaste.Enabled = _Enabled && _Parent.Filled(XY.Packet);
            }
        }

        #region Internal Transformations

        // Get or set the page byte under the cursor
        public byte Data {
            get {
                // While disabled, reads return 0 and writes are dropped with a debug message.
                if (Enabled) return Viewer.Page.Data.Get(XY);
                return 0;
            }
            set { if (Enabled) Viewer.Page.Data.Set(XY, value); else TTDebug.Message("Problem: Don't know cell co-ordinates to set to."); }
        }
        #endregion

        #region Movement
        private void Move(TTXY xyIn) {
            // Each cell is 12 by 12 pixels, so column 10, row 3 puts the cursor at (120, 36).
            TTUI.Cursor.Location = new System.Drawing.Point(12 * xyIn.X, 12 * xyIn.Y);
            _Parent.Refresh();
        }

        // Up the page
        public void Up() {
            if (Enabled && XY.Y >= 1) XY.Y--;
            Move(XY);
        }

        // Down the page
        public void Down() {
            // The checks cap Y at 24 and X (below) at 39; coordinates change only while enabled,
            // but Move still repositions the cursor and refreshes.
            if (Enabled && XY.Y <= 23) XY.Y++;
            Move(XY);
        }

        // Left the page
        public void Left() {
            if (Enabled && XY.X >= 1) XY.X--;
            Move(XY);
        }

        // Right the page
        public void Right() {
            if (Enabled && XY.X <= 38) XY.X++;
            Move(XY);
        }

        // Form feed
        public void CRLF() { if (Enabled && XY.X >= 1) XY.X = 0; Down(); }
        #endregion
    }
}
