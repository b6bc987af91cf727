// Example host: does the host profile editor's part for the plug-in, and no more. It installs the
// seed, shows the plug-in's view in a window and, once the view has loaded, reports a device
// change as the host does when it looks for the mouse.
using System;
using System.Windows;
using MOUS9;
using Saitek.CustomArgs;
using Saitek.ProfileEvents;

namespace MOUS9_Example
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Controller controller = new Controller();
            controller.InstallSeed();

            FrameworkElement view = (FrameworkElement)controller.ApplicationView(null);
            // Added after the view's own Loaded handler, which raises ViewInitialized.
            view.Loaded += (sender, e) => EventsInstance.Events.DeviceChanged.Raise(new DeviceChangedArgs());

            new Application().Run(new Window { Content = view });
        }
    }
}
