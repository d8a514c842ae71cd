/*
 * Drives RtfConverter and TxtConverter against small files written into fresh temp folders, then
 * checks what lands on disk or on the console. Each requested format must yield a file named after
 * the source, with the lower-cased format as its extension, and that file must hold both the
 * source text and the watermark text. A missing source must throw FileNotFoundException, and an
 * unknown format name must be logged and write no file while the remaining formats in the same
 * call still convert.
 */
using System.IO;
using Document_Viewer.ViewModels.Converters;
using LicenseApi;
using NUnit.Framework;

namespace Tests;

public class ConverterTests
{
    /// <summary>
    /// The licence stub always answers Demo, so every test here runs the trial path that adds the
    /// watermark.
    /// </summary>
    private static readonly ToolVersion Version = LicenseHelper.GetCurrentToolVersion(15);

    [Test]
    public void RtfConvertsToEachFormatWithTheTrialWatermark()
    {
        string folder = Program.NewTempFolder();
        string source = Path.Combine(folder, "notes.rtf");
        File.WriteAllText(source, @"{\rtf1 Hello rich text}");

        // The format names are in mixed case and the "out" folder does not exist yet, so the test
        // also expects the converter to accept any case and to create the output folder.
        RtfConverter.Convert(source, ["PDF", "docx", "Html"], Path.Combine(folder, "out"), Version);

        foreach (string name in new[] { "notes.pdf", "notes.docx", "notes.html" })
        {
            string text = File.ReadAllText(Path.Combine(folder, "out", name));
            Assert.That(text, Does.Contain("Hello rich text").And.Contain("Solrevo Document Converter"), name);
        }
    }

    [Test]
    public void TxtConvertsToEachFormatWithTheTrialWatermark()
    {
        string folder = Program.NewTempFolder();
        string source = Path.Combine(folder, "readme.txt");
        File.WriteAllText(source, "Plain words");

        // Here the output goes into the source's own folder, and the expected file is
        // "readme.jpeg", so the extension follows the requested name as written.
        TxtConverter.Convert(source, ["pdf", "RTF", "jpeg"], folder, Version);

        foreach (string name in new[] { "readme.pdf", "readme.rtf", "readme.jpeg" })
        {
            string text = File.ReadAllText(Path.Combine(folder, name));
            Assert.That(text, Does.Contain("Plain words").And.Contain("Solrevo Document Converter"), name);
        }
    }

    [Test]
    public void MissingSourceThrowsFromEachConverter()
    {
        string folder = Program.NewTempFolder();
        // Neither source was ever written, so each converter must throw rather than log the
        // failure and carry on.
        Assert.Throws<FileNotFoundException>(() => RtfConverter.Convert(Path.Combine(folder, "none.rtf"), ["PDF"], folder, Version));
        Assert.Throws<FileNotFoundException>(() => TxtConverter.Convert(Path.Combine(folder, "none.txt"), ["PDF"], folder, Version));
    }

    [Test]
    public void UnknownFormatIsLoggedWritesNoFileAndTheOthersStillRun()
    {
        string folder = Program.NewTempFolder();
        string rtf = Path.Combine(folder, "a.rtf");
        string txt = Path.Combine(folder, "b.txt");
        File.WriteAllText(rtf, "rich");
        File.WriteAllText(txt, "plain");

        // The console is redirected to capture the failure messages, and the finally block
        // restores it even if a converter throws, so later output is printed normally.
        var log = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            RtfConverter.Convert(rtf, ["BOGUS", "DOC"], Path.Combine(folder, "rtf"), Version);
            // "JPG" counts as unknown for a text source, although "jpeg" converts in the test
            // above.
            TxtConverter.Convert(txt, ["JPG", "DOC"], Path.Combine(folder, "txt"), Version);
        }
        finally
        {
            System.Console.SetOut(console);
        }

        Assert.That(log.ToString(), Does.Contain("Failed to convert a.rtf to BOGUS").And.Contain("Failed to convert b.txt to JPG"));

        // Each folder must hold only the DOC output. This shows that the unknown format wrote
        // nothing and that listing it ahead of DOC did not stop DOC from running.
        Assert.That(Directory.GetFiles(Path.Combine(folder, "rtf")), Is.EqualTo(new[] { Path.Combine(folder, "rtf", "a.doc") }));
        Assert.That(Directory.GetFiles(Path.Combine(folder, "txt")), Is.EqualTo(new[] { Path.Combine(folder, "txt", "b.doc") }));
    }
}
