/*
 * Loads a capture written by the T42 helper into a TTBinder, queries it through the Keys overloads
 * and saves it back. It also runs the static Hamming, parity, hex-validation and code-page helpers
 * against known values, with no window involved. Each test builds its own input.
 */
using System.IO;
using System.Linq;
using TeletextMeddler;
using Xunit;

public class CodingTests
{
    [Fact]
    public void LoadGivesThePagesWrittenAndSaveWritesThemBackByteForByte()
    {
        // There are two instances of 100/0000 with the same CRC. One page is in magazine 8, which
        // Packet codes as 0 because it keeps only mag & 7.
        string sFile = T42.Write(
            T42.Header(1, 0x00, 0), T42.Row(1, 1, "ONE"), T42.X27(1, 0x1234),
            T42.Header(1, 0x00, 0), T42.Row(1, 1, "TWO"), T42.X27(1, 0x1234),
            T42.Header(1, 0x23, 0x0102), T42.Row(1, 5, "THREE"), T42.X27(1, 0),
            T42.Header(8, 0x99, 0x3F7F), T42.Row(8, 24, "FOUR"), T42.X27(8, 0xFFFF));
        var b = new TTBinder();
        b.Load(sFile);

        Assert.Equal(4, b.Count);
        // Keys with no arguments lists magazines, and the page written with address bits 0 comes
        // back as 8.
        Assert.Equal(new byte[] { 1, 8 }, b.Keys());
        Assert.Equal(new byte[] { 0x00, 0x23 }, b.Keys(1));
        Assert.Equal(new ushort[] { 0x0102 }, b.Keys(1, 0x23));
        Assert.Equal(new ushort[] { 0x3F7F }, b.Keys(8, 0x99));
        // Duplicate addresses stay separate instances in load order, so index 1 is the "TWO" page.
        Assert.Equal(2, b.Keys(1, 0, 0).Count);
        Assert.Equal(0x1234, b.Keys(1, 0, 0)[1].CRC);
        Assert.Equal((byte)'T', b.Keys(1, 0, 0)[1].Data.Get(0, 1));

        string sOut = sFile + ".out";
        Assert.True(b.Save(sOut));
        // Equal bytes mean Save keeps page order, duplicates and packet 27 exactly as loaded.
        Assert.Equal(File.ReadAllBytes(sFile), File.ReadAllBytes(sOut));
        File.Delete(sFile);
        File.Delete(sOut);
    }

    [Fact]
    public void HammingCorrectsOneFlippedBitAndRefusesTwo()
    {
        for (byte d = 0; d < 16; d++)
        {
            Assert.Equal(T42.Ham[d], TTEncoding.HEnc(d));
            Assert.Equal(d, TTEncoding.HDec(T42.Ham[d]));
            for (int i = 0; i < 8; i++)
            {
                // Shift binds tighter than ^, so this flips only bit i, and every single-bit error
                // must still decode to d.
                Assert.Equal(d, TTEncoding.HDec((byte)(T42.Ham[d] ^ 1 << i)));
                // % binds tighter than <<, so the second flip is bit (i + 1) % 8, and i = 7 pairs
                // bits 7 and 0. Two errors give 0xFF, not a wrong nibble.
                Assert.Equal(0xFF, TTEncoding.HDec((byte)(T42.Ham[d] ^ 1 << i ^ 1 << (i + 1) % 8)));
            }
        }
    }

    [Fact]
    public void ParityIsOdd()
    {
        // 'A' (0x41) has two set bits, so bit 7 is added to make the count odd. 0xC3 already has
        // three in its low seven bits, so bit 7 is cleared.
        Assert.Equal(0xC1, TTEncoding.Parity((byte)'A'));
        Assert.Equal(0x43, TTEncoding.Parity(0xC3));
        Assert.True(TTEncoding.ValidParity(0xC1));
        Assert.False(TTEncoding.ValidParity(0x41));
    }

    [Fact]
    public void ValidateTakesGoodHexAndRefusesEmptyOrOutOfRange()
    {
        byte b = 7;
        ushort u = 9;
        Assert.True(TTValidate.Page("1a", ref b));
        Assert.Equal(0x1A, b);
        Assert.False(TTValidate.Page("", ref b));
        // Failed calls leave b at its earlier 0x1A.
        Assert.False(TTValidate.Page("100", ref b));
        Assert.Equal(0x1A, b);
        Assert.True(TTValidate.SubPage("3F7F", ref u));
        Assert.Equal(0x3F7F, u);
        // The header writer codes the subpage as 4, 3, 4 and 2 bit fields, so the top is 3F7F.
        // 3F80 and 0080 overflow the 3-bit field.
        Assert.False(TTValidate.SubPage("3F80", ref u));
        Assert.False(TTValidate.SubPage("0080", ref u));
        Assert.False(TTValidate.SubPage("G", ref u));
        Assert.Equal(0x3F7F, u);
        Assert.True(TTValidate.Code("F", ref b));
        Assert.False(TTValidate.Code("10", ref b));
        Assert.Equal(0x0F, b);
    }

    [Fact]
    public void CodePageFindsNationalCharactersAndRefusesControlCharacters()
    {
        Assert.Equal(0x23, TTCodePage.Code(Lang.English, '£'));
        Assert.Equal(0x5F, TTCodePage.Code(Lang.English, '#'));
        Assert.Equal(0x5B, TTCodePage.Code(Lang.German, 'Ä'));
        // German puts Ä at 0x5B, so '[' has no code there and gives 0xFF.
        Assert.Equal(0xFF, TTCodePage.Code(Lang.German, '['));
        Assert.Equal(0x5B, TTCodePage.Code(Lang.Arabic, '['));
        Assert.Equal(0x41, TTCodePage.Code(Lang.French, 'A'));
        Assert.Equal(0xFF, TTCodePage.Code(Lang.English, '\r'));
        Assert.Equal(0xFF, TTCodePage.Code(Lang.English, '\b'));
        Assert.Equal(0xFF, TTCodePage.Code(Lang.English, '\x7F'));
    }
}
