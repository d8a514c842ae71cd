/*
 * Stand-in for Aspose.Pdf, a PDF renderer that needs a paid licence key. It keeps a small in-memory
 * model (pages read from a text file split on form feeds, each with an A4 Rect and the stamps the
 * code adds) and Save writes that model as readable plain text, pages again split on form feeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Pdf.Text;

namespace Aspose.Pdf
{
    public enum HorizontalAlignment { Center }

    public enum VerticalAlignment { Bottom }

    public class Color
    {
        private Color(System.Drawing.Color value) => Value = value;

        internal System.Drawing.Color Value { get; }

        public static Color Gray => FromRgb(System.Drawing.Color.Gray);

        public static Color FromRgb(System.Drawing.Color color) => new(color);
    }

    public class Rectangle
    {
        public double Width { get; } = 595;
        public double Height { get; } = 842;
    }

    public class TextState
    {
        public Font Font { get; set; }
        public double FontSize { get; set; }
        public FontStyles FontStyle { get; set; }
        public Color ForegroundColor { get; set; }
    }

    public class TextStamp
    {
        public TextStamp(string value) => Value = value;

        public string Value { get; }
        public double RotateAngle { get; set; }
        public double Opacity { get; set; }
        public bool Background { get; set; }
        public double XIndent { get; set; }
        public double YIndent { get; set; }
        public double TopMargin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public TextState TextState { get; } = new();
    }

    public class Page
    {
        internal readonly List<TextStamp> Stamps = new();

        internal Page(string text) => Text = text;

        internal string Text { get; }

        public Rectangle Rect { get; } = new();

        public void AddStamp(TextStamp stamp) => Stamps.Add(stamp);
    }

    public class Document : IDisposable
    {
        private readonly List<Page> _pages;

        public Document(string fileName) =>
            _pages = File.ReadAllText(fileName).Split('\f').Select(text => new Page(text)).ToList();

        public IEnumerable<Page> Pages => _pages;

        public void Save(string fileName) =>
            File.WriteAllText(fileName, string.Join("\f", _pages.Select(page =>
                page.Text + string.Concat(page.Stamps.Select(stamp => Environment.NewLine + "[Stamp] " + stamp.Value)))));

        public void Dispose() { }
    }
}

namespace Aspose.Pdf.Text
{
    public enum FontStyles { Bold }

    public class Font
    {
        internal Font(string fontName) => FontName = fontName;

        public string FontName { get; }
    }

    public static class FontRepository
    {
        public static Font FindFont(string fontName) => new(fontName);
    }
}
