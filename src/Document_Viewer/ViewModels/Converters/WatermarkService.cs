/*
 * Stamps a visible brand mark onto a converted output file in place, unless IsClean reports that
 * the license waives it. Apply is the entry point. It checks IsClean, skips blank or missing
 * paths, then dispatches on the file's upper-cased extension to one writer per format family: the
 * Aspose libraries for documents, System.Drawing for raster images, and plain string rewriting for
 * text, HTML, CSV and XML. Each writer reads the file and saves back to the same path, so Apply
 * must run only after the converter has finished writing and released the file.
 */
using System;
using System.IO;
using ApplicationConfig;
using LicenseApi;

namespace Document_Viewer.ViewModels.Converters
{
    public static class WatermarkService
    {
        /// <summary>
        /// Returns true only when the license is valid AND has been upgraded
        /// to remove watermarks. Call this in every Solrevo converter to decide
        /// whether to apply the watermark at all.
        /// </summary>
        public static bool IsClean()
        {
            // Any failure while fetching the tool object or the license state, including a null
            // tool object, lands in the catch and returns false. The file is therefore watermarked
            // whenever the license cannot be read.
            try
            {
                ITool toolObj = ApplicationConfig.GetObject.GetToolObject();
                int toolIndex = toolObj.GetToolIndex();
                ToolVersion version = LicenseHelper.GetCurrentToolVersion(15);

                // Must be Licensed version AND one of the matching tool indices
                return version == ToolVersion.Licensed && (toolIndex == 32 || toolIndex == 35);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>Stamps/watermarks the file at the given output path using the correct Aspose library based on extension.</summary>
        public static void Apply(string outputFilePath)
        {
            // IsClean runs first, so a waived license returns before the path is even checked. A
            // blank path or a file that is not on disk then returns without error, leaving nothing
            // to stamp.
            if (IsClean()) return;
            if (string.IsNullOrWhiteSpace(outputFilePath)) return;
            if (!File.Exists(outputFilePath)) return;

            // The leading dot is trimmed and case is folded, so Report.Docx yields DOCX and
            // matches the Word branch. A name with no extension yields an empty string and falls
            // to the default branch, leaving the file unstamped.
            string ext = Path.GetExtension(outputFilePath).TrimStart('.').ToUpperInvariant();

            try
            {
                switch (ext)
                {
                    // ── PDF ──────────────────────────────────────────────
                    case "PDF":
                        ApplyToPdf(outputFilePath);
                        break;

                    // ── Word ─────────────────────────────────────────────
                    case "DOC":
                    case "DOCX":
                    case "DOCM":
                    case "DOT":
                    case "DOTX":
                    case "DOTM":
                    case "RTF":
                    case "ODT":
                        ApplyToWord(outputFilePath);
                        break;

                    // ── Excel ─────────────────────────────────────────────
                    case "XLS":
                    case "XLSX":
                    case "XLSM":
                    case "XLSB":
                    case "ODS":
                    case "XLT":
                    case "XLTX":
                    case "XLTM":
                        ApplyToExcel(outputFilePath);
                        break;

                    // ── PowerPoint ────────────────────────────────────────
                    case "PPT":
                    case "PPTX":
                        ApplyToPpt(outputFilePath);
                        break;

                    // ── Images (System.Drawing) ───────────────────────────
                    case "PNG":
                    case "JPG":
                    case "JPEG":
                    case "BMP":
                    case "GIF":
                    case "TIFF":
                    case "TIF":
                    case "ICO":
                        ApplyToImage(outputFilePath);
                        break;

                    // ── Text / Log ────────────────────────────────────────
                    case "TXT":
                    case "LOG":
                        ApplyToText(outputFilePath);
                        break;

                    // ── HTML ──────────────────────────────────────────────
                    case "HTML":
                    case "HTM":
                    case "MHTML":
                        ApplyToHtml(outputFilePath);
                        break;

                    // ── CSV / TSV ─────────────────────────────────────────
                    case "CSV":
                    case "TSV":
                        ApplyToCsv(outputFilePath);
                        break;

                    // ── XML ───────────────────────────────────────────────
                    case "XML":
                        ApplyToXml(outputFilePath);
                        break;

                    default:
                        // Format not watermarkable — file is still delivered, no stamp applied
                        break;
                }
            }
            catch (Exception)
            {
                // Never let watermarking break the actual operation
                // The file is already saved — watermark failure is non-fatal
            }
        }

        //  PDF ─ Aspose.PDF TextStamp per page
        private static void ApplyToPdf(string path)
        {
            // The stamped document goes to a sibling file, for example out.pdf.tmp. It replaces
            // the original only after the using block has disposed the Document that was opened
            // from the original path.
            string tempPath = path + ".tmp";

            using (var doc = new Aspose.Pdf.Document(path))
            {
                // Each page gets two stamps. The diagonal one is offset from that page's own size,
                // so pages of mixed sizes each get a mark near their centre. On an A4 page of 595
                // x 842 points the offsets are 595/2 - 80 = 217.5 and 842/2 - 20 = 401.
                foreach (var page in doc.Pages)
                {
                    // Diagonal center watermark
                    var diagonalStamp = new Aspose.Pdf.TextStamp("Solrevo")
                    {
                        RotateAngle = 45,
                        Opacity = 0.20,
                        Background = true,
                        XIndent = page.Rect.Width / 2 - 80,
                        YIndent = page.Rect.Height / 2 - 20,
                    };
                    // Background = true, set above, lays this stamp beneath the existing page
                    // content, and the 20 % opacity keeps the 72 pt bold text faint.
                    diagonalStamp.TextState.Font = Aspose.Pdf.Text.FontRepository.FindFont("Arial");
                    diagonalStamp.TextState.FontSize = 72;
                    diagonalStamp.TextState.FontStyle = Aspose.Pdf.Text.FontStyles.Bold;
                    diagonalStamp.TextState.ForegroundColor = Aspose.Pdf.Color.FromRgb(System.Drawing.Color.LightGray);
                    page.AddStamp(diagonalStamp);

                    // Footer text
                    var footerStamp = new Aspose.Pdf.TextStamp("Generated by Solrevo — www.solrevo.example")
                    {
                        TopMargin = 6,
                        HorizontalAlignment = Aspose.Pdf.HorizontalAlignment.Center,
                        VerticalAlignment = Aspose.Pdf.VerticalAlignment.Bottom,
                        Opacity = 0.55,
                        Background = false,
                    };
                    // The footer is placed by alignment rather than by offsets: centred at the
                    // page bottom, drawn over the content, in 8 pt gray at 55 % opacity.
                    footerStamp.TextState.FontSize = 8;
                    footerStamp.TextState.ForegroundColor = Aspose.Pdf.Color.FromRgb(System.Drawing.Color.Gray);
                    page.AddStamp(footerStamp);
                }

                doc.Save(tempPath);
            }

            File.Delete(path);
            File.Move(tempPath, path);
        }

        //  WORD ─ Aspose.Words: header shape + text
        private static void ApplyToWord(string path)
        {
            // The whole document is loaded, one shape is added per section, and a single Save at
            // the end writes it back over the same path.
            var doc = new Aspose.Words.Document(path);

            foreach (Aspose.Words.Section section in doc.Sections)
            {
                // Add a floating WordArt shape into the header of every section
                Aspose.Words.HeaderFooter header = section.HeadersFooters[Aspose.Words.HeaderFooterType.HeaderPrimary];
                // A section without a primary header gets a new one, because the shape must live
                // in a header. A header repeats on every page of its section, which carries the
                // mark to each page.
                if (header == null)
                {
                    header = new Aspose.Words.HeaderFooter(doc, Aspose.Words.HeaderFooterType.HeaderPrimary);
                    section.HeadersFooters.Add(header);
                }

                // A newly created header has no paragraph, and the shape is appended to the
                // header's first paragraph, so one is added here to anchor it.
                if (header.FirstParagraph == null)
                    header.AppendChild(new Aspose.Words.Paragraph(doc));

                // Text shape — faint, rotated, centered on page
                var shape = new Aspose.Words.Drawing.Shape(doc, Aspose.Words.Drawing.ShapeType.TextPlainText)
                {
                    Width = 400,
                    Height = 100,
                    Rotation = -40,
                    Fill =
                    {
                        ForeColor = System.Drawing.Color.FromArgb(60, System.Drawing.Color.LightGray),
                        BackColor = System.Drawing.Color.FromArgb(60, System.Drawing.Color.LightGray),
                    },
                    StrokeColor = System.Drawing.Color.FromArgb(60, System.Drawing.Color.LightGray),
                    Stroke = { On = false },
                    TextPath =
                    {
                        Text = "Solrevo",
                        FontFamily = "Arial",
                        Bold = true,
                        Size = 36
                    },
                    // Float the shape freely over the page
                    RelativeHorizontalPosition = Aspose.Words.Drawing.RelativeHorizontalPosition.Page,
                    RelativeVerticalPosition = Aspose.Words.Drawing.RelativeVerticalPosition.Page,
                    WrapType = Aspose.Words.Drawing.WrapType.None,
                    VerticalAlignment = Aspose.Words.Drawing.VerticalAlignment.Center,
                    HorizontalAlignment = Aspose.Words.Drawing.HorizontalAlignment.Center,
                };

                // Page-relative positioning with centre alignment and no wrapping puts the 400 x
                // 100 shape in the middle of the page, wherever the header paragraph sits. The
                // shape is rotated -40 degrees and filled at alpha 60 of 255.
                header.FirstParagraph.AppendChild(shape);
            }

            doc.Save(path);
        }

        //  EXCEL ─ Aspose.Cells: WordArt watermark per worksheet
        private static void ApplyToExcel(string path)
        {
            var workbook = new Aspose.Cells.Workbook(path);

            foreach (Aspose.Cells.Worksheet sheet in workbook.Worksheets)
            {
                // Hidden worksheets get no mark.
                if (!sheet.IsVisible) continue;

                try
                {
                    // Center cell position on the sheet
                    int totalRows = Math.Max(10, sheet.Cells.MaxDataRow + 1);
                    // The anchor is the middle of the used range, with a floor of 10 rows and 5
                    // columns, and the shape's upper-left corner sits there. An empty sheet, where
                    // MaxDataRow and MaxDataColumn are -1, anchors at row 5, column 2. Data
                    // reaching row index 99 and column index 19 gives 100 and 20, so the anchor is
                    // row 50, column 10.
                    int totalCols = Math.Max(5, sheet.Cells.MaxDataColumn + 1);

                    int upperLeftRow = totalRows / 2;
                    int upperLeftColumn = totalCols / 2;
                    int left = 0, top = 0;

                    // AddTextEffect creates a WordArt shape
                    Aspose.Cells.Drawing.Shape wordArt = sheet.Shapes.AddTextEffect(
                        Aspose.Cells.Drawing.MsoPresetTextEffect.TextEffect1,
                        "Solrevo",
                        "Arial",
                        36,
                        true,
                        false,
                        upperLeftRow,
                        top,
                        upperLeftColumn,
                        left,
                        150,
                        400);

                    // The last two arguments above are height 150 and width 400. The font settings
                    // below repeat the 36 pt bold size passed to AddTextEffect and add the light
                    // gray colour.
                    wordArt.Font.Color = System.Drawing.Color.LightGray;
                    wordArt.Font.Size = 36;
                    wordArt.Font.IsBold = true;
                    wordArt.Placement = Aspose.Cells.Drawing.PlacementType.FreeFloating;
                    wordArt.IsLocked = false;
                    // 315 degrees equals -45, tilting the text the same way as the -40 degree
                    // marks in the other writers. The fill's alpha of 60 out of 255 makes it about
                    // 24 % opaque.
                    wordArt.RotationAngle = 315;
                    wordArt.Fill.FillType = Aspose.Cells.Drawing.FillType.Solid;
                    wordArt.Fill.SolidFill.Color = System.Drawing.Color.FromArgb(60, System.Drawing.Color.LightGray);
                }
                catch (Exception)
                {
                    // Per-sheet failure is non-fatal — skip silently
                }
            }

            workbook.Save(path);
        }

        //  POWERPOINT ─ Aspose.Slides: autoshape watermark per slide
        private static void ApplyToPpt(string path)
        {
            using var doc = new Aspose.Slides.Presentation(path);

            foreach (Aspose.Slides.ISlide slide in doc.Slides)
            {
                // Slide size belongs to the presentation, so every slide shares one centre. The
                // 300 x 60 rectangle starts at half the width minus 150 and half the height minus
                // 30, for example 210 and 240 on a 720 x 540 slide.
                float slideW = doc.SlideSize.Size.Width;
                float slideH = doc.SlideSize.Size.Height;

                // Rectangle autoshape centred on the slide
                Aspose.Slides.IAutoShape shape = slide.Shapes.AddAutoShape(
                    Aspose.Slides.ShapeType.Rectangle,
                    slideW / 2f - 150,
                    slideH / 2f - 30,
                    300f, 60f);

                shape.FillFormat.FillType = Aspose.Slides.FillType.NoFill;
                shape.LineFormat.FillFormat.FillType = Aspose.Slides.FillType.NoFill;

                Aspose.Slides.ITextFrame tf = shape.TextFrame;
                tf.Text = "Solrevo";

                // Assigning Text above leaves a paragraph holding a portion, which the formatting
                // below reaches at index 0 of each.
                Aspose.Slides.IPortion portion = tf.Paragraphs[0].Portions[0];
                portion.PortionFormat.FontHeight = 54;
                portion.PortionFormat.FontBold = Aspose.Slides.NullableBool.True;
                portion.PortionFormat.FillFormat.FillType = Aspose.Slides.FillType.Solid;
                portion.PortionFormat.FillFormat.SolidFillColor.Color =
                    System.Drawing.Color.FromArgb(60, System.Drawing.Color.Gray);

                shape.Rotation = -40f;
            }

            doc.Save(path, Aspose.Slides.Export.SaveFormat.Pptx);
        }

        //  IMAGES ─ System.Drawing pixel-level watermark
        private static void ApplyToImage(string path)
        {
            // Any extension not listed here is saved as PNG.
            string ext = Path.GetExtension(path).TrimStart('.').ToUpperInvariant();
            System.Drawing.Imaging.ImageFormat saveFmt = ext switch
            {
                "JPG" or "JPEG" => System.Drawing.Imaging.ImageFormat.Jpeg,
                "BMP" => System.Drawing.Imaging.ImageFormat.Bmp,
                "GIF" => System.Drawing.Imaging.ImageFormat.Gif,
                "TIFF" or "TIF" => System.Drawing.Imaging.ImageFormat.Tiff,
                "ICO" => System.Drawing.Imaging.ImageFormat.Icon,
                _ => System.Drawing.Imaging.ImageFormat.Png,
            };

            // Must dispose the original image before saving over the same path
            System.Drawing.Bitmap bitmap;
            // Image.FromFile keeps the file locked until it is disposed, so the pixels are copied
            // into a new Bitmap first. The copy is 32-bit ARGB, which Graphics.FromImage accepts
            // even when the source was an indexed GIF or a palette BMP.
            using (var original = System.Drawing.Image.FromFile(path))
            {
                bitmap = new System.Drawing.Bitmap(original);
            }

            using (bitmap)
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // The font is a tenth of the image width, with a floor of 18. A 1200-pixel-wide
                // image gets 120 and a 100-pixel one gets 18.
                float fontSize = Math.Max(18, bitmap.Width / 10f);
                using var font = new System.Drawing.Font("Arial", fontSize, System.Drawing.FontStyle.Bold);
                using var brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(55, System.Drawing.Color.Gray));

                // Measure text so we can center it precisely
                System.Drawing.SizeF textSize = g.MeasureString("Solrevo", font);
                float cx = bitmap.Width / 2f;
                float cy = bitmap.Height / 2f;

                // Moving the origin to the image centre before rotating -40 degrees turns the text
                // about that centre. Drawing at minus half the measured text size then puts the
                // middle of the text on the origin.
                g.TranslateTransform(cx, cy);
                g.RotateTransform(-40);

                g.DrawString("Solrevo", font, brush,
                    -textSize.Width / 2,
                    -textSize.Height / 2);

                g.ResetTransform();
                bitmap.Save(path, saveFmt);
            }
        }

        //  TEXT / LOG ─ prepend banner line
        private static void ApplyToText(string path)
        {
            // The banner uses CRLF line breaks whatever line endings the original file has, and it
            // is followed by an empty line before the original text.
            string original = File.ReadAllText(path);
            const string BANNER =
                "========================================\r\n" +
                "  Generated by Solrevo — www.solrevo.example\r\n" +
                "========================================\r\n\r\n";
            File.WriteAllText(path, BANNER + original);
        }

        //  HTML ─ inject a styled position:fixed watermark element
        private static void ApplyToHtml(string path)
        {
            // The regex inserts after every opening body tag it matches, ignoring case. The result
            // equals the input only when nothing matched, which is how the fallback below detects
            // a missing body tag.
            string html = File.ReadAllText(path);

            // A bar pinned to the top of the viewport is followed by a 32 px spacer, so the start
            // of the page is not hidden under it. The diagonal mark below has z-index 99998, one
            // below the bar, and pointer-events:none, so clicks pass through to the page.
            const string BANNER =
                "\r\n" +
                "<div style='position:fixed;top:0;left:0;right:0;z-index:99999;\r\n" +
                "            background:#1e1e2e;color:#cdd6f4;text-align:center;\r\n" +
                "            padding:6px;font-family:Segoe UI,sans-serif;font-size:12px;'>\r\n" +
                "  Generated by <strong>Solrevo</strong> — www.solrevo.example\r\n" +
                "</div>\r\n" +
                "<div style='margin-top:32px'></div>";

            // Faint diagonal watermark
            const string WATERMARK =
                "\r\n" +
                "<div style='position:fixed;top:50%;left:50%;\r\n" +
                "            transform:translate(-50%,-50%) rotate(-40deg);\r\n" +
                "            font-size:80px;font-weight:bold;\r\n" +
                "            color:rgba(150,150,150,0.15);\r\n" +
                "            pointer-events:none;z-index:99998;\r\n" +
                "            white-space:nowrap;font-family:Arial,sans-serif;'>\r\n" +
                "  Solrevo\r\n" +
                "</div>";

            // Insert right after <body>
            string result = System.Text.RegularExpressions.Regex.Replace(
                html,
                @"<body[^>]*>",
                m => m.Value + BANNER + WATERMARK,
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            // If no <body> tag found, prepend at the very top
            if (result == html)
                result = BANNER + WATERMARK + html;

            File.WriteAllText(path, result);
        }

        //  CSV / TSV ─ prepend a comment row
        private static void ApplyToCsv(string path)
        {
            // The banner is a quoted two-field row followed by an empty line, so the original
            // first row becomes the third line. TSV files get the same comma-separated row.
            string original = File.ReadAllText(path);
            const string BANNER =
                "\"Generated by Solrevo\",\"www.solrevo.example\"\r\n" +
                "\r\n";
            File.WriteAllText(path, BANNER + original);
        }

        //  XML ─ inject <!-- comment --> after the <?xml …?> declaration
        private static void ApplyToXml(string path)
        {
            string original = File.ReadAllText(path);
            const string COMMENT =
                "<!-- Generated by Solrevo — www.solrevo.example -->\r\n";

            // Leading whitespace is ignored when looking for an XML declaration. When one is
            // found, the comment goes after it, because the declaration must come first in an XML
            // document.
            if (original.TrimStart().StartsWith("<?xml",
                    StringComparison.OrdinalIgnoreCase))
            {
                // Example: for <?xml version="1.0"?><root/> the first ?> is at index 19, so
                // declarationEnd is 21. The comment then lands, after a line break, between the
                // declaration and <root/>.
                int declarationEnd = original.IndexOf("?>") + 2;

                File.WriteAllText(path,
                    original[..declarationEnd] + "\r\n" + COMMENT + original[declarationEnd..]);
            }
            else
            {
                File.WriteAllText(path, COMMENT + original);
            }
        }
    }
}
