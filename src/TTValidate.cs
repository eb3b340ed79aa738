using System.Globalization;

namespace TeletextMeddler
{
    /// <summary>
    /// Checks the hex text of an address or code box; the ref value changes only when it is valid.
    /// </summary>
    public static class TTValidate
    {
        internal static bool Hex(string sIn, int iDigits, out int iOut)
        {
            iOut = 0;
            return !string.IsNullOrEmpty(sIn) && sIn.Length <= iDigits &&
                   int.TryParse(sIn, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out iOut);
        }

        public static bool Page(string sIn, ref byte bOut)
        {
            if (!Hex(sIn, 2, out int iVal))
                return false;
            bOut = (byte)iVal;
            return true;
        }

        public static bool SubPage(string sIn, ref ushort uOut)
        {
            if (!Hex(sIn, 4, out int iVal) || iVal > 0x3F7F || (iVal & 0x80) == 0x80)
                return false;
            uOut = (ushort)iVal;
            return true;
        }

        public static bool Code(string sIn, ref byte bOut)
        {
            if (!Hex(sIn, 1, out int iVal))
                return false;
            bOut = (byte)iVal;
            return true;
        }
    }
}
