/*
 * Drives a real Main window over the four-page capture from WindowTest. It presses the window's
 * buttons, menu items and text cursor as a user would, then reads back the address, title, status
 * bar, page bytes and drawn pixels. Each test gets a fresh window and file, and Dispose deletes
 * the file.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TeletextMeddler;
using Xunit;

public class MainWindowTests : WindowTest
{
    public MainWindowTests() : base(T42.FourPages()) { }

    [Fact]
    public void OpeningShowsTheFirstPageAndNamesTheFile()
    {
        Assert.Equal("100/0000", Address);
        Assert.EndsWith("[" + System.IO.Path.GetFileName(File) + "]", Win.Text);
        Assert.Equal("Pages: 4", TTUI.SBPages.Text);
        Assert.True(TTUI.ABMag.Enabled);
    }

    [Fact]
    public void NextAndBackStepAcrossSubpagePageAndMagazine()
    {
        // Next steps through subpages first, then pages, then magazines, and disables itself on
        // the last page.
        TTUI.ABNext.PerformClick();
        Assert.Equal("100/0001", Address);
        TTUI.ABNext.PerformClick();
        Assert.Equal("101/0000", Address);
        TTUI.ABNext.PerformClick();
        Assert.Equal("200/0000", Address);
        Assert.False(TTUI.ABNext.Enabled);
        TTUI.ABBack.PerformClick();
        Assert.Equal("101/0000", Address);
        TTUI.ABBack.PerformClick();
        Assert.Equal("100/0001", Address);
        // Choosing the second magazine entry jumps straight to that magazine's first page.
        TTUI.ABMag.SelectedIndex = 1;
        Assert.Equal("200/0000", Address);
        Win.AddressBar.Clear();
        Win.AddressBar.Reset();
        Assert.Equal("100/0000", Address);
    }

    [Fact]
    public void TypingWritesTheParityCodedByteAndMarksTheTitle()
    {
        // Cells are 12 pixels square, so Click lands 3 pixels inside column 10 of row 3.
        Click(10, 3);
        Win.TextCursor.Input(new KeyPressEventArgs('A'));
        Win.TextCursor.Input(new KeyPressEventArgs('\r'));
        // The stored byte is the odd-parity code of 'A', not the plain character.
        Assert.Equal(0xC1, Shown.Data.Raw(10, 3));
        Assert.Equal(0x20, Shown.Data.Raw(11, 3));
        Assert.EndsWith("*", Win.Text);
    }

    [Fact]
    public void SaveWritesTheEditAndClearsTheMark()
    {
        Click(0, 1);
        Win.TextCursor.Input(new KeyPressEventArgs('Q'));
        Win.SaveFile();
        Assert.False(Win.FileMgr.Modified);
        Assert.False(Win.Text.EndsWith("*"));
        var b = new TTBinder();
        b.Load(File);
        Assert.Equal(4, b.Count);
        Assert.Equal((byte)'Q', b.Keys(1, 0, 0)[0].Data.Get(0, 1));
    }

    [Fact]
    public void CopyRowPastesOntoTheSameRowOfAnotherPage()
    {
        // The clicked column does not matter, because Copy takes the whole of row 1.
        Click(4, 1);
        Assert.False(TTUI.MSRPaste.Enabled);
        TTUI.MSRCopy.PerformClick();
        Assert.True(TTUI.MSRPaste.Enabled);
        TTUI.ABNext.PerformClick();
        TTUI.ABNext.PerformClick();
        Assert.Equal((byte)'1', Shown.Data.Get(3, 1));
        TTUI.MSRPaste.PerformClick();
        // Row 1 read "P101" before, so getting "P100/0" shows that the whole copied row replaced
        // it.
        Assert.Equal("P100/0", string.Concat(new[] { 0, 1, 2, 3, 4, 5 }.Select(i => (char)Shown.Data.Get((byte)i, 1))));
        Assert.EndsWith("*", Win.Text);
    }

    [Fact]
    public void ViewerDrawsTheBackgroundThatASpacingAttributeSets()
    {
        // 0x01 at column 0 selects red, 0x1D at column 1 starts a background in that colour, and
        // 0x1C at column 3 returns it to black.
        Click(0, 2);
        Win.TextCursor.Set(0x01);
        Click(1, 2);
        Win.TextCursor.Set(0x1D);
        Click(3, 2);
        Win.TextCursor.Set(0x1C);
        var bView = (Bitmap)((PictureBox)TTUI.Cursor.Parent).Image;
        // Pixels are sampled 5 pixels into each cell. The new background takes effect on the 0x1D
        // and 0x1C cells themselves, while the 0x01 cell stays black.
        Assert.Equal(Color.Black.ToArgb(), bView.GetPixel(12 * 0 + 5, 12 * 2 + 5).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), bView.GetPixel(12 * 1 + 5, 12 * 2 + 5).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), bView.GetPixel(12 * 2 + 5, 12 * 2 + 5).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), bView.GetPixel(12 * 3 + 5, 12 * 2 + 5).ToArgb());
    }
}
