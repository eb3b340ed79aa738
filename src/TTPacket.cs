/*
 * Parses a 42-byte teletext packet. The two Hamming-coded address bytes give the magazine and
 * packet number, and the other 40 bytes go to Data, where the first 8 bytes of a header (packet 0)
 * and the first 38 bytes of packet 27 are decoded to 4-bit values. A wrong length or an
 * undecodable address sets Invalid.
 */
namespace TeletextMeddler
{
	public class TTPacket
	{
		public byte[]  Data;
		public byte    MagNumber { get; internal set; }
		public bool    Invalid   { get; internal set; }
		public byte PacketNumber { get; internal set; }

		public TTPacket()
		{
			Invalid      = false;
			PacketNumber = 0;
			MagNumber    = 0;
			Data         = new byte[40];
		}
		public void Add(byte[] bIn)
		{
			if (bIn.Length == 42)
			{
				for (byte i = 2; i < 42; i++)
					Data[i - 2] = bIn[i];
				byte bMag = TTEncoding.HDec(bIn[0]);
				byte bPac = TTEncoding.HDec(bIn[1]);
				if (bMag != 0xFF && bPac != 0xFF)
				{
					MagNumber    = (byte)(bMag & 7);
					// Bit 3 of the first address value is the packet number's low bit: bMag 0x0B
					// and bPac 0x0D give magazine 3 and packet 27.
					PacketNumber = (byte)(((bMag & 8) >> 3) + (bPac << 1));
					if (PacketNumber == 0)
						for (byte i = 0; i < 8; i++)
							Data[i] = (byte)(TTEncoding.HDec(Data[i]) & 0x0F);
					if (PacketNumber == 27)
						for (byte i = 0; i < 38; i++)
							Data[i] = (byte)(TTEncoding.HDec(Data[i]) & 15);
				}
				else
				{
					Invalid = true;
				}
			}
			else
			{
				Invalid = true;
			}
		}
	}
}
