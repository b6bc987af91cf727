// Stand-in for the host profile editor's library: its plug-in interfaces, folders, events and
// helpers. Only the members that the plug-in and the profiler call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Threading;
using Saitek.CustomArgs;

namespace Saitek.Interfaces
{
    public interface IProfileView
    {
    }

    public interface IApplicationView
    {
    }

    public interface IControllerDllContainsSeed
    {
    }

    public interface IProfileDevice
    {
        void InstallSeed();
        ReadOnlyCollection<IProfileView> Views();
        ReadOnlyCollection<IProfileView> Views(string skinId);
        IApplicationView ApplicationView(string skinId);
    }
}

namespace Saitek
{
    /// <summary>
    /// The host's data folder and programs folder.
    /// </summary>
    public static class Folders
    {
        public static readonly string MadCatzRoot = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\ProfileEditor";
        public static readonly string MadCatzProgramsRoot = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\ProfileEditor";
    }
}

namespace Saitek.CustomArgs
{
    public class NoArgs : EventArgs
    {
    }

    public class DeviceChangedArgs : EventArgs
    {
    }
}

namespace Saitek.ProfileEvents
{
    /// <summary>
    /// One host event: keeps its handlers and calls each of them when the host raises it.
    /// </summary>
    public class ProfileEvent<T> where T : EventArgs
    {
        readonly List<Action<T>> m_handlers = new List<Action<T>>();

        public void Register(Action<T> handler)
        {
            m_handlers.Add(handler);
        }

        public void Unregister(Action<T> handler)
        {
            m_handlers.Remove(handler);
        }

        public void Raise(T args)
        {
            foreach (Action<T> handler in m_handlers.ToArray())
            {
                handler(args);
            }
        }
    }

    public static class EventsInstance
    {
        public static class Events
        {
            public static readonly ProfileEvent<NoArgs> LanguageChanged = new ProfileEvent<NoArgs>();
            public static readonly ProfileEvent<DeviceChangedArgs> DeviceChanged = new ProfileEvent<DeviceChangedArgs>();
            public static readonly ProfileEvent<EventArgs> EditorGotFocus = new ProfileEvent<EventArgs>();
        }
    }
}

namespace Saitek.Helpers
{
    public class Threading
    {
        readonly Dispatcher m_dispatcher = Dispatcher.CurrentDispatcher;

        /// <summary>
        /// Runs the method with the args on the dispatcher of the thread that created this helper.
        /// </summary>
        public void MakeThreadSafe(Action<object[]> method, params object[] args)
        {
            if (m_dispatcher.CheckAccess())
            {
                method(args);
            }
            else
            {
                m_dispatcher.BeginInvoke(method, new object[] { args });
            }
        }
    }
}

namespace Saitek.Internet
{
    public static class Url
    {
        /// <summary>
        /// Opens the url in the default browser. The stand-in has no use for the second argument.
        /// </summary>
        public static void Launch(string url, object context)
        {
            Process.Start(url);
        }
    }
}
