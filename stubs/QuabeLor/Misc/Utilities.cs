// Stand-in for the maker's framework: conversions, comparisons, permissions, translation, images,
// rounded rectangles and report settings.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Globalization;

namespace QuabeLor
{
    public static class MioConv
    {
        static readonly string[] meses = { "Janeiro", "Fevereiro", "Março", "Abril", "Maio", "Junho", "Julho", "Agosto", "Setembro", "Outubro", "Novembro", "Dezembro" };

        public static int ToInt(object v)
        {
            return Convert.ToInt32(v, CultureInfo.InvariantCulture);
        }

        /// <summary>The day's column: 0 = Monday ... 6 = Sunday.</summary>
        public static int DiaSemana(DayOfWeek d)
        {
            return ((int)d + 6) % 7;
        }

        public static string MonthToStr(int month)
        {
            return meses[month - 1];
        }

        /// <summary>The date as dd-MM-yyyy, or in the format given when there is one.</summary>
        public static string DateToStr(DateTime d, string fmt)
        {
            return d.ToString(string.IsNullOrEmpty(fmt) ? "dd-MM-yyyy" : fmt, CultureInfo.InvariantCulture);
        }

        public static string ToStr(int v)
        {
            return v.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class MioCompare
    {
        /// <summary>Compares calendar days: 0 the same day, 1 when a is earlier than b, -1 when later.</summary>
        public static int Dates(DateTime a, DateTime b)
        {
            return Math.Sign(b.Date.CompareTo(a.Date));
        }

        /// <summary>Compares hour:minute only: above 0 when a is after b, 0 at the same minute, below 0 before.</summary>
        public static int TimeHM(DateTime a, DateTime b)
        {
            return (a.Hour * 60 + a.Minute) - (b.Hour * 60 + b.Minute);
        }
    }
}

namespace QuabeLor.SecurityNS
{
    /// <summary>The permission names of the exit options.</summary>
    public static class Securities
    {
        public static class Sistema
        {
            public static class Sair
            {
                public static class Minimizar { public const string ActionName = "Sistema.Sair.Minimizar"; }
                public static class Windows { public const string ActionName = "Sistema.Sair.Windows"; }
                public static class Desligar { public const string ActionName = "Sistema.Sair.Desligar"; }
                public static class Logout { public const string ActionName = "Sistema.Sair.Logout"; }
            }
        }
    }
}

namespace QuabeLor.Resources
{
    public static class Resources
    {
        /// <summary>A blank placeholder image of the size the framework's image has.</summary>
        public static Bitmap GetBitmap(string name)
        {
            Size size;
            switch (name)
            {
                case "fotoautocarrodefault": size = new Size(90, 110); break;
                default: throw new ArgumentException("Imagem desconhecida: " + name, "name");
            }
            Bitmap bmp = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Color.LightGray);
            return bmp;
        }
    }
}

namespace QuabeLor.Multilanguage
{
    public static class Translator
    {
        /// <summary>The program is Portuguese only, so every text stays as it is.</summary>
        public static string Translate(string text)
        {
            return text;
        }
    }
}

namespace QuabeLor.ManagedTypes
{
    public static class BitmapCache
    {
        static readonly Dictionary<Tuple<Icon, int>, Image> cache = new Dictionary<Tuple<Icon, int>, Image>();

        /// <summary>The icon as a bitmap, n pixels square (0 keeps the icon's size), made once per icon.</summary>
        public static Image GetBitmap(Icon icon, int n)
        {
            Tuple<Icon, int> key = Tuple.Create(icon, n);
            Image img;
            if (!cache.TryGetValue(key, out img))
            {
                img = n == 0 ? icon.ToBitmap() : new Icon(icon, n, n).ToBitmap();
                cache[key] = img;
            }
            return img;
        }
    }
}

namespace QuabeLor.Print
{
    public enum SettingsTipos { Normal }

    public class ReportSettings
    {
        public ReportSettings(PrinterSettings printer, bool b, SettingsTipos tipo)
        {
            Printer = printer;
            Tipo = tipo;
        }

        internal PrinterSettings Printer { get; private set; }
        internal SettingsTipos Tipo { get; private set; }
    }
}

namespace System.Drawing.Extended
{
    public class ExtendedGraphics
    {
        readonly Graphics g;

        public ExtendedGraphics(Graphics g)
        {
            this.g = g;
        }

        public void FillRoundRectangle(Brush b, int x, int y, int w, int h, int radius)
        {
            using (GraphicsPath p = RoundRectangle(x, y, w, h, radius)) g.FillPath(b, p);
        }

        public void DrawRoundRectangle(Pen p, int x, int y, int w, int h, int radius)
        {
            using (GraphicsPath path = RoundRectangle(x, y, w, h, radius)) g.DrawPath(p, path);
        }

        internal static GraphicsPath RoundRectangle(float x, float y, float w, float h, float radius)
        {
            float d = Math.Max(1f, Math.Min(2 * radius, Math.Min(w, h)));
            GraphicsPath p = new GraphicsPath();
            p.AddArc(x, y, d, d, 180, 90);
            p.AddArc(x + w - d, y, d, d, 270, 90);
            p.AddArc(x + w - d, y + h - d, d, d, 0, 90);
            p.AddArc(x, y + h - d, d, d, 90, 90);
            p.CloseFigure();
            return p;
        }
    }
}
