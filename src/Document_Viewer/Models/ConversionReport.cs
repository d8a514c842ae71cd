/*
 * Plain data holder for one file's conversion outcome: its success flag, output path and message.
 */
namespace Document_Viewer.Models
{
    public class ConversionReport
    {
        public string FileName { get; set; }
        public bool IsSuccess { get; set; }
        public string OutputPath { get; set; }
        public string Message { get; set; }
    }
}
