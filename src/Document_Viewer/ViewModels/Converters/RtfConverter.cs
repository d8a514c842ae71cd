/*
 * Loads an RTF file with Aspose.Words and saves it once per requested format into an output
 * folder. When the tool version is Demo or DemoExpired, it first stamps a diagonal text watermark
 * on the document. Convert checks the source and folder once, then passes each format to
 * ConvertSingle. ConvertSingle reloads the file, adds the watermark through AddWatermark and
 * InsertWatermarkIntoHeader, and picks the save format from the upper-cased name. The watermark
 * sits in each section's primary header, so it repeats on every page that header covers.
 */
using Aspose.Words;
using LicenseApi;
using System;
using System.Collections.Generic;
using System.IO;

namespace Document_Viewer.ViewModels.Converters
{
    /// <summary>
    /// Converts RTF (Rich Text Format) documents to other formats using Aspose.Words for .NET.
    /// </summary>
    public static class RtfConverter
    {
        /// <summary>
        /// Converts a RTF file to multiple target formats.
        /// </summary>
        /// <param name="rtfPath">Path to the RTF file.</param>
        /// <param name="targetFormats">List of output formats (e.g., PDF, DOCX, TXT, HTML).</param>
        /// <param name="outputFolder">Folder to save the converted files.</param>
        public static void Convert(string rtfPath, IEnumerable<string> targetFormats, string outputFolder, ToolVersion m_ToolVersion)
        {
            // Checked once before the loop, so a missing source fails the whole call with an
            // exception rather than once per format.
            if (!File.Exists(rtfPath))
                throw new FileNotFoundException("RTF file not found: " + rtfPath);

            // Creates the folder and any missing parents; an existing folder is reused as it is.
            Directory.CreateDirectory(outputFolder);

            // Formats are handled in the given order; a repeated name writes the same output path
            // again.
            foreach (var format in targetFormats)
            {
                try
                {
                    ConvertSingle(rtfPath, format, outputFolder, m_ToolVersion);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Failed to convert {Path.GetFileName(rtfPath)} to {format}: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Performs single-file conversion from RTF to a target format.
        /// </summary>
        private static void ConvertSingle(string rtfPath, string format, string outputFolder, ToolVersion m_ToolVersion)
        {
            // The file is loaded fresh for every format, so nothing done to the document for
            // one format carries into the next.
            Aspose.Words.Document doc = new Aspose.Words.Document(rtfPath);

            // Only the two trial states get a watermark; Paid or any other value saves the
            // document unmarked.
            if (m_ToolVersion == ToolVersion.Demo || m_ToolVersion == ToolVersion.DemoExpired)
            {
                AddWatermark(doc, "Solrevo Document Converter ");
            }


            // Output names reuse the source name with a new extension, e.g. notes.rtf with
            // "pdf" becomes notes.pdf inside outputFolder.
            string baseName = Path.GetFileNameWithoutExtension(rtfPath);

            // ToUpper makes the match case-insensitive, so "docx", "Docx" and "DOCX" all reach
            // the DOCX case.
            switch (format.ToUpper())
            {
                case "PDF":
                    doc.Save(Path.Combine(outputFolder, $"{baseName}.pdf"), SaveFormat.Pdf);
                    break;

                case "DOCX":
                    doc.Save(Path.Combine(outputFolder, $"{baseName}.docx"), SaveFormat.Docx);
                    break;

                case "DOC":
                    doc.Save(Path.Combine(outputFolder, $"{baseName}.doc"), SaveFormat.Doc);
                    break;

                case "TXT":
                    doc.Save(Path.Combine(outputFolder, $"{baseName}.txt"), SaveFormat.Text);
                    break;

                case "HTML":
                    doc.Save(Path.Combine(outputFolder, $"{baseName}.html"), SaveFormat.Html);
                    break;

                case "ODT":
                    doc.Save(Path.Combine(outputFolder, $"{baseName}.odt"), SaveFormat.Odt);
                    break;

                case "DOTX":
                    doc.Save(Path.Combine(outputFolder, $"{baseName}.dotx"), SaveFormat.Dotx);
                    break;

                case "DOCM":
                    doc.Save(Path.Combine(outputFolder, $"{baseName}.docm"), SaveFormat.Docm);
                    break;

                case "EPUB":
                    doc.Save(Path.Combine(outputFolder, $"{baseName}.epub"), SaveFormat.Epub);
                    break;

                case "XPS":
                    doc.Save(Path.Combine(outputFolder, $"{baseName}.xps"), SaveFormat.Xps);
                    break;

                // An unknown name throws to Convert, which logs it, so that format produces no
                // file.
                default:
                    throw new NotSupportedException($"RTF to {format} conversion is not supported.");
            }
        }
        /// <summary>
        /// Runs per section because each section owns its headers; a document with three sections
        /// gets three watermark shapes.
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
                // Only the primary header is used; if a section has none, an empty one is created
                // and attached so the shape has somewhere to live.
                var header = section.HeadersFooters[HeaderFooterType.HeaderPrimary];
                if (header == null)
                {
                    header = new HeaderFooter(doc, HeaderFooterType.HeaderPrimary);
                    section.HeadersFooters.Add(header);
                }

                // Removes shapes whose WordArt text equals the watermark exactly, trailing space
                // included, so a second call on the same document leaves one watermark instead of
                // two; shapes with other text stay.
                foreach (Aspose.Words.Drawing.Shape s in header.GetChildNodes(NodeType.Shape, true))
                {
                    if (s.TextPath?.Text == text)
                        s.Remove();
                }

                // A shape has to sit inside a paragraph, so an empty header first gets a new
                // paragraph.
                Paragraph para = header.FirstParagraph;
                if (para == null)
                {
                    para = new Paragraph(doc);
                    header.AppendChild(para);
                }

                // WordArt shape of 500 by 120 points, tilted -48 degrees, centred on the page
                // rather than on the header, placed behind text with no wrapping so the body
                // layout does not move.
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

                para.AppendChild(shape);
            }
            catch
            {

            }
        }
    }
}
