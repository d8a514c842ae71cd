/*
 * Stand-in for Aspose.Cells, a spreadsheet renderer that needs a paid licence key. It keeps a small
 * in-memory model (one visible sheet of rows read from comma-separated lines, plus the text boxes
 * and WordArt shapes the code adds) and Save writes that model as readable plain text, whatever
 * the format the path names.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Cells.Drawing;

namespace Aspose.Cells
{
    public class Workbook
    {
        private readonly List<Worksheet> _sheets = new();

        public Workbook(string fileName)
        {
            var sheet = new Worksheet();
            foreach (string line in File.ReadAllLines(fileName))
                sheet.Cells.Rows.Add(line.Split(','));
            _sheets.Add(sheet);
        }

        public IEnumerable Worksheets => _sheets;

        public void Save(string fileName)
        {
            var text = new StringBuilder();
            foreach (Worksheet sheet in _sheets)
            {
                foreach (string[] row in sheet.Cells.Rows)
                    text.AppendLine(string.Join(",", row));
                foreach (Shape shape in sheet.TextBoxes.Items)
                    text.AppendLine("[TextBox] " + shape.Text);
                foreach (Shape shape in sheet.Shapes.Items)
                    text.AppendLine("[TextEffect] " + shape.Text);
            }
            File.WriteAllText(fileName, text.ToString());
        }
    }

    public class Worksheet
    {
        public bool IsVisible { get; set; } = true;
        public Cells Cells { get; } = new();
        public TextBoxCollection TextBoxes { get; } = new();
        public ShapeCollection Shapes { get; } = new();
    }

    public class Cells
    {
        internal readonly List<string[]> Rows = new();

        /// <summary>Zero-based index of the last row holding data; -1 when the sheet is empty.</summary>
        public int MaxDataRow => Rows.Count - 1;

        public int MaxDataColumn => Rows.Count == 0 ? -1 : Rows.Max(r => r.Length) - 1;
    }

    public class Font
    {
        public int Size { get; set; }
        public bool IsBold { get; set; }
        public System.Drawing.Color Color { get; set; }
    }
}

namespace Aspose.Cells.Drawing
{
    public enum MsoPresetTextEffect { TextEffect1 }

    public enum PlacementType { FreeFloating }

    public enum FillType { Solid }

    public class SolidFill
    {
        public System.Drawing.Color Color { get; set; }
    }

    public class FillFormat
    {
        public double Transparency { get; set; }
        public FillType FillType { get; set; }
        public SolidFill SolidFill { get; } = new();
    }

    public class Shape
    {
        public string Text { get; set; }
        public Font Font { get; } = new();
        public int RotationAngle { get; set; }
        public bool IsLocked { get; set; }
        public bool IsPrintable { get; set; }
        public PlacementType Placement { get; set; }
        public FillFormat Fill { get; } = new();
    }

    public class TextBox : Shape
    {
        public FillFormat FillFormat => Fill;
    }

    public class TextBoxCollection
    {
        internal readonly List<TextBox> Items = new();

        public TextBox this[int index] => Items[index];

        /// <summary>
        /// This stub ignores the row, column, height and width arguments, while Aspose.Cells uses
        /// them to place and size the new text box.
        /// </summary>
        public int Add(int upperLeftRow, int upperLeftColumn, int height, int width)
        {
            Items.Add(new TextBox());
            return Items.Count - 1;
        }
    }

    public class ShapeCollection
    {
        internal readonly List<Shape> Items = new();

        /// <summary>
        /// This stub keeps only the text, size and bold flag. It ignores the effect, font name,
        /// italic flag and every position and size argument, all of which Aspose.Cells applies to
        /// the WordArt shape.
        /// </summary>
        public Shape AddTextEffect(MsoPresetTextEffect effect, string text, string fontName, int size, bool fontBold, bool fontItalic,
            int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
        {
            var shape = new Shape { Text = text };
            shape.Font.Size = size;
            shape.Font.IsBold = fontBold;
            Items.Add(shape);
            return shape;
        }
    }
}
