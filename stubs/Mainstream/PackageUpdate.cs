// Stand-in for the host's update page. The package list it reads is plain text, one package a
// line: type (Software or Driver), vendor id, product id and version, then anything else, such
// as where to get it.
using System;
using System.Linq;
using System.Net;
using System.Windows.Controls;
using Pr0fileEditorForms;

namespace Saitek.Branding.Mainstream
{
    public class PackageUpdate : UserControl
    {
        public enum PackageType
        {
            Software,
            Driver
        }

        readonly TextBlock m_text = new TextBlock();
        readonly string[] m_found = new string[2];

        public event EventHandler<UpdateInformationEventArgs> UpdateInformation;

        public PackageUpdate()
        {
            Content = m_text;
        }

        public void Initialize()
        {
        }

        public void Uninitialize()
        {
        }

        public void ApplyLocalizationStrings()
        {
            m_text.Text = string.Join("\n", m_found.Where(found => found != null).Select(found => Localize.Update + ": " + found));
        }

        /// <summary>
        /// Reads the package list at the url and raises UpdateInformation on this thread, saying
        /// whether it names a newer package of that type for the vid and pid. A list that can't be
        /// read names none.
        /// </summary>
        public void CheckForUpdatedPackage(string url, uint vid, uint pid, Version version, PackageType type)
        {
            WebClient client = new WebClient();
            client.DownloadStringCompleted += (sender, e) =>
            {
                string package = null;
                if (e.Error == null && !e.Cancelled)
                {
                    package = e.Result.Split('\n').FirstOrDefault(line => IsNewer(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries), vid, pid, version, type));
                }
                m_found[(int)type] = package == null ? null : package.Trim();
                ApplyLocalizationStrings();
                client.Dispose();
                UpdateInformation?.Invoke(this, new UpdateInformationEventArgs(type, package != null));
            };
            client.DownloadStringAsync(new Uri(url.Trim()));
        }

        static bool IsNewer(string[] fields, uint vid, uint pid, Version version, PackageType type)
        {
            Version listed;
            return fields.Length >= 4 && fields[0] == type.ToString() && fields[1] == vid.ToString() && fields[2] == pid.ToString()
                && Version.TryParse(fields[3], out listed) && listed > version;
        }
    }

    public class UpdateInformationEventArgs : EventArgs
    {
        public readonly PackageUpdate.PackageType PackageType;
        public readonly bool UpdateAvaiable;

        public UpdateInformationEventArgs(PackageUpdate.PackageType packageType, bool updateAvaiable)
        {
            PackageType = packageType;
            UpdateAvaiable = updateAvaiable;
        }
    }
}
