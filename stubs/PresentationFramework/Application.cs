// Stand-in for WPF's PresentationFramework where there is none (Mono, which runs the tests): the
// Application whose first instance is Application.Current, as the view models read it. The tests
// copy it beside them; the program builds and runs against the real framework.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows;

public class Application
{
    public Application()
    {
        if (Current == null)
        {
            Current = this;
        }
    }

    public static Application Current { get; private set; }
}
