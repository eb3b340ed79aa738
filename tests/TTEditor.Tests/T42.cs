using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TeletextMeddler;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Writes .t42 captures for the tests, with its own Hamming 8/4 and parity coding.
/// </summary>
public static class T42
{
    public static readonly byte[] Ham =
        { 0x15, 0x02, 0x49, 0x5E, 0x64, 0x73, 0x38, 0x2F, 0xD0, 0xC7, 0x8C, 0x9B, 0xA1, 0xB6, 0xFD, 0xEA };

    public static byte Par(int b) => (byte)(Convert.ToString(b & 0x7F, 2).Count(c => c == '1') % 2 == 1 ? b & 0x7F : b | 0x80);

    public static byte[] Packet(int mag, int num, byte[] data) =>
        new[] { Ham[(mag & 7) | (num & 1) << 3], Ham[num >> 1] }.Concat(data).ToArray();

    public static byte[] Header(int mag, int page, int sub, string text = "HEADER") =>
        Packet(mag, 0, new[] { page & 15, page >> 4, sub & 15, sub >> 4 & 7, sub >> 8 & 15, sub >> 12 & 3, 0, 0 }
            .Select(n => Ham[n]).Concat(text.PadRight(32).Select(c => Par(c))).ToArray());

    public static byte[] Row(int mag, int num, string text) =>
        Packet(mag, num, text.PadRight(40).Select(c => Par(c)).ToArray());

    // Packet 27 with every link at magazine 8, page FF, subpage 3F7F, and a CRC.
    public static byte[] X27(int mag, int crc) =>
        Packet(mag, 27, new[] { 0 }.Concat(Enumerable.Repeat(new[] { 15, 15, 15, 7 | (mag & 1) << 3, 15, 3 | (mag & 6) << 1 }, 6)
            .SelectMany(l => l)).Concat(new[] { 15 }).Select(n => Ham[n]).Concat(new[] { (byte)(crc >> 8), (byte)crc }).ToArray());

    public static string Write(params byte[][] packets)
    {
        string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".t42");
        File.WriteAllBytes(sFile, packets.SelectMany(p => p).ToArray());
        return sFile;
    }

    // Four pages: 100/0000, 100/0001, 101/0000, 200/0000, each with its address on row 1.
    public static string FourPages() => Write(
        Header(1, 0x00, 0), Row(1, 1, "P100/0"),
        Header(1, 0x00, 1), Row(1, 1, "P100/1"),
        Header(1, 0x01, 0), Row(1, 1, "P101"),
        Header(2, 0x00, 0), Row(2, 1, "P200"));
}

/// <summary>
/// A main window as the program builds it, shown, with a capture opened.
/// </summary>
public abstract class WindowTest : IDisposable
{
    protected readonly Main Win = new Main();
    protected readonly string File;

    protected WindowTest(string sFile)
    {
        File = sFile;
        Win.Show();
        Win.Open(File);
    }

    protected TTPage Shown => Win.Viewer.Page;

    protected string Address => Shown.ToString();

    // A left click on the viewer's cell at column x, row y.
    protected void Click(int x, int y) =>
        Win.TextCursor.ClickXY(new MouseEventArgs(MouseButtons.Left, 1, 12 * x + 3, 12 * y + 3, 0));

    public void Dispose()
    {
        Win.Dispose();
        System.IO.File.Delete(File);
    }
}
