/*
 * Collects failed conversions in memory and writes them on request as one plain-text log in a
 * ConversionReports subfolder of the given output folder. AddFailure appends entries for the life
 * of the instance. WriteFailureReportAsync reads the entries but never clears them, so a second
 * call writes every earlier failure again.
 */
using Document_Viewer.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Document_Viewer.Services
{
    public class ConversionAuditService
    {
        private readonly List<FailedConversion> _failedEntries = new();

        public void AddFailure(
            string fileName,
            string source,
            string destination,
            string targetFormat,
            string error)
        {
            _failedEntries.Add(new FailedConversion
            {
                FileName = fileName,
                SourcePath = source,
                DestinationPath = destination,
                TargetFormat = targetFormat,
                ErrorMessage = error
            });
        }

        public bool HasFailures =>
            _failedEntries.Any();

        public async Task WriteFailureReportAsync(
            string outputFolder)
        {
            // With no failures, no folder or file is created.
            if (!_failedEntries.Any())
                return;

            string reportFolder =
                Path.Combine(
                    outputFolder,
                    "ConversionReports");

            Directory.CreateDirectory(reportFolder);

            // The file name carries the local time to the second, in yyyyMMdd_HHmmss form.
            string reportFile =
                Path.Combine(
                    reportFolder,
                    $"FailedConversions_{DateTime.Now:yyyyMMdd_HHmmss}.log");

            System.Text.StringBuilder sb =
                new();

            sb.AppendLine("FAILED CONVERSION REPORT");
            sb.AppendLine(new string('-', 80));

            // Each failure becomes six labelled lines plus a blank line, in the order AddFailure
            // received them.
            foreach (var item in _failedEntries)
            {
                sb.AppendLine($"File        : {item.FileName}");
                sb.AppendLine($"Source      : {item.SourcePath}");
                sb.AppendLine($"Destination : {item.DestinationPath}");
                sb.AppendLine($"Format      : {item.TargetFormat}");
                sb.AppendLine("Status      : FAILED");
                sb.AppendLine($"Reason      : {item.ErrorMessage}");
                sb.AppendLine();
            }

            await File.WriteAllTextAsync(
                reportFile,
                sb.ToString());
        }
    }
}
