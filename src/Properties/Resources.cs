using System.Drawing;

namespace TeletextMeddler.Properties
{
    /// <summary>
    /// The program's embedded art. CS.png, the character-set sheet, is a blank placeholder: the
    /// original art is missing (see README.md).
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap CS =>
            new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("TeletextMeddler.Properties.CS.png"));
    }
}
