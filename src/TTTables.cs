namespace TeletextMeddler
{
    /// <summary>
    /// Hamming 8/4 and odd parity tables (ETSI EN 300 706, 8.2 and 8.3).
    /// </summary>
    public static class TTTables
    {
        public static readonly byte[] HammEnc = new byte[16];
        public static readonly byte[] HammDec = new byte[256];
        public static readonly byte[] Parity = new byte[128];
        public static readonly bool[] ValidParity = new bool[256];

        static TTTables()
        {
            for (int d = 0; d < 16; d++)
            {
                int d1 = d & 1, d2 = (d >> 1) & 1, d3 = (d >> 2) & 1, d4 = (d >> 3) & 1;
                int p1 = 1 ^ d1 ^ d3 ^ d4;
                int p2 = 1 ^ d1 ^ d2 ^ d4;
                int p3 = 1 ^ d1 ^ d2 ^ d3;
                int p4 = 1 ^ p1 ^ d1 ^ p2 ^ d2 ^ p3 ^ d3 ^ d4;
                HammEnc[d] = (byte)(p1 | d1 << 1 | p2 << 2 | d2 << 3 | p3 << 4 | d3 << 5 | p4 << 6 | d4 << 7);
            }
            for (int b = 0; b < 256; b++)
            {
                // A code word at distance 0 or 1 decodes to its data; two or more errors cannot.
                HammDec[b] = 0xFF;
                for (byte d = 0; d < 16; d++)
                    if (Bits(b ^ HammEnc[d]) <= 1)
                        HammDec[b] = d;
                ValidParity[b] = Bits(b) % 2 == 1;
                if (b < 128)
                    Parity[b] = (byte)(Bits(b) % 2 == 1 ? b : b | 0x80);
            }
        }

        private static int Bits(int iIn)
        {
            int n = 0;
            for (; iIn != 0; iIn >>= 1)
                n += iIn & 1;
            return n;
        }
    }
}
