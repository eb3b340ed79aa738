/*
 * Holds the display attributes of one character cell. Colours default to white text on black; the
 * double-size flags, graphics flags and mosaic hold and separation default off. The mosaic's held
 * character starts at 32. TTCell's own constructor sets nothing, so Colours, Double and Graphics
 * start null, as does TTGraphics.Mosaic.
 */
using System.Drawing;

namespace TeletextMeddler {
    public class TTCell {
        public TTCellColour Colours { get; set; }
        public TTCellDouble Double { get; set; }
        public TTGraphics Graphics { get; set; }
        public bool Blink { get; set; }
        public bool Conceal { get; set; }

        public TTCell() { }

        public class TTCellColour {
            public Color Text { get; set; }
            public Color Back { get; set; }

            public TTCellColour() { Text = Color.White; Back = Color.Black; }
        }

        public class TTCellDouble {
            public bool Height { get; set; }
            public bool Width { get; set; }
            public bool Obscured { get; set; }

            public TTCellDouble() { Height = false; Width = false; Obscured = false; }
        }

        // Stored within Graphics
        public class TTMosaic {
            public bool Hold { get; set; }
            public bool Seperated { get; set; }
            public byte LastChar { get; set; }

            public TTMosaic() { Hold = false; Seperated = false; LastChar = 32; }
        }

        public class TTGraphics {
            public bool On { get; set; }
            public bool Seperated { get; set; }
            public TTMosaic Mosaic { get; set; }

            public TTGraphics() { On = false; Seperated = false; }
        }
    }
}
