// Stand-in for the host profile editor's Programming page: it shows the device's programming
// section and keeps what the plug-in hands it. Profiles themselves are the host's work.
using System.Windows;
using System.Windows.Controls;
using Saitek.Devices;

namespace Pr0fileEditorForms
{
    public class Programming : ContentControl
    {
        string m_profileRootDirectory;

        public UIElement DeviceProgrammingSection
        {
            set { Content = value; }
        }

        public byte[] DefaultProfile { get; set; }

        public string ProfileLinksFilename { get; set; }

        public TorontoDevice Device { get; set; }

        public void SetTheProfileRootDirectory(string directory)
        {
            m_profileRootDirectory = directory;
        }

        public void Initialize()
        {
        }

        public void Uninitialize()
        {
        }

        /// <summary>
        /// Writing the selected profile to the device is the host's work.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Resetting the device against the selected profile is the host's work.
        /// </summary>
        public void Reset()
        {
        }
    }
}
