/*
 * Holds a shared Sheets enum and one bitmap built from the CS resource.
 */
using System.Drawing;
using TeletextMeddler.Properties;

namespace TeletextMeddler
{
    public static class TTG
    {
        public enum Sheets { Tx, GC, GS, DTxU, DGCU, DGSU, DTxL, DGCL, DGSL }
        public static Bitmap bCS = new Bitmap(Resources.CS);
    }
}
