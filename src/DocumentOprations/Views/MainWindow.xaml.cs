/*
 * Picks a converter by the source file's extension, both for the preview in Browse_Click and for
 * the real run in Convert_Click. The preview converts to HTML in a throwaway temp folder and reads
 * the page back. It then keeps the page in the cache under the file path, so browsing to the same
 * file again skips conversion. The real run judges each format by whether its expected output file
 * exists, records misses in an audit service and writes the report to the output folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Document_Viewer.Services;
using Document_Viewer.ViewModels.Converters;
using LicenseApi;
using Microsoft.Win32;

namespace DocumentOprations.Views;

/// <summary>
/// Converts the chosen .rtf or .txt file to the formats typed in, reports the formats that wrote
/// no output, and previews the source as HTML through a cache held for the window's lifetime.
/// </summary>
public partial class MainWindow : Window
{
    /// <summary>
    /// Lives as long as the window; the Closed handler is the only place it is disposed.
    /// </summary>
    private readonly PreviewCacheManager _previewCache = new();

    public MainWindow()
    {
        InitializeComponent();
        Closed += (_, _) => _previewCache.Dispose();
    }

    /// <summary>
    /// Any extension other than .rtf, including none, goes to the text converter.
    /// </summary>
    private static void RunConverter(string source, IEnumerable<string> formats, string outputFolder)
    {
        ToolVersion version = LicenseHelper.GetCurrentToolVersion(15);
        if (Path.GetExtension(source).Equals(".rtf", StringComparison.OrdinalIgnoreCase))
            RtfConverter.Convert(source, formats, outputFolder, version);
        else
            TxtConverter.Convert(source, formats, outputFolder, version);
    }

    private void Browse_Click(object sender, RoutedEventArgs e)
    {
        var dialog = new OpenFileDialog { Filter = "Documents (*.rtf;*.txt)|*.rtf;*.txt" };
        if (dialog.ShowDialog(this) != true)
            return;

        SourceBox.Text = dialog.FileName;
        // A null result is a cache miss.
        string html = _previewCache.GetCachedPage(dialog.FileName);
        if (html == null)
        {
            // A fresh GUID folder name keeps one preview's output apart from any other.
            string previewFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            RunConverter(dialog.FileName, ["HTML"], previewFolder);
            string page = Path.Combine(previewFolder, Path.GetFileNameWithoutExtension(dialog.FileName) + ".html");
            html = File.Exists(page) ? File.ReadAllText(page) : null;
            Directory.Delete(previewFolder, true);
            // Nothing is cached on failure, so browsing to the same file again retries the
            // conversion.
            if (html == null)
            {
                StatusText.Text = "No preview could be made for this file.";
                return;
            }
            _previewCache.CachePage(dialog.FileName, html);
        }

        // Set before navigating so the page's script can reach the bridge through window.external.
        PreviewBrowser.ObjectForScripting = new PreviewScriptBridge(this);
        PreviewBrowser.NavigateToString(html);
    }

    private async void Convert_Click(object sender, RoutedEventArgs e)
    {
        string source = SourceBox.Text.Trim();
        string outputFolder = FolderBox.Text.Trim();
        // For "pdf, ,HTML" this yields ["pdf", "HTML"], since empty entries are dropped.
        string[] formats = FormatsBox.Text.Split(',').Select(f => f.Trim()).Where(f => f.Length > 0).ToArray();
        if (source.Length == 0 || outputFolder.Length == 0 || formats.Length == 0)
        {
            StatusText.Text = "Enter a source file, an output folder and at least one format.";
            return;
        }

        string error = null;
        try
        {
            RunConverter(source, formats, outputFolder);
        }
        catch (Exception ex)
        {
            error = ex.Message;
        }

        // The converters swallow per-format errors, so a format counts as failed when its output
        // is not on disk.
        var audit = new ConversionAuditService();
        int written = 0;
        foreach (string format in formats)
        {
            // The extension is the format in lower case, so "HTML" is looked for as name.html.
            string output = Path.Combine(outputFolder, Path.GetFileNameWithoutExtension(source) + "." + format.ToLowerInvariant());
            // If the converter threw, every format is recorded as failed with the exception's
            // message, even where a file exists.
            if (error == null && File.Exists(output))
                written++;
            else
                audit.AddFailure(Path.GetFileName(source), source, output, format, error ?? "No output was written.");
        }

        await audit.WriteFailureReportAsync(outputFolder);
        StatusText.Text = $"{written} of {formats.Length} outputs written"
            + (audit.HasFailures ? "; a failure report was written to ConversionReports." : ".");
    }
}

/// <summary>
/// ComVisible is required for an object assigned to the WebBrowser's ObjectForScripting.
/// </summary>
[ComVisible(true)]
public class PreviewScriptBridge
{
    private readonly MainWindow _owner;

    public PreviewScriptBridge(MainWindow owner) => _owner = owner;
}
