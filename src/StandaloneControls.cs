/*
 * Two self-drawn WinForms controls: a two-pixel etched separator, and a tool strip label whose
 * preferred width grows to fill the strip's leftover space.
 */
using System.Drawing;
using System.Windows.Forms;

public class DividingLine : Control
{
    public DividingLine()
    {
        Height = 2;
        Width = 174;
        TabStop = false;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Graphics G = e.Graphics;

        using (var penDark = new Pen(SystemColors.ControlDark, 1))
        using (var penLight = new Pen(SystemColors.ControlLightLight, 1))
        {
            // A dark row above a light row gives a sunken groove across the full width.
            G.DrawLine(penDark, 0, 0, Width, 0);
            G.DrawLine(penLight, 0, 1, Width, 1);
        }
    }
}

public class ToolStripSpring : ToolStripLabel
{
    /// <summary>
    /// Automatically adjusts the width of this.
    /// </summary>
    public override Size GetPreferredSize(Size constrainingSize)
    {
        Size size = base.GetPreferredSize(constrainingSize);
        if (this.Owner != null)
        {
            // E.g. display width 500, other items 120 and 80, left padding 2 gives 298, which is
            // used only if wider than the base size.
            int width = this.Owner.DisplayRectangle.Width;
            foreach (ToolStripItem item in this.Owner.Items)
                if (item != this)
                    width -= item.Width;
            width -= this.Owner.Padding.Left;

            if (width > size.Width)
                size.Width = width;
        }
        return size;
    }
}
