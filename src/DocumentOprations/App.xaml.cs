using System.Windows;

namespace DocumentOprations;

public partial class App : Application
{
}
