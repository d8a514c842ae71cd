using System.Runtime.InteropServices;
using System.Windows;

namespace DocumentOprations.Views;

/// <summary>
/// COM-visible so the preview's script host can call into this object.
/// </summary>
[ComVisible(true)]
public class PreviewScriptBridge
{
    private readonly MainWindow _owner;

    public PreviewScriptBridge(MainWindow owner) => _owner = owner;
}
