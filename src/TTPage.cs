/*
 * Assembles a teletext page from packets stored by packet number, and decodes the magazine, page,
 * subpage and control bits from the header packet. FastText links are decoded from packet 27
 * whenever that packet is stored, and they are encoded back into it whenever they are set. A
 * 16-bit checksum over the page can be compared with the one held in packet 27. Brute searches for
 * single-character changes that make the two agree.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading.Tasks;

namespace TeletextMeddler
{
    public class TTPage
    {
        #region Vars
        // Constructors

        public TTPage(TTPacket pktIn)
        {
            FastText = new TTFastText();
            ID.Mag = pktIn.MagNumber;
            // The low nibble comes from Data[0] and the high nibble from Data[1], so 3 and 2 give
            // 0x23.
            ID.Page = (byte)(pktIn.Data[0] + (pktIn.Data[1] << 4));
            // Bytes 2 to 5 supply 4, 3, 4 and 2 bits. For example, 1, 0x0A, 0, 0 give 1 + (2 << 4)
            // = 0x21, and the 0x08 bit of Data[3] goes to Control[3] instead.
            ID.SubPage = (ushort)(pktIn.Data[2] + ((pktIn.Data[3] & 0x07) << 4) + (pktIn.Data[4] << 8) + ((pktIn.Data[5] & 0x3) << 12));

            Control[3] = (pktIn.Data[3] & 0x08) == 0x08;
            Control[4] = (pktIn.Data[5] & 0x04) == 0x04;
            Control[5] = (pktIn.Data[5] & 0x08) == 0x08;
            Control[6] = (pktIn.Data[6] & 0x01) == 0x01;
            Control[7] = (pktIn.Data[6] & 0x02) == 0x02;
            Control[8] = (pktIn.Data[6] & 0x04) == 0x04;
            Control[9] = (pktIn.Data[6] & 0x08) == 0x08;
            Control[10] = (pktIn.Data[7] & 0x01) == 0x01;
            Control[11] = (pktIn.Data[7] & 0x02) == 0x02;
            Control[12] = (pktIn.Data[7] & 0x04) == 0x04;
            Control[13] = (pktIn.Data[7] & 0x08) == 0x08;

            // Must run after the Control assignments, because it reads them.
            ExtractLanguage();
            Add(pktIn);
        }

        public TTPage(TTMPS pID)
        {
            FastText = new TTFastText();
            ID = pID;
            Data.Add(0);
        }

        public TTFastText FastText { get; set; }
        public Lang Language;
        public TTData Data = new TTData();
        public TTMPS ID = new TTMPS();
        public bool[] Control = new bool[14];

        #endregion
        #region Record Handling

        /// <summary>
        /// Magazine 1, page 0x23 and subpage 0x21 give "123/0021".
        /// </summary>
        public override string ToString()
        {
            return ID.Mag.ToString("X1") + ID.Page.ToString("X2") + "/" + ID.SubPage.ToString("X4");
        }

        public void Add(TTPacket pktIn)
        {
            // A repeated packet replaces the stored one only when DuplicateOverwrite is set, and
            // packet 0 is never replaced.
            if (Data.HasPacket(pktIn.PacketNumber) != true)
            {
                Data.Add(pktIn.PacketNumber, pktIn.Data);
                if (pktIn.PacketNumber == 27) { ExtractFastText(); }
            }
            else if (TTSettings.DuplicateOverwrite == true && pktIn.PacketNumber != 0)
            {
                Data.Remove(pktIn.PacketNumber);
                Data.Add(pktIn.PacketNumber, pktIn.Data);
                if (pktIn.PacketNumber == 27) { ExtractFastText(); }
            }
        }

        public void RewriteHeader()
        {
            byte[] bCatch = TTPAC.EncodeX0(this);
            for (byte i = 0; i < 8; i++) { Data.Set(i, 0x00, bCatch[i]); }
        }
        #endregion
        #region Language

        private void ExtractLanguage()
        {
            // Control[13] is bit 0, [12] is bit 1 and [11] is bit 2, so only [11] set gives 4.
            Language = (Lang)((Control[13] ? 0x01 : 0x00) + (Control[12] ? 0x02 : 0x00) + (Control[11] ? 0x04 : 0x00));
        }

        public void SetLanguage(Lang lIn)
        {
            Language = lIn;
            Control[11] = ((int)lIn & 0x04) == 0x04;
            Control[12] = ((int)lIn & 0x02) == 0x02;
            Control[13] = ((int)lIn & 0x01) == 0x01;
            RewriteHeader();
        }
        #endregion
        #region CRC

        /// <summary>
        /// Shifts the byte in most significant bit first. Each step moves the register left and
        /// sets bit 0 to the input bit XOR register bits 6, 8, 11 and 15.
        /// </summary>
        private ushort Checksum(byte bIn, ushort cIn)
        {
            for (int i = 7; i > -1; i--)
            {
                cIn = (ushort)(((bIn >> i) & 0x1) ^ ((cIn >> 6) & 0x1) ^ ((cIn >> 8) & 0x1) ^ ((cIn >> 11) & 0x1) ^ ((cIn >> 15) & 0x1) | (cIn << 0x1));
            }
            return cIn;
        }

        public ushort CRC
        {
            // The high byte comes from column 38 and the low byte from column 39; the result is 0
            // without packet 27.
            get { return Data.HasPacket(27) ? (ushort)((Data.Raw(38, 27) << 8) + (Data.Raw(39, 27))) : (ushort)0; }
            set
            {
                if (!Data.HasPacket(27)) { TTPacket pkt27 = new TTPacket { PacketNumber = 27 }; Add(pkt27); SetFastText(new TTFastText()); }
                Data.Set(38, 27, (byte)(value >> 8));
                Data.Set(39, 27, (byte)value);
            }
        }

        public ushort CalcCRC
        {
            get
            {
                ushort cCatch = 0;
                // Sums packet 0 columns 8 to 31 and all columns of packets 1 to 25, which is 1024
                // parity-added bytes.
                for (byte i = 8; i < 32; i++) { cCatch = Checksum(Data.WithParity(i, 0), cCatch); } for (byte j = 1; j < 26; j++) { for (byte k = 0; k < 40; k++) { cCatch = Checksum(Data.WithParity(k, j), cCatch); } }
                return cCatch;
            }
        }

        /// <summary>
        /// Works like CalcCRC, but the parity-added bChar replaces the cell at bPacket, bColumn.
        /// Packet 0 columns outside 8 to 31 are not summed, so a change there leaves the result
        /// unchanged.
        /// </summary>
        private ushort BruteCalcCRC(byte bPacket, byte bColumn, byte bChar)
        {
            ushort cCatch = 0;
            bChar = TTEncoding.Parity(bChar);
            for (byte i = 8; i < 32; i++) { cCatch = bPacket == 0 && bColumn == i ? Checksum(bChar, cCatch) : Checksum(Data.WithParity(i, 0), cCatch); } for (byte j = 1; j < 26; j++) { for (byte k = 0; k < 40; k++) { cCatch = bPacket == j && bColumn == k ? Checksum(bChar, cCatch) : Checksum(Data.WithParity(k, j), cCatch); } }
            return cCatch;
        }

        /// <summary>
        /// Tries every 7-bit value in each of 40 columns of packets 0 to 25, and returns {char,
        /// packet, column} for each that matches the stored CRC. Threads add under a lock, so the
        /// order varies. When the stored CRC already matches, every value at packet 0 columns 0–7
        /// and 32–39 is returned.
        /// </summary>
        public List<List<byte>> Brute()
        {
            var options = new ParallelOptions { MaxDegreeOfParallelism = 4 };
            var bMatch = new List<List<byte>>();
            Parallel.For(0, 26, options, x =>
            {
                var p = (byte)x;
                for (byte i = 0; i < 40; i++)
                {
                    for (byte j = 0; j < 128; j++)
                    {
                        if (CRC == BruteCalcCRC(p, i, j))
                        {
                            var add = new List<byte> { j, p, i };
                            lock (bMatch)
                                bMatch.Add(add);
                        }
                    }
                }
            });
            return bMatch;
        }
        #endregion
        #region FastText

        public void ExtractFastText()
        {
            byte[] bCatch = new byte[6];
            if (Data.HasPacket(27))
            {
                for (byte i = 0; i < 6; i++)
                {
                    // Link i uses columns 1+6i to 6+6i, so link 2 reads columns 13 to 18.
                    for (byte j = 0; j < 6; j++) { bCatch[j] = Data.Get((byte)(1 + (i * 6) + j), 27); }
                    FastText.Link[i] = TTPAC.DecodeX27(bCatch, ID.Mag);
                }
            }
        }

        public void SetFastText(TTFastText ftIn, byte[] bDCLC)
        {
            SetFastText(ftIn);
            Data.DCLC = bDCLC;
        }

        public void SetFastText(TTFastText ftIn)
        {
            FastText = ftIn;
            WriteFTCache();
        }

        public void WriteFTCache()
        {
            if (!Data.HasPacket(27))
            {
                TTPacket pkt27 = new TTPacket { PacketNumber = 27 };
                TTFastText fttmp = new TTFastText();
                // Add calls ExtractFastText, which would overwrite the links with ones decoded
                // from the blank packet, so they are copied first and restored afterwards.
                for (byte i = 0; i < 6; i++) { fttmp.Link[i] = FastText.Link[i]; }
                Add(pkt27);
                FastText = fttmp;
            }
            byte[] bCatch;
            for (byte i = 0; i < 6; i++)
            {
                bCatch = TTPAC.EncodeX27(FastText.Link[i], ID.Mag);
                for (byte j = 0; j < 6; j++) { Data.Set((byte)(1 + (i * 6) + j), 27, bCatch[j]); }
            }
        }

        #endregion
    }
}
