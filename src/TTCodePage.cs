namespace TeletextMeddler
{
    /// <summary>
    /// Maps a typed character to the G0 code that shows it in a page's national option subset
    /// (ETSI EN 300 706, table 36).
    /// </summary>
    public static class TTCodePage
    {
        private static readonly byte[] Positions =
            { 0x23, 0x24, 0x40, 0x5B, 0x5C, 0x5D, 0x5E, 0x5F, 0x60, 0x7B, 0x7C, 0x7D, 0x7E };

        // The characters at Positions for each Lang; Arabic has no Latin subset.
        private static readonly string[] Subsets =
        {
            "£$@←½→↑#―¼‖¾÷",
            "#$§ÄÖÜ^_°äöüß",
            "#¤ÉÄÖÅÜ_éäöåü",
            "£$é°ç→↑#ùàòèì",
            "éïàëêùî#èâôûç",
            "ç$¡áéíóú¿üñèà",
            "#ůčťžýířéáěúš",
            null
        };

        public static byte Code(Lang lIn, char cIn)
        {
            string sSubset = Subsets[(int)lIn];
            if (sSubset != null)
            {
                int iAt = sSubset.IndexOf(cIn);
                if (iAt >= 0)
                    return Positions[iAt];
            }
            if (cIn < 0x20 || cIn > 0x7E)
                return 0xFF;
            if (sSubset != null && System.Array.IndexOf(Positions, (byte)cIn) >= 0)
                return 0xFF;
            return (byte)cIn;
        }
    }
}
