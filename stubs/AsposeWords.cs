/*
 * Stand-in for Aspose.Words, a document renderer that needs a paid licence key. It keeps a small
 * in-memory model (sections with their body text and headers, headers with paragraphs and shapes)
 * and Save writes that model as readable plain text, whatever the save format. Loading a path reads
 * the file's text as the body of one section.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Words.Drawing;

namespace Aspose.Words
{
    public enum SaveFormat { Pdf, Docx, Doc, Dot, Dotx, Docm, Dotm, Rtf, Text, Html, Odt, Epub, Xps, Png, Jpeg, Gif, Svg }

    public enum HeaderFooterType { HeaderPrimary }

    public enum NodeType { Section, HeaderFooter, Paragraph, Shape }

    public abstract class Node
    {
        public abstract NodeType NodeType { get; }

        public CompositeNode ParentNode { get; internal set; }

        public void Remove()
        {
            ParentNode?.Children.Remove(this);
            ParentNode = null;
        }
    }

    public abstract class CompositeNode : Node
    {
        internal readonly List<Node> Children = new();

        public Node AppendChild(Node node)
        {
            node.Remove();
            Children.Add(node);
            node.ParentNode = this;
            return node;
        }

        /// <summary>A snapshot, so nodes may be removed while it is walked.</summary>
        public List<Node> GetChildNodes(NodeType type, bool isDeep)
        {
            // Aspose.Words returns a live NodeCollection here, not a list.
            var found = new List<Node>();
            foreach (Node child in Children)
            {
                if (child.NodeType == type)
                    found.Add(child);
                if (isDeep && child is CompositeNode composite)
                    found.AddRange(composite.GetChildNodes(type, true));
            }
            return found;
        }
    }

    public class Paragraph : CompositeNode
    {
        public Paragraph(Document doc) { }

        public override NodeType NodeType => NodeType.Paragraph;
    }

    public class HeaderFooter : CompositeNode
    {
        public HeaderFooter(Document doc, HeaderFooterType headerFooterType) => HeaderFooterType = headerFooterType;

        public HeaderFooterType HeaderFooterType { get; }

        public override NodeType NodeType => NodeType.HeaderFooter;

        public Paragraph FirstParagraph => Children.OfType<Paragraph>().FirstOrDefault();
    }

    public class HeaderFooterCollection
    {
        private readonly List<HeaderFooter> _items = new();

        public HeaderFooter this[HeaderFooterType type] => _items.FirstOrDefault(h => h.HeaderFooterType == type);

        public void Add(HeaderFooter headerFooter) => _items.Add(headerFooter);

        internal IEnumerable<HeaderFooter> Items => _items;
    }

    public class Section : Node
    {
        internal readonly StringBuilder Body = new();

        public override NodeType NodeType => NodeType.Section;

        public HeaderFooterCollection HeadersFooters { get; } = new();
    }

    public class Document
    {
        internal readonly List<Section> SectionList = new() { new Section() };

        public Document() { }

        public Document(string fileName) => SectionList[0].Body.Append(File.ReadAllText(fileName));

        public IEnumerable<Section> Sections => SectionList;

        public void Save(string fileName) => Save(fileName, SaveFormat.Docx);

        public void Save(string fileName, SaveFormat saveFormat)
        {
            var text = new StringBuilder();
            foreach (Section section in SectionList)
            {
                // Only the text of the header shapes and the body text reach the file. Header
                // paragraphs and all shape styling and placement are dropped, while Aspose.Words
                // saves all of them.
                foreach (HeaderFooter header in section.HeadersFooters.Items)
                    foreach (Shape shape in header.GetChildNodes(NodeType.Shape, true))
                        text.AppendLine($"[{header.HeaderFooterType} shape] {shape.TextPath.Text}");
                text.AppendLine(section.Body.ToString());
            }
            File.WriteAllText(fileName, text.ToString());
        }
    }

    public class DocumentBuilder
    {
        private readonly Document _doc;

        public DocumentBuilder(Document doc) => _doc = doc;

        /// <summary>
        /// This stub always appends to the last section's body, while Aspose.Words inserts at the
        /// builder's cursor position.
        /// </summary>
        public void Write(string text) => _doc.SectionList.Last().Body.Append(text);
    }
}

namespace Aspose.Words.Drawing
{
    public enum ShapeType { TextPlainText }

    public enum RelativeHorizontalPosition { Page }

    public enum RelativeVerticalPosition { Page }

    public enum WrapType { None }

    public enum VerticalAlignment { Center }

    public enum HorizontalAlignment { Center }

    public class TextPath
    {
        public string Text { get; set; }
        public string FontFamily { get; set; }
        public bool Bold { get; set; }
        public double Size { get; set; }
    }

    public class Fill
    {
        public System.Drawing.Color ForeColor { get; set; }
        public System.Drawing.Color BackColor { get; set; }
    }

    public class Stroke
    {
        public bool On { get; set; }
    }

    public class Shape : Node
    {
        public Shape(Document doc, ShapeType shapeType) => ShapeType = shapeType;

        public ShapeType ShapeType { get; }

        public override NodeType NodeType => NodeType.Shape;

        public TextPath TextPath { get; } = new();
        public Fill Fill { get; } = new();
        public Stroke Stroke { get; } = new();
        public double Width { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }
        public System.Drawing.Color FillColor { get; set; }
        public System.Drawing.Color StrokeColor { get; set; }
        public bool Stroked { get; set; }
        public bool BehindText { get; set; }
        public RelativeHorizontalPosition RelativeHorizontalPosition { get; set; }
        public RelativeVerticalPosition RelativeVerticalPosition { get; set; }
        public WrapType WrapType { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
    }
}
