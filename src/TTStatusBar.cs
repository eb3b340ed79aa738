/*
 * Writes the cursor position, the byte under it, messages, the page count and the CRC figures to
 * the status strip's labels. The CRC tree is the loaded binder's count of each CRC recorded per
 * subpage; HarmonizeCRC gives the shown page the one most instances carry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TeletextMeddler
{
    public class TTStatusBar
    {
        private TTPage _Page;
        private Dictionary<byte, Dictionary<byte, Dictionary<ushort, Dictionary<ushort, int>>>> _CRCTree;

        public byte X { set { TTUI.SBX.Text = "X: " + value.ToString("D2"); } }

        public byte Y
        {
            get => _Y;
            set
            {
                _Y = value;
                TTUI.SBY.Text = "Y: " + value.ToString("D2");
            }
        }
        private byte _Y;

        public byte Data { set { TTUI.SBData.Text = "Data: " + value.ToString("X2"); } }

        public string Message { set { TTUI.SBMessage.Text = value; } }

        public int Pages { set { TTUI.SBPages.Text = "Pages: " + value; } }

        public Dictionary<byte, Dictionary<byte, Dictionary<ushort, Dictionary<ushort, int>>>> CRCTree
        {
            set
            {
                _CRCTree = value;
                TTUI.SBCRCsLoaded.Text = "CRCs: " + value.Values.SelectMany(p => p.Values).Sum(s => s.Count);
            }
        }

        /// <summary>
        /// The page on view, whose CRC figures and recorded CRCs the strip shows.
        /// </summary>
        public TTPage Page
        {
            set
            {
                _Page = value;
                UpdateCRC();
                TTUI.SBTree.Items.Clear();
                foreach (KeyValuePair<ushort, int> kCRC in Recorded())
                    TTUI.SBTree.Items.Add(kCRC.Key.ToString("X4") + " x " + kCRC.Value);
            }
        }

        public void UpdateCRC()
        {
            TTUI.SBPageCRC.Text = _Page == null ? "CRC: ----" : "CRC: " + _Page.CRC.ToString("X4");
            TTUI.SBCalcCRC.Text = _Page == null ? "Calc: ----" : "Calc: " + _Page.CalcCRC.ToString("X4");
        }

        // The CRCs recorded for the shown page's subpage, with how many instances carry each.
        private Dictionary<ushort, int> Recorded()
        {
            if (_Page != null && _CRCTree != null &&
                _CRCTree.TryGetValue(_Page.ID.Mag, out var tPg) &&
                tPg.TryGetValue(_Page.ID.Page, out var tSPg) &&
                tSPg.TryGetValue(_Page.ID.SubPage, out var tIns))
                return tIns;
            return new Dictionary<ushort, int>();
        }

        public void HarmonizeCRC()
        {
            Dictionary<ushort, int> tIns = Recorded();
            if (tIns.Count == 0)
            {
                Message = "No CRCs loaded for this subpage.";
                return;
            }
            _Page.CRC = tIns.OrderByDescending(k => k.Value).First().Key;
            TTUI.TBCRC.Text = _Page.CRC.ToString("X4");
            UpdateCRC();
        }
    }
}
