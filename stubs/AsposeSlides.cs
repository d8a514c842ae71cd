/*
 * Stand-in for Aspose.Slides, a presentation renderer that needs a paid licence key. It keeps a
 * small in-memory model (one slide per non-empty line of the file, each with the shapes and text
 * the code adds, on a 720 x 540 slide) and Save writes that model as readable plain text, one line
 * per slide, whatever the save format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Aspose.Slides
{
    public enum ShapeType { Rectangle }

    public enum FillType { NoFill, Solid }

    public enum NullableBool { NotDefined, False, True }

    public class ColorFormat
    {
        public Color Color { get; set; }
    }

    public class FillFormat
    {
        public FillType FillType { get; set; }
        public ColorFormat SolidFillColor { get; } = new();
    }

    public class LineFormat
    {
        public FillFormat FillFormat { get; } = new();
    }

    public class PortionFormat
    {
        public float FontHeight { get; set; }
        public NullableBool FontBold { get; set; }
        public FillFormat FillFormat { get; } = new();
    }

    public interface IPortion
    {
        PortionFormat PortionFormat { get; }
    }

    public class Portion : IPortion
    {
        public PortionFormat PortionFormat { get; } = new();
    }

    public class Paragraph
    {
        public List<IPortion> Portions { get; } = new() { new Portion() };
    }

    public interface ITextFrame
    {
        string Text { get; set; }
        List<Paragraph> Paragraphs { get; }
    }

    public class TextFrame : ITextFrame
    {
        private string _text = "";

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                Paragraphs.Clear();
                Paragraphs.Add(new Paragraph());
            }
        }

        public List<Paragraph> Paragraphs { get; } = new();
    }

    public interface IAutoShape
    {
        FillFormat FillFormat { get; }
        LineFormat LineFormat { get; }
        ITextFrame TextFrame { get; }
        float Rotation { get; set; }
    }

    public class AutoShape : IAutoShape
    {
        public FillFormat FillFormat { get; } = new();
        public LineFormat LineFormat { get; } = new();
        public ITextFrame TextFrame { get; } = new TextFrame();
        public float Rotation { get; set; }
    }

    public class ShapeCollection : List<IAutoShape>
    {
        /// <summary>
        /// This stub ignores the shape type, position and size, so every call gives a bare
        /// AutoShape, while Aspose.Slides places and sizes the new shape from these arguments.
        /// </summary>
        public IAutoShape AddAutoShape(ShapeType shapeType, float x, float y, float width, float height)
        {
            var shape = new AutoShape();
            Add(shape);
            return shape;
        }
    }

    public interface ISlide
    {
        ShapeCollection Shapes { get; }
    }

    public class Slide : ISlide
    {
        internal Slide(string text) => Text = text;

        internal string Text { get; }

        public ShapeCollection Shapes { get; } = new();
    }

    public class SlideSize
    {
        public SizeF Size { get; } = new(720, 540);
    }

    public class Presentation : IDisposable
    {
        private readonly List<ISlide> _slides;

        public Presentation(string fileName) =>
            _slides = File.ReadAllLines(fileName).Where(line => line.Trim().Length > 0).Select(line => (ISlide)new Slide(line)).ToList();

        public IEnumerable<ISlide> Slides => _slides;

        public SlideSize SlideSize { get; } = new();

        public void Save(string fileName, Export.SaveFormat format) =>
            File.WriteAllLines(fileName, _slides.Cast<Slide>().Select(slide =>
                slide.Text + string.Concat(slide.Shapes.Select(shape => " | [Shape] " + shape.TextFrame.Text))));

        public void Dispose() { }
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat { Pptx }
}
