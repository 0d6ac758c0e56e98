// Stand-in for the maker's framework: the common controls (touch buttons, labels, inputs,
// panels), the form translator and the framework's icons.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using QuabeLor.Multilanguage;

namespace QuabeLor.Forms.Common
{
    /// <summary>A touch button that paints its own face: background, Icone and Text, laid out by Formato.</summary>
    public class MioBotao : Button
    {
        public enum Formatos { Rectangular, Colorido, Icon, Icon_and_Text, IconeEsquerda, PosMediumGreen, SoTexto, Texto }
        public enum Tipos { Default, OK, Cancel }

        Formatos formato;
        Icon icone;
        bool pressed;

        public MioBotao()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Font = new Font("Arial", 9F, FontStyle.Bold);
        }

        public Formatos Formato
        {
            get { return formato; }
            set { formato = value; Invalidate(); }
        }

        public Icon Icone
        {
            get { return icone; }
            set { icone = value; Invalidate(); }
        }

        /// <summary>The permission the button needs; the sign-in stand-in grants every permission.</summary>
        public string CommandKey { get; set; }
        public bool CheckPermission { get; set; }
        public long CommandID { get; set; }
        public bool DefaultButton { get; set; }
        public bool Enabled2 { get; set; }
        public string Hash { get; set; }
        public string IconKey { get; set; }
        public bool IsTranslated { get; set; }
        public string ShortcutText { get; set; }
        public bool ShowShortcut { get; set; }
        public Tipos Tipo { get; set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = e.Button == MouseButtons.Left;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            Invalidate();
            base.OnEnabledChanged(e);
        }

        Color FaceColor()
        {
            if (BackColor != SystemColors.Control && BackColor.A == 255) return BackColor;
            switch (formato)
            {
                case Formatos.PosMediumGreen: return Color.FromArgb(150, 205, 150);
                case Formatos.SoTexto:
                case Formatos.Texto: return Color.FromArgb(225, 228, 232);
                default: return Color.FromArgb(190, 212, 238);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = ClientRectangle;
            if (r.Width < 2 || r.Height < 2) return;
            Color face = Enabled ? FaceColor() : Color.FromArgb(215, 215, 215);
            if (pressed) face = ControlPaint.Dark(face, 0.05f);
            using (Brush b = new LinearGradientBrush(r, ControlPaint.LightLight(face), face, LinearGradientMode.Vertical))
                g.FillRectangle(b, r);
            if (BackgroundImage != null) g.DrawImage(BackgroundImage, r);
            using (Pen p = new Pen(ControlPaint.Dark(face), Focused ? 2 : 1))
                g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);

            Rectangle text = Rectangle.Inflate(r, -3, -3);
            if (icone != null && formato != Formatos.SoTexto && formato != Formatos.Texto)
            {
                int s = Math.Max(8, Math.Min(32, Math.Min(r.Width, r.Height) / 2));
                Rectangle ir;
                if (formato == Formatos.IconeEsquerda || r.Width >= 2 * r.Height)
                {
                    ir = new Rectangle(r.X + 6, r.Y + (r.Height - s) / 2, s, s);
                    text = new Rectangle(ir.Right + 4, r.Y + 3, r.Right - ir.Right - 7, r.Height - 6);
                }
                else
                {
                    ir = new Rectangle(r.X + (r.Width - s) / 2, r.Y + 5, s, s);
                    text = new Rectangle(r.X + 2, ir.Bottom + 2, r.Width - 4, r.Bottom - ir.Bottom - 4);
                }
                if (Enabled) g.DrawIcon(icone, ir);
                else using (Bitmap bmp = new Bitmap(icone.ToBitmap(), ir.Size)) ControlPaint.DrawImageDisabled(g, bmp, ir.X, ir.Y, face);
            }
            using (StringFormat sf = new StringFormat())
            using (Brush fore = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.EllipsisWord;
                g.DrawString(Text, Font, fore, text, sf);
            }
        }
    }

    /// <summary>A page button: its Image (or BackColor) with the text over it.</summary>
    public class MioBotaoPOS : Button
    {
        public MioBotaoPOS()
        {
            Font = new Font("Arial", 10F, FontStyle.Bold);
            ImageAlign = ContentAlignment.MiddleCenter;
            TextAlign = ContentAlignment.BottomCenter;
        }
    }

    public class MioLabel : Label
    {
    }

    public class MioTextBox : TextBox
    {
    }

    public class MioDateTimePicker : DateTimePicker
    {
    }

    public class MioRadioButton : RadioButton
    {
    }

    public class MioCheckBox : CheckBox
    {
    }

    public class MioComboBox : ComboBox
    {
        object bindTarget;
        PropertyInfo bindProperty;
        int showing;

        public MioComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Lists items (showing displayMember) and ties the selected valueMember to
        /// target.targetProperty both ways: the combo shows the property's value, and a choice
        /// writes it back. A null target only fills the list.
        /// </summary>
        public void DataBind(object target, string targetProperty, object items, string displayMember, string valueMember)
        {
            bindTarget = target;
            bindProperty = target == null ? null : target.GetType().GetProperty(targetProperty);
            showing++;
            DisplayMember = displayMember;
            ValueMember = valueMember;
            DataSource = items;
            showing--;
            ShowBoundValue();
        }

        void ShowBoundValue()
        {
            if (bindProperty == null || DataSource == null) return;
            showing++;
            object v = bindProperty.GetValue(bindTarget);
            SelectedIndex = -1;
            for (int i = 0; i < Items.Count; i++)
                if (Equals(Convert.ToString(GetItemValue(Items[i])), Convert.ToString(v))) SelectedIndex = i;
            showing--;
        }

        object GetItemValue(object item)
        {
            PropertyInfo p = string.IsNullOrEmpty(ValueMember) ? null : item.GetType().GetProperty(ValueMember);
            return p == null ? item : p.GetValue(item);
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            // The list may fill only now; its automatic first selection must not reach the target.
            showing++;
            base.OnBindingContextChanged(e);
            showing--;
            ShowBoundValue();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (showing > 0 || bindProperty == null || SelectedItem == null) return;
            bindProperty.SetValue(bindTarget, Convert.ChangeType(GetItemValue(SelectedItem), bindProperty.PropertyType));
        }
    }
}

namespace QuabeLor.Forms.Containers
{
    public class MioPanel : Panel
    {
    }
}

namespace QuabeLor.Forms.FormBases
{
    public static class FormsTranslator
    {
        /// <summary>Puts every text inside parent through the Translator.</summary>
        public static void TranslateControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (!string.IsNullOrEmpty(c.Text)) c.Text = Translator.Translate(c.Text);
                TranslateControls(c);
            }
        }
    }
}

namespace QuabeLor.Forms.Resources
{
    public static class Resources
    {
        /// <summary>A blank 32x32 placeholder for the framework's icon called name.</summary>
        public static Icon GetIcon(string name)
        {
            if (name != "icon_ok") throw new ArgumentException("Ícone desconhecido: " + name, "name");
            const int s = 32;
            int mask = (s + 31) / 32 * 4 * s;
            int data = s * s * 4 + mask;
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // ICONDIR, one ICONDIRENTRY, then a 32-bit BITMAPINFOHEADER (double height: image + mask).
            w.Write((short)0); w.Write((short)1); w.Write((short)1);
            w.Write((byte)s); w.Write((byte)s); w.Write((short)0); w.Write((short)1); w.Write((short)32); w.Write(40 + data); w.Write(22);
            w.Write(40); w.Write(s); w.Write(2 * s); w.Write((short)1); w.Write((short)32); w.Write(0); w.Write(data);
            w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            w.Write(new byte[data]);
            ms.Position = 0;
            return new Icon(ms);
        }
    }
}
