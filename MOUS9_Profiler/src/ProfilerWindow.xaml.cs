/*
 * Runs a hidden window that hosts a profiler control for a single running instance. Once the
 * window handle exists, a named mutex decides whether this instance continues; if it does, plugins
 * are registered and the control is started. Closing the window closes the control if one was
 * created.
 */
using System;
using System.Threading;
using Saitek.Profiler;
using Saitek.Profiler.Plugins;
using System.Windows;

namespace MOUS9_Profiler {
  /// <summary>
  /// Interaction logic for ProfilerWindow.xaml
  /// </summary>
  public partial class Profiler : Window {
    private static readonly string ControllerProfileDirectory = Saitek.Folders.MadCatzRoot + "\\M.O.U.S.9";
    private static readonly string ProfileLinksFilename = ControllerProfileDirectory + "\\ProgramLinks.xml";
    private static readonly string StFilename = Saitek.Folders.MadCatzProgramsRoot + "\\M.O.U.S.9\\A.P.P..exe";

    /// <summary>
    /// Requested with initial ownership, which is not granted when another process already holds
    /// this named mutex, so the zero-timeout wait below then fails.
    /// </summary>
    private Mutex m_singleInstanceMutex = new Mutex(true, "{A67A5DD6-09D4-4208-AD9E-E86718077AED}");

    private ProfilerControl m_profilerControl;

    MagicBus m_magicBusPlugin = new MagicBus();

    public Profiler() {
      InitializeComponent();
      // Hidden so the profiler runs without showing the window.
      Visibility = System.Windows.Visibility.Hidden;
    }

    protected override void OnSourceInitialized(EventArgs e) {
      base.OnSourceInitialized(e);
      // A zero timeout makes this check non-blocking, so a second instance closes at once without
      // creating the control.
      if (!m_singleInstanceMutex.WaitOne(TimeSpan.Zero, true)) {
        Close();
        return;
      }

      m_profilerControl = new ProfilerControl();

      m_profilerControl.AddSupportedAlias(new System.Guid("b60f3a95-ef44-4224-9d97-3440ad83c852"));

      m_profilerControl.AddPlugin(new DeviceProfiler("M.O.U.S.9", MOUS9_Profiler.Properties.Resources.Unprofiled,
              MOUS9_Profiler.Properties.Resources.Profiled, StFilename, ControllerProfileDirectory));

      m_magicBusPlugin.AddLicensedEvent("Microsoft.InstantViewer.Show");
      m_magicBusPlugin.AddLicensedEvent("Microsoft.Magnify.KeyDown");
      m_magicBusPlugin.AddLicensedEvent("Microsoft.Magnify.KeyUp");
      m_profilerControl.AddPlugin(m_magicBusPlugin);

      m_profilerControl.AddPlugin(new HorizontalScroll());

      m_profilerControl.AddPlugin(new ProfileLinker(ProfileLinksFilename));

      // Start is called only after every plugin has been added.
      m_profilerControl.Start();
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
      base.OnClosing(e);

      // Null when this instance closed early in OnSourceInitialized.
      if (m_profilerControl != null) {
        m_profilerControl.Close();
      }
    }
  }
}
