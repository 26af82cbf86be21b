using System;
using System.Drawing;
using System.Windows.Forms;

namespace NordaVex.Zip
{
    /// <summary>
    /// Gauge of the zip jobs, shown in Meg/FProgressBar: a bar filled to Value percent, the
    /// percentage written in its middle.
    /// </summary>
    public class BRIDATOProgressBar : Control
    {
        private float _Value;
        private BorderStyle _BorderStyle = BorderStyle.None;

        public BRIDATOProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Percentage from 0 to 100; a value outside is held at the nearest bound.
        /// </summary>
        public float Value
        {
            get { return _Value; }
            set
            {
                _Value = Math.Max(0F, Math.Min(100F, value));
                Invalidate();
            }
        }

        public BorderStyle BorderStyle
        {
            get { return _BorderStyle; }
            set
            {
                _BorderStyle = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            using (SolidBrush pinceau = new SolidBrush(ForeColor))
            {
                e.Graphics.FillRectangle(pinceau, 0, 0, Width * _Value / 100F, Height);
            }
            if (_BorderStyle != BorderStyle.None)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
            TextRenderer.DrawText(e.Graphics, Math.Round(_Value) + " %", Font, ClientRectangle, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            base.OnPaint(e);
        }
    }
}
