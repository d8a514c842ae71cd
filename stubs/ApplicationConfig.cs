/*
 * Stand-in for the maker's configuration library (ApplicationConfig). The tool object's index is
 * read from the setting ToolIndex in the running program's appSettings; with no such setting it is 0.
 */
using System.Configuration;

namespace ApplicationConfig
{
    public interface ITool
    {
        int GetToolIndex();
    }

    public static class GetObject
    {
        public static ITool GetToolObject() =>
            new ConfiguredTool(int.TryParse(ConfigurationManager.AppSettings["ToolIndex"], out int index) ? index : 0);

        private sealed class ConfiguredTool : ITool
        {
            private readonly int _index;

            public ConfiguredTool(int index) => _index = index;

            public int GetToolIndex() => _index;
        }
    }
}
