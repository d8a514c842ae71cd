/*
 * Plain data holder for one conversion target that ConversionMapProvider lists: its format name and
 * display description.
 */
namespace Document_Viewer.Services
{
    public class FileTypeItem
    {
        public string Extension { get; set; }
        public string Description { get; set; }
    }
}
