/*
 * Runs the window's page-level commands on the four-page capture: new, renumber and delete, header
 * control flags and language, packet 27 links and CRC, and the right-click code list. CRCToolTests
 * opens its own capture of three copies of one page to check CRC harmonizing and the brute-force
 * search. Most edits are also checked for the "*" title mark.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TeletextMeddler;
using Xunit;

public class PageCommandTests : WindowTest
{
    public PageCommandTests() : base(T42.FourPages()) { }

    [Fact]
    public void NewPageIsShownAndCounted()
    {
        Win.NewPage(new TTMPS { Mag = 3, Page = 0x45, SubPage = 0x0002 });
        Assert.Equal("345/0002", Address);
        Assert.Equal(5, Win.Binder.Count);
        Assert.Equal("Pages: 5", TTUI.SBPages.Text);
        Assert.Equal(new byte[] { 1, 2, 3 }, Win.Binder.Keys());
        Assert.EndsWith("*", Win.Text);
    }

    [Fact]
    public void RenumberMovesThePageToTheLastInstanceOfItsNewAddress()
    {
        TTPage pMoved = Shown;
        // 101/0000 already has one instance, so the moved page is appended as instance 1. It stays
        // the same object and remains shown.
        Win.RenumberPage(new TTMPS { Mag = 1, Page = 0x01, SubPage = 0 });
        Assert.Same(pMoved, Shown);
        Assert.Equal("101/0000", Address);
        Assert.Same(pMoved, Win.Binder.Keys(1, 1, 0)[1]);
        Assert.Equal(1, TTUI.ABInst.SelectedIndex);
        Assert.Equal(new ushort[] { 1 }, Win.Binder.Keys(1, 0));
        Assert.Equal(0x01, pMoved.Data.Raw(0, 0));
        Assert.Equal(4, Win.Binder.Count);
    }

    [Fact]
    public void DeleteKeyRemovesTheShownPageAndKeepsTheOthers()
    {
        // Deleting the shown 100/0001 drops back to 100/0000 and leaves the other three pages.
        TTUI.ABNext.PerformClick();
        Win.TextCursor.Command(Keys.Delete);
        Assert.Equal(3, Win.Binder.Count);
        Assert.Equal("Pages: 3", TTUI.SBPages.Text);
        Assert.Equal(new ushort[] { 0 }, Win.Binder.Keys(1, 0));
        Assert.Equal(new byte[] { 0, 1 }, Win.Binder.Keys(1));
        Assert.Equal("100/0000", Address);
    }

    [Fact]
    public void ControlFlagRewritesTheHeader()
    {
        // Item 0 of the flag list maps to Control[3] and sets bit 3 of header column 3. Item 7
        // sets bit 0 of column 7.
        TTUI.CFlags.SetItemChecked(0, true);
        Assert.True(Shown.Control[3]);
        Assert.Equal(0x08, Shown.Data.Raw(3, 0));
        TTUI.CFlags.SetItemChecked(7, true);
        Assert.Equal(0x01, Shown.Data.Raw(7, 0));
        Assert.EndsWith("*", Win.Text);
        // Leaving and returning reloads the checkboxes from the page, so item 0 is still checked
        // and item 1, never set, is not.
        TTUI.ABNext.PerformClick();
        TTUI.ABBack.PerformClick();
        Assert.True(TTUI.CFlags.GetItemChecked(0));
        Assert.False(TTUI.CFlags.GetItemChecked(1));
    }

    [Fact]
    public void LanguageChoiceSetsTheNationalBits()
    {
        // Lang values double as list indexes. German leaves only 0x08 in column 7, so the earlier
        // French bits are replaced, not added to.
        TTUI.CLang.SelectedIndex = (int)Lang.French;
        Assert.Equal(Lang.French, Shown.Language);
        Assert.Equal(0x02, Shown.Data.Raw(7, 0));
        TTUI.CLang.SelectedIndex = (int)Lang.German;
        Assert.Equal(0x08, Shown.Data.Raw(7, 0));
        Assert.EndsWith("*", Win.Text);
    }

    [Fact]
    public void FastTextEditorResultLandsInPacket27()
    {
        // The dialog reads the page's links and DCLC bytes but writes its result into ftOut.
        // SetFastText then codes ftOut into packet 27.
        var ftOut = new TTFastText();
        byte[] bDCLC = Shown.Data.DCLC;
        using (var fEdit = new FTEditor(Shown.FastText, ftOut, bDCLC))
        {
            fEdit.Show();
            fEdit.Controls["TBRPage"].Text = "55";
            fEdit.Controls["TBISPage"].Text = "0102";
            ((ComboBox)fEdit.Controls["CGMag"]).SelectedIndex = 2;
            ((Button)fEdit.Controls["BOK"]).PerformClick();
            Assert.Equal(DialogResult.OK, fEdit.DialogResult);
        }
        Win.SetFastText(ftOut, bDCLC);
        Assert.True(Shown.Data.HasPacket(27));
        // The links are cleared and reread from packet 27. The asserts therefore check what was
        // coded, not the object just passed in.
        Shown.FastText = new TTFastText();
        Shown.ExtractFastText();
        Assert.Equal("855/3F7F", Shown.FastText.Link[0].ToString());
        Assert.Equal("3FF/3F7F", Shown.FastText.Link[1].ToString());
        Assert.Equal("8FF/0102", Shown.FastText.Link[5].ToString());
        Assert.Equal("855", TTUI.FTPage[0].Text);
    }

    [Fact]
    public void PastedX27ShowsItsLinksAtOnce()
    {
        var ftLinks = new TTFastText();
        ftLinks.Link[0] = new TTMPS { Mag = 1, Page = 0x23, SubPage = 0x0004 };
        // The links are set directly on 100/0000, copied as packet 27 and pasted onto 100/0001.
        // Its link boxes must update without the page being reselected.
        Shown.SetFastText(ftLinks);
        TTUI.M27Copy.PerformClick();
        TTUI.ABNext.PerformClick();
        TTUI.M27Paste.PerformClick();
        Assert.Equal("123", TTUI.FTPage[0].Text);
        Assert.Equal("0004", TTUI.FTSPage[0].Text);
    }

    [Fact]
    public void BadHexInTheCRCBoxChangesNothing()
    {
        // A non-hex CRC must be refused before anything changes: no CRC, no packet 27 and no
        // modified flag, only a red box.
        TTUI.TBCRC.Text = "XYZ";
        TTUI.MSet[1].PerformClick();
        Assert.Equal(0, Shown.CRC);
        Assert.False(Shown.Data.HasPacket(27));
        Assert.Equal(Color.Red, TTUI.TBCRC.BackColor);
        Assert.False(Win.FileMgr.Modified);
        TTUI.TBCRC.Text = "BEEF";
        TTUI.MSet[1].PerformClick();
        Assert.Equal(0xBEEF, Shown.CRC);
        Assert.Equal("CRC: BEEF", TTUI.SBPageCRC.Text);
    }

    [Fact]
    public void RightClickListSetsTheChosenCode()
    {
        Click(2, 1);
        Win.TextCursor.Menu();
        // Each item's text is the hex code it writes, so "2F" must store 0x2F at column 2 of row
        // 1.
        ToolStripItem tsItem = TTUI.RClick.Items.Cast<ToolStripItem>().First(i => i.Text == "2F");
        // Mono's PerformClick skips the menu's ItemClicked, which a real click raises.
        typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(TTUI.RClick, new object[] { new ToolStripItemClickedEventArgs(tsItem) });
        Assert.Equal(0x2F, Shown.Data.Raw(2, 1));
    }
}

public class CRCToolTests : WindowTest
{
    /// <summary>
    /// Three instances of 100/0000 have identical text but CRCs 1111, 2222 and 2222. That gives one
    /// address with two CRC candidates.
    /// </summary>
    public CRCToolTests() : base(T42.Write(
        T42.Header(1, 0x00, 0), T42.Row(1, 1, "SAME"), T42.X27(1, 0x1111),
        T42.Header(1, 0x00, 0), T42.Row(1, 1, "SAME"), T42.X27(1, 0x2222),
        T42.Header(1, 0x00, 0), T42.Row(1, 1, "SAME"), T42.X27(1, 0x2222))) { }

    [Fact]
    public void HarmonizePicksTheMajorityCRC()
    {
        Assert.Equal("CRCs: 1", TTUI.SBCRCsLoaded.Text);
        // CRCTree is indexed by magazine, page, subpage and CRC, and counts instances, so 2222 has
        // two. The tree view lists the two distinct CRCs.
        Assert.Equal(2, Win.Binder.CRCTree[1][0][0][0x2222]);
        Assert.Equal(2, TTUI.SBTree.Items.Count);
        Click(0, 1);
        // F6 sets the shown page's CRC to 2222, the value most instances carry.
        Win.TextCursor.Command(Keys.F6);
        Assert.Equal(0x2222, Shown.CRC);
        Assert.Equal("CRC: 2222", TTUI.SBPageCRC.Text);
        Assert.Equal("2222", TTUI.TBCRC.Text);
        Assert.EndsWith("*", Win.Text);
    }

    [Fact]
    public void BruteFindsTheOneChangedCharacter()
    {
        // After storing the page's own computed CRC, one character of "SAME" is changed from 'M'
        // to 'X'. BruteMatches must offer restoring 'M' and never offer the value a cell already
        // holds.
        Shown.CRC = Shown.CalcCRC;
        Shown.Data.Set(2, 1, TTEncoding.Parity((byte)'X'));
        var lMatch = Win.Viewer.BruteMatches();
        Assert.Contains(new TTXYD { X = 2, Y = 1, Value = (byte)'M' }, lMatch);
        Assert.All(lMatch, m => Assert.NotEqual(m.Value, Shown.Data.Get(m.X, m.Y)));
    }
}
