namespace TeletextMeddler
{
    /// <summary>
    /// The national option subset chosen by the page header's bits C12-C14.
    /// </summary>
    public enum Lang
    {
        English,
        German,
        Swedish,
        Italian,
        French,
        Spanish,
        Czech,
        Arabic
    }

    /// <summary>
    /// What the CTRL copy and paste keys act on; F12 steps through them in this order.
    /// </summary>
    public enum ClipBehaviour
    {
        External,
        Internal,
        FastText,
        CFlags
    }
}
