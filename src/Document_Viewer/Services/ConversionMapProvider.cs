/*
 * Lists, for each source file extension, the target formats a user may convert to, each with a
 * display description. GetMap builds a new dictionary on every call, keyed by the lower-case
 * extension without its dot. PDF gets a freshly built list, while the six Word extensions share
 * one static list, the two Excel extensions another and the four image extensions a third.
 * Extensions with no key, such as pptx or gif, are absent, and reading them through the indexer
 * throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace Document_Viewer.Services
{
    public static class ConversionMapProvider
    {
        public static Dictionary<string, List<FileTypeItem>> GetMap()
        {
            // OrdinalIgnoreCase lets "PDF", "Pdf" and "pdf" find the same entry. A key written
            // with a dot, such as ".pdf", still does not match.
            return new Dictionary<string, List<FileTypeItem>>(StringComparer.OrdinalIgnoreCase)
            {
                ["pdf"] = new()
                {
                    new FileTypeItem
                    {
                        Extension = "DOCX",
                        Description = "Convert PDF to Word"
                    },
                    new FileTypeItem
                    {
                        Extension = "TXT",
                        Description = "Extract text from PDF"
                    },
                    new FileTypeItem
                    {
                        Extension = "HTML",
                        Description = "Convert PDF to Web Page"
                    },
                    new FileTypeItem
                    {
                        Extension = "PNG",
                        Description = "Convert PDF pages to images"
                    },
                    new FileTypeItem
                    {
                        Extension = "JPG",
                        Description = "Convert PDF pages to JPEG images"
                    }
                },

                ["docx"] = WordFormats,
                ["doc"] = WordFormats,
                ["docm"] = WordFormats,
                ["dot"] = WordFormats,
                ["dotx"] = WordFormats,
                ["dotm"] = WordFormats,

                ["xls"] = ExcelFormats,
                ["xlsx"] = ExcelFormats,

                ["jpg"] = ImageFormats,
                ["jpeg"] = ImageFormats,
                ["png"] = ImageFormats,
                ["bmp"] = ImageFormats
            };
        }

        /// <summary>
        /// Static lists are built once, before the first GetMap call, and the same instances go
        /// into every map. Changing one of them through any key changes the options for all of its
        /// extensions and for every later map.
        /// </summary>
        private static readonly List<FileTypeItem> WordFormats =
        [
            new()
            {
                Extension = "PDF",
                Description = "Convert Word to PDF"
            },
            new()
            {
                Extension = "DOC",
                Description = "Convert Word to DOC"
            },
            new()
            {
                Extension = "DOCX",
                Description = "Convert Word to DOCX"
            },
            new()
            {
                Extension = "TXT",
                Description = "Extract text from Word"
            },
            new()
            {
                Extension = "HTML",
                Description = "Convert Word to HTML"
            },
            new()
            {
                Extension = "RTF",
                Description = "Convert Word to Rich Text Format"
            },
            new()
            {
                Extension = "ODT",
                Description = "Convert Word to OpenDocument"
            },
            new()
            {
                Extension = "EPUB",
                Description = "Convert Word to eBook"
            }
        ];

        /// <summary>
        /// Only the xls and xlsx keys use this list. Other spreadsheet extensions such as xlsm or
        /// ods have no entry.
        /// </summary>
        private static readonly List<FileTypeItem> ExcelFormats =
        [
            new()
            {
                Extension = "PDF",
                Description = "Convert Excel to PDF"
            },
            new()
            {
                Extension = "CSV",
                Description = "Export worksheet to CSV"
            },
            new()
            {
                Extension = "HTML",
                Description = "Convert Excel to HTML"
            },
            new()
            {
                Extension = "ODS",
                Description = "Convert Excel to OpenDocument Spreadsheet"
            }
        ];

        /// <summary>
        /// The source's own format stays among the targets, so a PNG source is also offered PNG.
        /// The same holds for DOCX in the Word list.
        /// </summary>
        private static readonly List<FileTypeItem> ImageFormats =
        [
            new()
            {
                Extension = "PDF",
                Description = "Convert Image to PDF"
            },
            new()
            {
                Extension = "PNG",
                Description = "Convert Image to PNG"
            },
            new()
            {
                Extension = "JPG",
                Description = "Convert Image to JPG"
            },
            new()
            {
                Extension = "BMP",
                Description = "Convert Image to BMP"
            }
        ];
    }
}
