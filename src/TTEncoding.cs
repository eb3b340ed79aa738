/*
 * Decodes and encodes teletext bytes through lookup tables: Hamming decode of bytes to 4-bit
 * values, Hamming encode of 4-bit values, adding a parity bit and checking it. With ForceHamming
 * on, bytes the table marks undecodable (0xFF) are decoded anyway by reading their data bits
 * without correction.
 */
namespace TeletextMeddler
{
	public static class TTEncoding
	{
		public static byte HDec(byte bIn)
		{
			if (!TTSettings.ForceHamming)
				return TTTables.HammDec[bIn];
			if (TTTables.HammDec[bIn] == 0xFF)
				return HDecNoEC(bIn);
			return TTTables.HammDec[bIn];
		}
		/// <summary>
		/// Takes bits 1, 3, 5 and 7 as result bits 0 to 3; for example 0x0A has bits 1 and 3 set
		/// and gives 3.
		/// </summary>
		private static byte HDecNoEC(byte bIn)
		{
			byte bOut = 0;
			if ((bIn & 0x02) == 0x02)
				bOut += 1;
			if ((bIn & 0x08) == 0x08)
				bOut += 2;
			if ((bIn & 0x20) == 0x20)
				bOut += 4;
			if ((bIn & 0x80) == 0x80)
				bOut += 8;
			return bOut;
		}
		public static byte HEnc(int iIn)
		{
			byte bIn = (byte)iIn;
			if (bIn > 0xF)
			{
				TTDebug.Message("Program Error: Failed to Hamming Encode > 4 bit Value.");
				return 0xFF;
			}
			return TTTables.HammEnc[bIn];
		}
		public static byte Parity(byte bIn)
		{
			// Bit 7 is cleared first, so any parity bit already present is ignored.
			return TTTables.Parity[bIn & 0x7F];
		}
		public static bool ValidParity(byte bIn)
		{
			return TTTables.ValidParity[bIn];
		}
	}
}
