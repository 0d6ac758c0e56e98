// Stand-in for the maker's framework: the newer designer controls and the rounded touch frame.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Extended;
using System.Windows.Forms;

namespace QuabeLor.Forms.NewForms.CommonControls
{
    public class CLabel : Label
    {
        public CLabel(IContainer c)
        {
            c.Add(this);
        }
    }

    public class CComboBox : ComboBox
    {
        public CComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public CComboBox(IContainer c) : this()
        {
            c.Add(this);
        }

        public bool AutoSort { get; set; }
        public bool CanHaveNull { get; set; }
        public bool ConstrutorVazio { get; set; }
        public bool DisableSearch { get; set; }
        public bool InListRefresh { get; set; }
        public string NullName { get; set; }

        /// <summary>The selected item as T, or default(T) when nothing (or no T) is selected.</summary>
        public T GetSelected<T>()
        {
            return SelectedItem is T ? (T)SelectedItem : default(T);
        }
    }

    public class CDateTime : DateTimePicker
    {
        public CDateTime()
        {
        }

        public CDateTime(IContainer c)
        {
            c.Add(this);
        }

        public bool NullToToday { get; set; }
    }
}

namespace QuabeLor.Forms.NewForms.ToutchInterface
{
    /// <summary>A panel framed by a rounded border of BorderTickness, filled with InnerBackColor.</summary>
    public class RoundFrame : Panel
    {
        float borderTickness = 1f;
        Color innerBackColor = SystemColors.Control;

        public RoundFrame()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public float BorderTickness
        {
            get { return borderTickness; }
            set { borderTickness = value; Invalidate(); }
        }

        public Color InnerBackColor
        {
            get { return innerBackColor; }
            set { innerBackColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int t = (int)Math.Ceiling(borderTickness);
            Rectangle r = new Rectangle(t / 2 + 1, t / 2 + 1, Width - t - 3, Height - t - 3);
            if (r.Width < 2 || r.Height < 2) return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            ExtendedGraphics g = new ExtendedGraphics(e.Graphics);
            using (Brush b = new SolidBrush(innerBackColor)) g.FillRoundRectangle(b, r.X, r.Y, r.Width, r.Height, 10);
            using (Pen p = new Pen(Color.FromArgb(85, 115, 145), borderTickness)) g.DrawRoundRectangle(p, r.X, r.Y, r.Width, r.Height, 10);
        }
    }
}
