/*
 * Plain data holder for one failed conversion, as ConversionAuditService records and reports it.
 */
namespace Document_Viewer.Models
{
    public class FailedConversion
    {
        public string FileName { get; set; }
        public string SourcePath { get; set; }
        public string DestinationPath { get; set; }
        public string TargetFormat { get; set; }
        public string ErrorMessage { get; set; }
    }
}
