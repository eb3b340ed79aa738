/*
 * Builds candidate replacement bytes for a given byte and mirrors them as hex items in a context
 * menu. Setting Set rebuilds SubList in a fixed order. First come the fixed pairings in the
 * switch, then the value plus and minus one, then the value with each two-bit group inverted. Last
 * come the value with each of its seven low bits set or cleared. The value itself and duplicates
 * are skipped. TTCursor uses SubList's first three entries for F1–F3.
 */
using System.Collections.Generic;
using System.Windows.Forms;


/*
 * Triggers:
 * 10 -> 05
 * 11 -> 19
 * 21 -> 37, 41, 42
 * 23 -> 87, 39
 * 29 -> 45, 96
 * 31 -> 47
 * 37 -> 42
 * 39 -> 87, 23
 * 41 -> 53
 * 42 -> 41
 * 45 -> 96
 * 47 -> 127
 * 55 -> 127
 * 62 -> 127
 * 63 -> 127
 * 93 -> 29
 * 94 -> 30, 60, 62
 * 87 -> 23, 39, 47
 * 100 -> 36
 * 101 -> 106, 105
 * 105 -> 106, 101
 * 106 -> 101, 105
 * 112 -> 96
 * 
 */

namespace TeletextMeddler {
    public class TTQuickList {
        private readonly ContextMenuStrip _Menu;
        private byte _Set;
        public byte Set {
            internal get { return _Set; }
            set {
                // A new list is created on each set, so a list taken from an earlier set is left
                // unchanged.
                SubList = new List<byte>();

                _Set = value;

                // Some additional logic
                switch (Set) {
                    case 10: SubList.Add(5); break;
                    case 11: SubList.Add(19); break;
                    case 21: SubList.Add(37); SubList.Add(41); SubList.Add(42); break;
                    case 23: SubList.Add(87); SubList.Add(39); break;
                    case 29: SubList.Add(45); SubList.Add(96); break;
                    case 31: SubList.Add(47); break;
                    case 37: SubList.Add(42); break;
                    case 39: SubList.Add(87); SubList.Add(23); break;
                    case 41: SubList.Add(53); break;
                    case 42: SubList.Add(41); break;
                    case 45: SubList.Add(96); break;
                    case 47: SubList.Add(127); break;
                    case 55: SubList.Add(127); break;
                    case 62: SubList.Add(127); break;
                    case 63: SubList.Add(127); break;
                    case 93: SubList.Add(29); break;
                    case 94: SubList.Add(30); SubList.Add(60); SubList.Add(62); break;
                    case 87: SubList.Add(23); SubList.Add(39); SubList.Add(47); break;
                    case 100: SubList.Add(36); break;
                    case 101: SubList.Add(106); SubList.Add(105); break;
                    case 105: SubList.Add(106); SubList.Add(101); break;
                    case 106: SubList.Add(101); SubList.Add(105); break;
                    case 112: SubList.Add(96); break;
                }

                // Single instance bit operations on all bits and-ed with it's inverse

                byte tNext = (byte)(Set + 1);
                // The plus-one and minus-one neighbours are added only inside 0x00–0x7F.
                if (Set < 0x7F && !SubList.Contains(tNext)) SubList.Add(tNext);

                tNext = (byte)(Set - 1);
                if (Set > 0x00 && !SubList.Contains(tNext)) SubList.Add(tNext);

                // Each of these three steps inverts one two-bit group (bits 0–1, 2–3, 4–5) and
                // drops bit 7; for 0x41 they give 0x40 + (1 ^ 3) = 0x42, already present, then
                // 0x41 + 0xC = 0x4D and 0x41 + 0x30 = 0x71.
                tNext = (byte)((Set & 0x7C) + ((Set & 3) ^ 3));
                if (Set != tNext && !SubList.Contains(tNext)) SubList.Add(tNext);

                tNext = (byte)((Set & 0x73) + ((Set & 0xC) ^ 0xC));
                if (Set != tNext && !SubList.Contains(tNext)) SubList.Add(tNext);

                tNext = (byte)((Set & 0x4F) + ((Set & 0x30) ^ 0x30));
                if (Set != tNext && !SubList.Contains(tNext)) SubList.Add(tNext);

                // For 0x41 this loop adds 0x43, 0x45, 0x49, 0x51, 0x61 and 0x01, giving the full
                // list 42, 40, 4D, 71, 43, 45, 49, 51, 61, 01.
                for (int i = 1; i < 128; i *= 2) {
                    tNext = (byte)(Set | i);
                    if (Set != tNext && !SubList.Contains(tNext)) SubList.Add(tNext);

                    tNext = (byte)(Set & ~i);
                    if (Set != tNext && !SubList.Contains(tNext)) SubList.Add(tNext);
                }

                Menu();
            }
        }

        public List<byte> SubList { get; internal set; }

        private void Menu() {
            _Menu.Items.Clear();
            // Menu items are the two-digit hex text of each entry, in list order.
            if (SubList.Count > 0) for (int i = 0; i < SubList.Count; i++) _Menu.Items.Add(SubList[i].ToString("X2"));
        }

        public TTQuickList(ContextMenuStrip mIn) { _Menu = mIn; _Set = 0; }
    }
}
