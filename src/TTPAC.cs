/*
 * Packs a magazine, page and subpage address into six 4-bit values and unpacks it. The spare bits
 * of values 3 and 5 carry either header control flags (EncodeX0) or the magazine relative to the
 * carrying packet's magazine (EncodeX27, reversed by DecodeX27).
 */
namespace TeletextMeddler
{
	public class TTPAC
	{
		/// <summary>
		/// The order is page units, page tens, then subpage bits 0-3, 4-6, 8-11 and 12-13; subpage
		/// 0x3F7F gives F, 7, F, 3.
		/// </summary>
		private static byte[] Encode(TTMPS vIn)
		{
			return new []
			{
				(byte)(vIn.Page & 0x0F),
				(byte)((vIn.Page & 0xF0) >> 4),
				(byte)( vIn.SubPage        & 0x0F),
				(byte)((vIn.SubPage & 0x070) >> 4),
				(byte)((vIn.SubPage & 0xF00) >> 8),
				(byte)((vIn.SubPage & 0x3000) >> 12),
			};
		}
		public static byte[] EncodeX0(TTPage pIn)
		{
			byte[] tOut = Encode(pIn.ID);
			System.Array.Resize(ref tOut, 8);
			tOut[3] = (byte)(tOut[3] + (pIn.Control[3] ? 0x08 : 0));
			tOut[5] = (byte)(tOut[5] + (pIn.Control[4] ? 0x04 : 0) +
			                          (pIn.Control[5] ? 0x08 : 0)
			                );
			tOut[6] = (byte)((pIn.Control[6] ? 0x01 : 0) +
			                 (pIn.Control[7] ? 0x02 : 0) +
			                 (pIn.Control[8] ? 0x04 : 0) +
			                 (pIn.Control[9] ? 0x08 : 0)
			                );
			tOut[7] = (byte)((pIn.Control[10] ? 0x01 : 0) +
			                 (pIn.Control[11] ? 0x02 : 0) +
			                 (pIn.Control[12] ? 0x04 : 0) +
			                 (pIn.Control[13] ? 0x08 : 0)
			                );
			return tOut;
		}
		public static byte[] EncodeX27(TTMPS vIn, byte bPM)
		{
			byte[] tOut = Encode(vIn);
			byte xM     = (byte)(vIn.Mag & 7);
			// The magazine is stored XORed with the packet's magazine bPM, and Mag 8 becomes 0
			// after masking. Example: Mag 3 with bPM 1 gives z 2, so value 3 gains nothing and
			// value 5 gains 4.
			byte z      = (byte)(xM ^ (bPM & 7));
			tOut[3] = (byte)(tOut[3] +  ((z & 1) << 3));
			tOut[5] = (byte)(tOut[5] + ((z & 6) << 1));
			return tOut;
		}
		public static TTMPS DecodeX27(byte[] bIn, byte bPM)
		{
			TTMPS tOut = new TTMPS
			{
				Mag     = (byte)((bPM ^ ((bIn[3] & 8) >> 3) + ((bIn[5] & 0x0C) >> 1)) & 7),
				Page    = (byte)((bIn[1] << 4)  + bIn[0]),
				SubPage = (ushort)(bIn[2] + ((bIn[3] & 7) << 4) +
								   (bIn[4] << 8) + ((bIn[5] & 3) << 12))
			};
			return tOut;
		}
	}
}
