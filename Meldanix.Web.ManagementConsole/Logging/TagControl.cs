/*
 * A label drawn as a rounded tag with a small gray glyph at its right edge; clicking within 20
 * pixels of that edge removes the tag from its parent. Hovering switches the fill to the system
 * highlight color until the mouse leaves, and each change repaints. The preferred size is widened
 * to leave room for the glyph and the border.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.Logging
{
    public class TagControl : Label
    {
        private bool _highlightControl = false;

        private System.ComponentModel.IContainer components = null;

        public TagControl() 
        {
            TagBackgroundColor = SystemColors.ButtonFace;
            AutoSize = true;
            TextAlign = ContentAlignment.MiddleLeft;
            Padding = new Padding(0, 0, 0, 0);
            Margin = new Padding(1, 1, 1, 1);

            InitializeComponent();
        }

        public Color TagBackgroundColor { get; set; }

        public override Size GetPreferredSize(Size proposedSize)
        {
            proposedSize = base.GetPreferredSize(proposedSize);

            // Adds both margins plus 13 pixels of width and 3 of height to the base text size. For
            // example, base 40×15 with a margin of 1 on each side gives 55×20, and the extra width
            // holds the glyph.
            return new Size(proposedSize.Width + Margin.Left + Margin.Right + 10 + 3,
                proposedSize.Height + Margin.Top + Margin.Bottom + 3);
                          
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            _highlightControl = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _highlightControl = false;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // The 20-pixel zone at the right edge covers the glyph and clicks elsewhere do
            // nothing; base.OnMouseClick is not called, so MouseClick handlers are not raised.
            if (e.X >= ClientRectangle.Width - 20)
            {
                // Focus moves to the parent first, because Parent becomes null once the tag is
                // removed.
                Parent.Focus();
                Parent.Controls.Remove(this);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color borderColor = SystemColors.ButtonShadow;
            Color backgroundColor = _highlightControl ? SystemColors.Highlight : TagBackgroundColor;

            using (var borderPen = new Pen(borderColor, 1))
            {
                // The path is inset by Padding and shrunk by one pixel so the 1-pixel border stays
                // inside the client area.
                using (GraphicsPath path = MakeRoundedRectPath(Padding.Left, Padding.Top,
                    Width - Padding.Right - Padding.Left - 1, Height - Padding.Top - Padding.Bottom - 1))
                {
                    using (Brush b = new SolidBrush(backgroundColor))
                    {
                        e.Graphics.FillPath(b, path);
                        e.Graphics.DrawPath(borderPen, path);
                    }
                }
            }

            String text = "r";
            int fontSize = 10;
            using (Font font = new Font("Webdings", fontSize))
            {
                // The glyph starts 17 pixels (1.7 × font size) left of the right edge, inside the
                // click zone, and its top sits at half the height minus 8.
                e.Graphics.DrawString(text,
                    font,
                    Brushes.Gray,
                    Width - 1.7f * fontSize,
                    Height / 2f - fontSize + 2
                    );
            }
            
            base.OnPaint(e);
        }

        private GraphicsPath MakeRoundedRectPath(float x, float y, float width, float height)
        {
            GraphicsPath path = new GraphicsPath();
            // Corner radius is height / 2.5 rounded down. A height of 20 gives 8, so each corner
            // arc spans a 16×16 box.
            float curve = (float)Math.Floor(height / 2.5);

            RectangleF rect = new RectangleF(x, y, width, height);
            path.AddArc(rect.X, rect.Y, 2 * curve, 2 * curve, 180, 90);
            path.AddLine(rect.X + curve, rect.Y, rect.Right - curve, rect.Y);

            path.AddArc(rect.Right - (2 * curve), rect.Y, 2 * curve, 2 * curve, 270, 90);
            path.AddLine(rect.Right, rect.Y + curve, rect.Right, rect.Bottom - curve);

            path.AddArc(rect.Right - (2 * curve), rect.Bottom - (2 * curve), 2 * curve, 2 * curve, 0, 90);
            path.AddLine(rect.Right - curve, rect.Bottom, rect.X + curve, rect.Bottom);

            path.AddArc(rect.X, rect.Bottom - (2 * curve), 2 * curve, 2 * curve, 90, 90);
            path.AddLine(rect.X, rect.Bottom - curve, rect.X, rect.Y + curve);

            path.CloseFigure();

            return path;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TagControl
            // 
            this.Name = "TagControl";
            this.Size = new System.Drawing.Size(331, 61);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
