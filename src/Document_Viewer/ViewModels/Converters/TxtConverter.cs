/*
 * Reads a plain-text file, writes its contents into a new Aspose.Words document and saves that
 * document once per requested format, both word-processing formats and page images. Convert
 * validates the source and output folder once and passes each format to ConvertSingle, which
 * rebuilds the document from the text each time. For Demo and DemoExpired tool versions, a
 * diagonal WordArt watermark goes into each section's primary header before the text is written.
 * Format names are matched case-insensitively, and a name with no case produces no file.
 */
using Aspose.Words;
using LicenseApi;
using System;
using System.Collections.Generic;
using System.IO;

namespace Document_Viewer.ViewModels.Converters
{
    /// <summary>
    /// Converts TXT files into various document formats.
    /// </summary>
    public static class TxtConverter
    {
        /// <summary>
        /// Converts a TXT file to the specified target formats.
        /// </summary>
        public static void Convert(string txtPath, IEnumerable<string> targetFormats, string outputFolder, ToolVersion m_ToolVersion)
        {
            // A missing source throws to the caller before any folder is created or any format is
            // tried.
            if (!File.Exists(txtPath))
                throw new FileNotFoundException("TXT file not found: " + txtPath);

            // Creates the folder and any missing parents; an existing folder is reused.
            Directory.CreateDirectory(outputFolder);

            // Each format runs in its own try, so one bad format does not stop the rest.
            foreach (var format in targetFormats)
            {
                try
                {
                    ConvertSingle(txtPath, format, outputFolder, m_ToolVersion);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Failed to convert {Path.GetFileName(txtPath)} to {format}: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Performs single-file conversion from TXT to a target document format.
        /// </summary>
        private static void ConvertSingle(string txtPath, string format, string outputFolder, ToolVersion m_ToolVersion)
        {
            // The output keeps the source name, e.g. readme.txt converted to PNG gives
            // readme.png in the output folder.
            string baseName = Path.GetFileNameWithoutExtension(txtPath);
            // The whole file is read at once; ReadAllText honours a byte-order mark and
            // otherwise reads UTF-8.
            string textContent = File.ReadAllText(txtPath);

            // Start from an empty document; the text is written into it below
            Aspose.Words.Document doc = new Aspose.Words.Document();

            // Apply watermark only for Demo/DemoExpired
            if (m_ToolVersion == ToolVersion.Demo || m_ToolVersion == ToolVersion.DemoExpired)
            {
                // A new document holds one section, so this adds exactly one header shape; the
                // trailing space is part of the text the header scan compares against.
                AddWatermark(doc, "Solrevo Document Converter ");
            }

            // The watermark lives in the header and the builder writes into the body, so
            // writing after watermarking leaves the shape alone.
            DocumentBuilder builder = new DocumentBuilder(doc);
            builder.Write(textContent);

            string savePath;

            // ToUpperInvariant matches names the same way under any culture, e.g. "jpeg"
            // reaches JPEG, while "JPG" has no case and is rejected.
            switch (format.ToUpperInvariant())
            {
                // Document formats
                case "PDF":
                    savePath = Path.Combine(outputFolder, baseName + ".pdf");
                    doc.Save(savePath, SaveFormat.Pdf);
                    break;
                case "DOCX":
                    savePath = Path.Combine(outputFolder, baseName + ".docx");
                    doc.Save(savePath, SaveFormat.Docx);
                    break;
                case "DOT":
                    savePath = Path.Combine(outputFolder, baseName + ".dot");
                    doc.Save(savePath, SaveFormat.Dot);
                    break;
                case "DOC":
                    savePath = Path.Combine(outputFolder, baseName + ".doc");
                    doc.Save(savePath, SaveFormat.Doc);
                    break;
                case "RTF":
                    savePath = Path.Combine(outputFolder, baseName + ".rtf");
                    doc.Save(savePath, SaveFormat.Rtf);
                    break;
                case "HTML":
                    savePath = Path.Combine(outputFolder, baseName + ".html");
                    doc.Save(savePath, SaveFormat.Html);
                    break;
                case "ODT":
                    savePath = Path.Combine(outputFolder, baseName + ".odt");
                    doc.Save(savePath, SaveFormat.Odt);
                    break;
                case "EPUB":
                    savePath = Path.Combine(outputFolder, baseName + ".epub");
                    doc.Save(savePath, SaveFormat.Epub);
                    break;
                case "DOCM":
                    savePath = Path.Combine(outputFolder, baseName + ".docm");
                    doc.Save(savePath, SaveFormat.Docm);
                    break;
                case "DOTM":
                    savePath = Path.Combine(outputFolder, baseName + ".dotm");
                    doc.Save(savePath, SaveFormat.Dotm);
                    break;
                case "DOTX":
                    savePath = Path.Combine(outputFolder, baseName + ".dotx");
                    doc.Save(savePath, SaveFormat.Dotx);
                    break;

                // Image formats
                case "PNG":
                    // Image formats render the laid-out pages, so the header watermark shows
                    // in them as well.
                    savePath = Path.Combine(outputFolder, baseName + ".png");
                    doc.Save(savePath, SaveFormat.Png);
                    break;
                case "JPEG":
                    savePath = Path.Combine(outputFolder, baseName + ".jpeg");
                    doc.Save(savePath, SaveFormat.Jpeg);
                    break;
                case "GIF":
                    savePath = Path.Combine(outputFolder, baseName + ".gif");
                    doc.Save(savePath, SaveFormat.Gif);
                    break;
                case "SVG":
                    savePath = Path.Combine(outputFolder, baseName + ".svg");
                    doc.Save(savePath, SaveFormat.Svg);
                    break;
                case "XPS":
                    savePath = Path.Combine(outputFolder, baseName + ".xps");
                    doc.Save(savePath, SaveFormat.Xps);
                    break;

                // This throws to Convert, which logs it, so an unsupported name leaves no file.
                default:
                    throw new NotSupportedException($"TXT to {format} conversion is not supported.");
            }
        }
        /// <summary>
        /// One shape per section; the document built in ConvertSingle has a single section.
        /// </summary>
        private static void AddWatermark(Aspose.Words.Document doc, string text)
        {
            foreach (Section section in doc.Sections)
            {
                InsertWatermarkIntoHeader(section, doc, text);
            }
        }

        private static void InsertWatermarkIntoHeader(Section section, Aspose.Words.Document doc, string text)
        {
            try
            {
                // Only the primary header gets the watermark; a missing one is created and added
                // to the section first.
                var header = section.HeadersFooters[Aspose.Words.HeaderFooterType.HeaderPrimary];
                if (header == null)
                {
                    header = new HeaderFooter(doc, Aspose.Words.HeaderFooterType.HeaderPrimary);
                    section.HeadersFooters.Add(header);
                }

                // Earlier shapes with identical text are removed first, so repeating the call on
                // one document keeps a single watermark.
                foreach (Aspose.Words.Drawing.Shape s in header.GetChildNodes(NodeType.Shape, true))
                {
                    if (s.TextPath?.Text == text)
                        s.Remove();
                }

                // Shapes live inside paragraphs, so a header without one gets an empty paragraph
                // appended.
                Paragraph para = header.FirstParagraph;
                if (para == null)
                {
                    para = new Paragraph(doc);
                    header.AppendChild(para);
                }

                // Page-relative, centred, behind text and without wrapping, the shape sits
                // mid-page under the body text; Width 500 and Height 120 are in points, tilted -48
                // degrees.
                var shape = new Aspose.Words.Drawing.Shape(doc, Aspose.Words.Drawing.ShapeType.TextPlainText)
                {
                    TextPath = { Text = text, FontFamily = "Arial", Bold = true, Size = 70 },
                    Width = 500,
                    Height = 120,
                    Rotation = -48,
                    FillColor = System.Drawing.Color.LightGray,
                    StrokeColor = System.Drawing.Color.LightGray,
                    Stroked = false,
                    RelativeHorizontalPosition = Aspose.Words.Drawing.RelativeHorizontalPosition.Page,
                    RelativeVerticalPosition = Aspose.Words.Drawing.RelativeVerticalPosition.Page,
                    WrapType = Aspose.Words.Drawing.WrapType.None,
                    VerticalAlignment = Aspose.Words.Drawing.VerticalAlignment.Center,
                    HorizontalAlignment = Aspose.Words.Drawing.HorizontalAlignment.Center,
                    BehindText = true
                };

                // The first header paragraph only anchors the shape; its page-relative position
                // decides where it appears.
                para.AppendChild(shape);
            }
            catch
            {

            }
        }
    }
}
