namespace MOUS9_Profiler.Properties {
  using System;


  /// <summary>
  ///   A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  internal class Resources {
    private static global::System.Resources.ResourceManager resourceMan;

    internal Resources() {
    }

    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    internal static global::System.Resources.ResourceManager ResourceManager {
      get {
        if (object.ReferenceEquals(resourceMan, null)) {
          resourceMan = new global::System.Resources.ResourceManager("MOUS9_Profiler.Properties.Resources", typeof(Resources).Assembly);
        }
        return resourceMan;
      }
    }

    /// <summary>
    ///   The tray icon while no profile is loaded: a blank placeholder.
    /// </summary>
    internal static global::System.Drawing.Icon Unprofiled {
      get {
        return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Unprofiled")));
      }
    }

    /// <summary>
    ///   The tray icon while a profile is loaded: a blank placeholder.
    /// </summary>
    internal static global::System.Drawing.Icon Profiled {
      get {
        return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Profiled")));
      }
    }
  }
}
