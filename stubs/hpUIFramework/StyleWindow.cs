// Stand-in for the UI framework's StyleWindow (hpUIFramework), the base of the program's windows
// and dialogs: a plain WPF window; the framework's own look is not to be had here.
using System.Windows;

namespace hpUIFramework
{
    public class StyleWindow : Window
    {
    }
}
