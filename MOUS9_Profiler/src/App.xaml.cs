/*
 * Runs the WPF application on an STA thread, loading ProfilerWindow.xaml as the startup window
 * before entering the message loop.
 */
using System;
using System.Windows;

namespace MOUS9_Profiler {
  public partial class App : System.Windows.Application {
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void InitializeComponent() {
      this.StartupUri = new System.Uri("ProfilerWindow.xaml", System.UriKind.Relative);
    }

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.STAThreadAttribute()]
    public static void Main() {
      App app = new App();
      app.InitializeComponent();
      app.Run();
    }
  }
}
