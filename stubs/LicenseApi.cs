/*
 * Stand-in for the maker's licence library (LicenseApi), whose licence server cannot be reached
 * here. It always answers Demo: no key, setting or switch makes it answer Paid or Licensed.
 */
namespace LicenseApi
{
    public enum ToolVersion
    {
        Demo,
        DemoExpired,
        Paid,
        Licensed
    }

    public static class LicenseHelper
    {
        public static ToolVersion GetCurrentToolVersion(int toolIndex) => ToolVersion.Demo;
    }
}
