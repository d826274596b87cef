using System;
using System.Windows.Forms;
using System.Drawing;

namespace DrasaVan.Mobile.EZCallContact_PPCWIN
{
    /// <summary>
    /// Get new position and size of control based on screen dpi.
    /// </summary>
    public struct CntlSz
    {
        // Screen width
        public int sWidth;

        // Form margin
        public int w20;

        // Small form
        public int w32;

        // Small button width
        public int w40;

        // Called phone width
        public int w50;

        // Resize image width
        public int w75;

        // Input control width
        public int w85;

        // Large form width
        public int w100;

        // Status form width
        public int w120;

        public int w135, w150, w180;

        public int sHeight;

        // List item height
        public int h16;

        // Input control height
        public int h20;

        public int h40, h32, h100, h120, h148, h180;

        // Screen dpi divided by default (96 dpi)
        public decimal dpiPer;

        public int m2, m4;

        // A half, a third and a quarter of the 240-pixel screen width
        public int sHalf, sThird, sQuarter;

        // Calculate new size and position based on 96dpi proportions
        public CntlSz(int scrnDpi, int scrnWidth, int scrnHeight)
        {
            // Decimal keeps ratios like 120/96 = 1.25 exact, so products such as 20 * 1.25 = 25
            // come out with no binary rounding error.
            dpiPer = (decimal)scrnDpi / 96;

            sWidth = scrnWidth;
            // Convert.ToInt16 rounds a half to the nearest even value, and it throws
            // OverflowException if the result falls outside the short range. At 120 dpi, w75 =
            // 93.75 rounds to 94.
            w20 = System.Convert.ToInt16(20 * dpiPer);     // Form margin
            w32 = System.Convert.ToInt16(32 * dpiPer);     // Small form
            w40 = System.Convert.ToInt16(40 * dpiPer);     // Small button width
            w50 = System.Convert.ToInt16(50 * dpiPer);     // Called phone width
            w75 = System.Convert.ToInt16(75 * dpiPer);     // Resize image width
            w85 = System.Convert.ToInt16(85 * dpiPer);     // Input control width
            w100 = System.Convert.ToInt16(100 * dpiPer);   // Large form width
            w120 = System.Convert.ToInt16(120 * dpiPer);   // Status form width
            w135 = System.Convert.ToInt16(135 * dpiPer);
            w150 = System.Convert.ToInt16(150 * dpiPer);
            w180 = System.Convert.ToInt16(180 * dpiPer);

            sHeight = scrnHeight;
            h16 = System.Convert.ToInt16(16 * dpiPer);     // List item height
            h20 = System.Convert.ToInt16(20 * dpiPer);     // Input control height
            h32 = System.Convert.ToInt16(32 * dpiPer);
            h40 = System.Convert.ToInt16(40 * dpiPer);
            h100 = System.Convert.ToInt16(100 * dpiPer);
            h120 = System.Convert.ToInt16(120 * dpiPer);
            h148 = System.Convert.ToInt16(148 * dpiPer);
            h180 = System.Convert.ToInt16(180 * dpiPer);

            // At 120 dpi, 2 * 1.25 = 2.5 rounds to 2, not 3, while 4 * 1.25 gives exactly 5.
            m2 = System.Convert.ToInt16(2 * dpiPer);
            m4 = System.Convert.ToInt16(4 * dpiPer);

            sHalf = System.Convert.ToInt16(120 * dpiPer);
            sThird = System.Convert.ToInt16(80 * dpiPer);
            sQuarter = System.Convert.ToInt16(60 * dpiPer);

        }

        // Return new size for control
        public int NewSize(int inSize)
        {
            // This uses the same rounding and overflow rule as the constructor, so a size outside
            // the short range throws rather than wrapping.
            return System.Convert.ToInt16(inSize * dpiPer);
        }

    }




    /// <summary>
    /// Custom button
    /// </summary>
    internal class CustBtn : System.Windows.Forms.Control
    {
        // Button phone number
        public string Number;

        // Button title
        public string Title;
        private bool bPushed;
        public System.Drawing.Color border;

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {

            System.Drawing.Graphics g = e.Graphics;
            System.Drawing.Pen p = new System.Drawing.Pen(border);
            System.Drawing.SolidBrush fText = new System.Drawing.SolidBrush(ForeColor);
            System.Drawing.SolidBrush fill = new System.Drawing.SolidBrush(BackColor);
            System.Drawing.Font fn = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Bold);

            System.Drawing.SizeF sT = g.MeasureString(Text, fn);

            // The pressed state swaps only the fill to white, so the border and text look the same
            // in both states.
            if (bPushed)
            {
                // The first brush is disposed before it is replaced, so it is not left undisposed.
                fill.Dispose();
                fill = new System.Drawing.SolidBrush(System.Drawing.Color.White);
            }

            // DrawRectangle covers width + 1 pixels, so subtracting 1 keeps the right and bottom
            // edges inside the control.
            g.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
            // The fill starts one pixel in and is two pixels smaller, so it leaves the border line
            // showing.
            g.FillRectangle(fill, 1, 1, Width - 2, Height - 2);
            // This centers the text using the size measured with the same font.
            g.DrawString(Text, fn, fText, (Width - sT.Width) / 2, (Height - sT.Height) / 2);

            fn.Dispose();
            p.Dispose();
            fText.Dispose();
            fill.Dispose();
            base.OnPaint(e);
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            bPushed = true;
            // Invalidate forces a repaint, so the pressed fill shows while the button is held.
            Invalidate();
        }
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            bPushed = false;
            Invalidate();
        }
    }
}
