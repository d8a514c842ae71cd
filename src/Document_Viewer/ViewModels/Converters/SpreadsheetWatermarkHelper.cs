/*
 * Three separate helpers stamp diagonal product text onto outputs. One adds a transparent text box
 * to every worksheet of an Aspose.Cells workbook, one draws rotated semi-transparent text onto an
 * image file and writes it back to the same path, and one stamps every page of an Aspose.PDF
 * document. Only the PDF helper checks the tool version; the other two mark whatever they are
 * given, so the caller decides when to use them.
 */
using System;
using System.Windows.Forms;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using Aspose.Pdf;
using LicenseApi;

namespace Document_Viewer.ViewModels.Converters
{
    public static class SpreadsheetWatermarkHelper
    {
        /// <summary>
        /// Adds a text watermark to the given Excel workbook.
        /// Must be called BEFORE saving the workbook to file/PDF.
        /// </summary>
        public static void AddWatermark(Aspose.Cells.Workbook workbook, string text)
        {
            // Each sheet gets its own box, so calling this twice stacks two boxes per sheet.
            foreach (Worksheet ws in workbook.Worksheets)
            {
                // Arguments are upper-left row 10 and column 5 (zero-based, so cell F11), then
                // height 100 and width 400; the returned index locates the new box.
                int txtBoxIndex = ws.TextBoxes.Add(10, 5, 100, 400);

                var txtBox = ws.TextBoxes[txtBoxIndex];
                txtBox.Text = text;
                txtBox.Font.Size = 36;
                txtBox.Font.IsBold = true;
                txtBox.Font.Color = System.Drawing.Color.LightGray;
                txtBox.RotationAngle = 315; // diagonal
                txtBox.IsLocked = true;
                txtBox.IsPrintable = true;
                // Transparency 1 makes the box fill fully clear, so only the grey text shows over
                // the cells.
                txtBox.FillFormat.Transparency = 1;
                txtBox.Placement = PlacementType.FreeFloating;
            }
        }
        public static void AddWatermarkImages(string imagePath, string watermarkText)
        {
            // Open the original image
            try
            {
                // The bytes go through memory so the Bitmap does not keep the file open, which
                // lets Save below write back to the same path.
                using (var original = new System.Drawing.Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(imagePath))))
                using (var graphics = System.Drawing.Graphics.FromImage(original))
                {
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                    // Define watermark style
                    var font = new System.Drawing.Font("Arial", 40, System.Drawing.FontStyle.Bold);
                    var size = graphics.MeasureString(watermarkText, font);

                    // Position (center, rotated)
                    graphics.TranslateTransform(original.Width / 2f, original.Height / 2f);
                    graphics.RotateTransform(-45); // diagonal

                    // Draw semi-transparent text
                    using (var brush = new System.Drawing.SolidBrush(
                        System.Drawing.Color.FromArgb(80, System.Drawing.Color.LightGray))) // light gray with alpha
                    {
                        // Offsetting by half the measured size centres the text on the image, e.g.
                        // 600 by 60 text on a 1000 by 800 image starts at (-300, -30) from (500,
                        // 400); alpha 80 of 255 is about 31% opacity.
                        graphics.DrawString(watermarkText, font, brush, -size.Width / 2f, -size.Height / 2f);
                    }

                    // Reset rotation so we don’t impact future draws
                    graphics.ResetTransform();

                    // Save new image
                    original.Save(imagePath);
                }
            }
            catch
            {
            }
        }
        public static void AddPdfWatermark(Aspose.Pdf.Document pdf, ToolVersion version)
        {
            try
            {
                // Paid copies return unmarked; Demo, DemoExpired and any other value are stamped.
                if (version == ToolVersion.Paid)
                    return;


                string text;
                // The wording depends on the tool index from the application configuration; index
                // 35 gets the PDF-converter text.
                if (ApplicationConfig.GetObject.GetToolObject().GetToolIndex()==35)
                {
                    text = "Solrevo PDF Converter";
                }
                else
                    text = "Solrevo Document Converter";

                foreach (Aspose.Pdf.Page page in pdf.Pages)
                {
                    // A new stamp per page, all with the same text, angle and opacity.
                    var stamp = new TextStamp(text);

                    // Background = false → watermark is drawn over the content
                    stamp.Background = false;
                    stamp.Opacity = 0.35;
                    stamp.HorizontalAlignment = Aspose.Pdf.HorizontalAlignment.Center;

                    stamp.RotateAngle = -45;

                    // Font: 40pt bold, gray
                    stamp.TextState.FontSize = 40;
                    stamp.TextState.FontStyle = Aspose.Pdf.Text.FontStyles.Bold;
                    stamp.TextState.ForegroundColor = Aspose.Pdf.Color.Gray;

                    page.AddStamp(stamp);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown rather than thrown, so the caller continues with a PDF that may
                // be stamped on only some pages.
                System.Windows.Forms.MessageBox.Show(ex.ToString(), "Watermark Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

            }
        }



    }




}
