/*
 * Models page addresses and page contents. TTMPS holds magazine, page and subpage, reads magazine
 * 0 as 8, and logs out-of-range values but still stores them; TTMPSI adds an instance counter to
 * its text form. TTData keeps rows of 40 bytes keyed by packet number below 32, in sorted order.
 * It creates a row on the first write to it, and reads of a missing row return default spaces or
 * zeros. TTFastText holds six link addresses.
 */
namespace TeletextMeddler
{
	public class TTMPS
	{
		private byte _Mag;
		private ushort _SubPage;
		public byte Mag
		{
			get { return (_Mag != 0) ? _Mag : (byte)8; }
			set
			{
				_Mag = value;
				if (_Mag > 8)
					TTDebug.Message(string.Format("Error: Attempt to set Magazine to invalid number: {0}", _Mag.ToString("X1")));
			}
		}
		public byte Page { get; set; }
		public ushort SubPage
		{
			get { return _SubPage; }
			set
			{
				_SubPage = value;
				// Bit 7 is flagged because the subpage encoding carries only bits 4-6 of this
				// byte.
				if (_SubPage > 0x3F7F || (_SubPage & 0x80) == 0x80)
					TTDebug.Message(string.Format("Error: Attempt to set SubPage to invalid number: {0}", _SubPage.ToString("X4")));
			}
		}
		public TTMPS()
		{
			Mag = 8;
			Page = 0xFF;
			SubPage = 0x3F7F;
		}

		public override string ToString()
		{
			return Mag.ToString("X1") + Page.ToString("X2") + '/' + SubPage.ToString("X4");
		}
	}

	public class TTMPSI : TTMPS
	{
		public int Instance { get; set; }

		public TTMPSI()
		{
			Instance = 0;
		}

		public override string ToString()
		{
			return Mag.ToString("X1") + Page.ToString("X2") + '/' + SubPage.ToString("X4") + '#' +
				(Instance > 9999 ? Instance.ToString("D8") : Instance.ToString("D4"));
		}
	}

	public class TTData
	{
		/// <summary>
		/// HasPacket is checked first, so the indexing callers never touch a missing row.
		/// </summary>
		private bool Bounds(byte xColumn, byte yPacket) => HasPacket(yPacket) && yPacket < 32 && xColumn < 40;

		public bool HasPacket(byte yPacket)
		{
			return _Datum.ContainsKey(yPacket);
		}

		private readonly System.Collections.Generic.SortedList<byte, byte[]> _Datum =
			new System.Collections.Generic.SortedList<byte, byte[]>();
		public System.Collections.Generic.IList<byte> Keys()
		{
			return _Datum.Keys;
		}

		/// <summary>
		/// Reads and writes columns 0 and 37 of packet 27 as a pair; the setter needs at least two
		/// elements.
		/// </summary>
		public byte[] DCLC
		{
			get { return new[] { Get(0, 27), Get(37, 27) }; }
			set { Set(0, 27, value[0]); Set(37, 27, value[1]); }
		}

		public void Add(byte yPacket, byte[] bIn)
		{
			// A duplicate is rejected rather than replaced, and the caller's array itself is kept,
			// so later changes to it show through.
			if (!HasPacket(yPacket) && bIn.Length == 40)
				_Datum[yPacket] = bIn;
			else
				TTDebug.Message("Warning: Rejected problematic packet input. (Likely not 40 bytes).");
		}
		public void Add(byte yPacket)
		{
			if (!HasPacket(yPacket))
			{
				byte[] bTemp;
				// A new header row keeps its first 8 columns zero and fills the rest with spaces;
				// rows 1 to 24 are all spaces, and higher rows are zeros.
				if (yPacket == 0)
					bTemp = new byte[]
					{
						0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
						0x20,0x20,0x20,0x20,0x20,0x20,0x20,0x20,
						0x20,0x20,0x20,0x20,0x20,0x20,0x20,0x20,
						0x20,0x20,0x20,0x20,0x20,0x20,0x20,0x20,
						0x20,0x20,0x20,0x20,0x20,0x20,0x20,0x20,
					};
				else if (yPacket < 0x19)
					bTemp = new byte[]
					{
						0x20,0x20,0x20,0x20,0x20,0x20,0x20,0x20,
						0x20,0x20,0x20,0x20,0x20,0x20,0x20,0x20,
						0x20,0x20,0x20,0x20,0x20,0x20,0x20,0x20,
						0x20,0x20,0x20,0x20,0x20,0x20,0x20,0x20,
						0x20,0x20,0x20,0x20,0x20,0x20,0x20,0x20,
					};
				else
					bTemp = new byte[40];
				_Datum.Add(yPacket, bTemp);
			}
		}
		public void Remove(byte yPacket)
		{
			if (HasPacket(yPacket))
				_Datum.Remove(yPacket);
		}
		public void Set(byte xColumn, byte yPacket, byte bIn)
		{
			if (yPacket < 32 && xColumn < 40)
			{
				Add(yPacket);
				_Datum[yPacket][xColumn] = bIn;
				// Writing a space can empty a row. The scan uses Get, which ignores bit 7, and
				// removes the row when all 40 columns are spaces. A header row keeps its zero
				// columns, so it is not removed this way.
				if (bIn == 32 && TTSettings.DiscardEmptyPackets)
				{
					bool bDiscard = true;
					for (byte i = 0; i < 40; i++)
						if (Get(i, yPacket) != 32)
						{
							bDiscard = false;
							break;
						}
					if (bDiscard)
						Remove(yPacket);
				}
			}
		}
		public void Set(TTXY xyIn, byte bIn)
		{
			Set(xyIn.Column, xyIn.Packet, bIn);
		}

		public byte Get(byte xColumn, byte yPacket)
		{
			if (Bounds(xColumn, yPacket))
				return (byte)(_Datum[yPacket][xColumn] & 0x7F);
			// A missing row reads as spaces for rows up to 24, except for the header's first 8
			// columns, and as 0 elsewhere, matching the templates in Add.
			if (yPacket <= 24)
				if (yPacket != 0 || xColumn >= 8)
				{
					return 32;
				}
			return 0;
		}
		public byte Get(TTXY xyIn)
		{
			return Get(xyIn.Column, xyIn.Packet);
		}

		public byte Raw(byte xColumn, byte yPacket)
		{
			if (Bounds(xColumn, yPacket))
				return _Datum[yPacket][xColumn];
			if (yPacket <= 24)
				if (yPacket != 0 || xColumn >= 8)
					return 32;
			return 0;
		}
		public byte Raw(TTXY xyIn)
		{
			return Raw(xyIn.Column, xyIn.Packet);
		}

		public byte WithParity(byte xColumn, byte yPacket)
		{
			if (Bounds(xColumn, yPacket))
				return TTEncoding.Parity(_Datum[yPacket][xColumn]);
			// Unlike the defaults in Get and Raw, this one also covers row 25.
			if (yPacket <= 25)
				if (yPacket != 0 || xColumn >= 8)
					return 32;
			return 0;
		}
		public bool ValidParity(byte xColumn, byte yPacket)
		{
			return Bounds(xColumn, yPacket) && TTEncoding.ValidParity(_Datum[yPacket][xColumn]);
		}
	}

	public class TTFastText
	{
		public TTMPS[] Link = new[] { new TTMPS(), new TTMPS(), new TTMPS(), new TTMPS(), new TTMPS(), new TTMPS() };
	}
}
