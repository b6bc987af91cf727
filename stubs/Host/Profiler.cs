// Stand-in for the profiler engine and its plugins: the control keeps its aliases and plugins and
// starts and stops them; the plugins keep what they are given.
using System;
using System.Collections.Generic;
using System.Drawing;
using Saitek.Profiler.Plugins;

namespace Saitek.Profiler
{
    public class ProfilerControl
    {
        readonly List<Guid> m_aliases = new List<Guid>();
        readonly List<ProfilerPlugin> m_plugins = new List<ProfilerPlugin>();

        public void AddSupportedAlias(Guid alias)
        {
            m_aliases.Add(alias);
        }

        public void AddPlugin(ProfilerPlugin plugin)
        {
            m_plugins.Add(plugin);
        }

        public void Start()
        {
            m_plugins.ForEach(plugin => plugin.Running = true);
        }

        public void Close()
        {
            m_plugins.ForEach(plugin => plugin.Running = false);
        }
    }
}

namespace Saitek.Profiler.Plugins
{
    public abstract class ProfilerPlugin
    {
        public bool Running { get; set; }
    }

    public class DeviceProfiler : ProfilerPlugin
    {
        readonly string m_name, m_programPath, m_profileFolder;
        readonly Icon m_unprofiledIcon, m_profiledIcon;

        public DeviceProfiler(string name, Icon unprofiledIcon, Icon profiledIcon, string programPath, string profileFolder)
        {
            m_name = name;
            m_unprofiledIcon = unprofiledIcon;
            m_profiledIcon = profiledIcon;
            m_programPath = programPath;
            m_profileFolder = profileFolder;
        }
    }

    public class MagicBus : ProfilerPlugin
    {
        readonly List<string> m_licensedEvents = new List<string>();

        public void AddLicensedEvent(string name)
        {
            m_licensedEvents.Add(name);
        }
    }

    public class HorizontalScroll : ProfilerPlugin
    {
    }

    public class ProfileLinker : ProfilerPlugin
    {
        readonly string m_linksFile;

        public ProfileLinker(string linksFile)
        {
            m_linksFile = linksFile;
        }
    }
}
