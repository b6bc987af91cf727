/*
 * Builds the M.O.U.S.9 application view and keeps its pages in step with the attached device and
 * with online update checks. ApplicationView creates a branded window with four pages
 * (programming, settings, support, update) and hooks the window's initialize and uninitialize
 * events. On initialize the controller registers for the global language and device-change events,
 * initializes each page and runs an update check. Each device change goes through UpdateDevice,
 * which opens or closes the shared DpiDevice, hands it to the pages and checks for updates again.
 * Update results come back through Event_UpdateInformation, which shows the update page only while
 * a software or driver update is reported.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Pr0fileEditorForms;
using Saitek.Branding.Mainstream;
using Saitek.CustomArgs;
using Saitek.DeviceSeeds;
using Saitek.Devices;
using Saitek.Interfaces;
using MOUS9.Properties;

namespace MOUS9
{
    public class Controller : IProfileDevice, IControllerDllContainsSeed
    {
        /// <summary>
        /// Profiles for this device live in a fixed sub-folder of the shared root folder;
        /// ApplicationView creates it if it is missing.
        /// </summary>
        static readonly string ControllerProfileDirectory = Saitek.Folders.MadCatzRoot + "\\M.O.U.S.9" ;
        static readonly string ProfileLinksFilename = ControllerProfileDirectory + "\\ProgramLinks.xml";
        static readonly string PackageUpdateUrl = "http://www.updates.example/downloads/updates/Packages.txt ";

        const uint USB_VENDOR_ID = 1848;
        const uint USB_PRODUCT_ID = 5909;

        /// <summary>
        /// Null while no device is plugged in or opening it failed; the settings and device
        /// programming pages get this same instance from UpdateDevice.
        /// </summary>
        DpiDevice m_device;
        
        TabItem m_programmingTab, m_settingsTab, m_supportTab, m_updateTab;
        Programming m_programming;
        MOUS9_Programming m_ratProgramming;
        Settings m_settings;
        Support m_support;
        PackageUpdate m_update;

        /// <summary>
        /// Each flag keeps the latest result for its package type, so a reply about one type does
        /// not clear what was found for the other.
        /// </summary>
        bool m_driverUpdateFound, m_softwareUpdateFound;

        public Controller()
        {
        }

        #region IProfileDevice Members

        public void InstallSeed()
        {
            Seeds.Instance.AddSeed(MOUS9.Properties.Resources.MOUS9_Seed);
        }

        public ReadOnlyCollection<IProfileView> Views()
        {
            return null;
        }

        public ReadOnlyCollection<IProfileView> Views(string skinId)
        {
            return null;
        }

        public IApplicationView ApplicationView(string skinId)
        {
            // Runs first so the profile folder exists before the programming page is given it as
            // its root.
            CheckAndCreateControlerProfileDirectory();

            Saitek.Branding.Mainstream.Mainstream theApplicationView = new Mainstream();
            
            theApplicationView.ViewInitialized += Event_ViewInitialized;
            theApplicationView.ViewUninitialized += Event_ViewUninitialized;

            // The update page starts collapsed and only appears once an update is reported.
            m_programmingTab = theApplicationView.AddPage(0);
            {
                m_programming = new Programming();
                m_programming.SetTheProfileRootDirectory(ControllerProfileDirectory);

                // programming drop down menu
                m_ratProgramming = new MOUS9_Programming();
                // The device programming section needs both parents: the window to set up its
                // command sections, and the programming page to forward Apply and Reset to.
                m_ratProgramming.BrandingParent = theApplicationView;
                m_ratProgramming.ProgrammingParent = m_programming;
                m_programming.DeviceProgrammingSection = m_ratProgramming;
                m_programming.DefaultProfile = MOUS9.Properties.Resources.MOUS9_Default;
                m_programming.ProfileLinksFilename = ProfileLinksFilename;

                m_programmingTab.Content = m_programming;
            }

            m_settingsTab = theApplicationView.AddPage(1);
            {
                m_settings = new Settings();
                m_settingsTab.Content = m_settings;
            }

            m_supportTab = theApplicationView.AddPage(2);
            {
                m_support = new Support();
                m_supportTab.Content = m_support;
            }

            m_updateTab = theApplicationView.AddPage(3);
            {
                m_update = new Saitek.Branding.Mainstream.PackageUpdate();
                m_updateTab.Content = m_update;
                m_updateTab.Visibility = Visibility.Collapsed;

                m_update.UpdateInformation += Event_UpdateInformation;
            }
            // Must run after all four pages exist, because it sets a header on each one.
            ApplyLocalizationStrings();

            return theApplicationView;
        }

        #endregion

        void ApplyLocalizationStrings()
        {
            m_programmingTab.Header = Localize.Programming.ToUpper();
            m_settingsTab.Header = Localize.Settings.ToUpper();
            m_supportTab.Header = Localize.Support.ToUpper();
            m_updateTab.Header = Localize.Update.ToUpper();
        }

        void CheckAndCreateControlerProfileDirectory()
        {
            if (!Directory.Exists(ControllerProfileDirectory))
            {
                Directory.CreateDirectory(ControllerProfileDirectory);
            }
        }

        void CheckForUpdates()
        {
            // The calling assembly's version is sent as the current software version.
            Version version = Assembly.GetCallingAssembly().GetName().Version;
            
            m_update.CheckForUpdatedPackage(PackageUpdateUrl,
                                            USB_VENDOR_ID,
                                            USB_PRODUCT_ID,
                                            version,
                                            PackageUpdate.PackageType.Software);

            // With no device open the driver is reported as version 0.0.0.0. Otherwise the driver
            // version is read through the device's link name and parsed from its text form.
            if (m_device != null)
            {
                Saitek.Devices.VersionInfo driverVersion = TorontoDevice.GetDriverVersion(m_device.LinkName);
                version = new Version(driverVersion.ToString());
            } else {
                version = new Version(0, 0, 0, 0);
            }
            m_update.CheckForUpdatedPackage(PackageUpdateUrl,
                                            USB_VENDOR_ID,
                                            USB_PRODUCT_ID,
                                            version,
                                            PackageUpdate.PackageType.Driver);
        }

        #region Events

        //
        // Events
        //
        void Event_ViewInitialized(object sender, EventArgs e)
        {
            // register events
            Saitek.ProfileEvents.EventsInstance.Events.LanguageChanged.Register(Event_LanguagedChanged);
            // These registrations are global, so Event_ViewUninitialized removes the same handlers
            // to stop callbacks after the view is gone.
            Saitek.ProfileEvents.EventsInstance.Events.DeviceChanged.Register(Event_DeviceChanged);

            m_programming.Initialize();
            m_ratProgramming.Initialize();
            m_settings.Initialize();
            m_update.Initialize();
            
            // Runs after m_update.Initialize so the update page is ready before it is asked to
            // check.
            CheckForUpdates();
        }

        void Event_ViewUninitialized(object sender, EventArgs e)
        {
            // unregister events
            Saitek.ProfileEvents.EventsInstance.Events.LanguageChanged.Unregister(Event_LanguagedChanged);
            Saitek.ProfileEvents.EventsInstance.Events.DeviceChanged.Unregister(Event_DeviceChanged);

            m_programming.Uninitialize();
            m_ratProgramming.Uninitialize();
            m_settings.Uninitialize();
            m_update.Uninitialize();
        }

        void UpdateDevice()
        {
            bool deviceChanged = false;
            
            // When the plugged-in seed has the same link name as the open device (compared without
            // regard to case), nothing changes and no update check follows.
            if (Seeds.Instance.CurSeedPluggedIn)
            {
                try
                {
                    if (m_device == null)
                    {
                        m_device = new DpiDevice(Seeds.Instance.PluggedInSeed.LinkName);
                        deviceChanged = true;
                    } else if (String.Compare(m_device.LinkName, Seeds.Instance.PluggedInSeed.LinkName, true, CultureInfo.InvariantCulture) != 0) 
                    {
                        // The old device is closed before the new one is opened. If opening
                        // throws, the catch leaves m_device null and still counts it as a change,
                        // so the pages are cleared.
                        m_device.Close();
                        m_device = new DpiDevice(Seeds.Instance.PluggedInSeed.LinkName);
                        deviceChanged = true;
                    }
                }
                catch
                {
                	m_device = null;
                    deviceChanged = true;
                }
            }
            else
            {
                // With nothing plugged in this always counts as a change, even when m_device was
                // already null, so each such event clears the pages and checks for updates again.
                if (m_device != null) m_device.Close();
                m_device = null;
                deviceChanged = true;
            }

            if (deviceChanged)
            {
                m_settings.Device = m_device;
                m_ratProgramming.Device = m_device;
                
                 try
                {
                    if (m_device == null)
                    {
                        m_programming.Device = null;
                    }
                    else
                    {
                        // The programming page gets its own device object, opened on the same link
                        // name as the DpiDevice. If that fails, the page is left without a device
                        // while the other pages keep the DpiDevice.
                        m_programming.Device = new TorontoDevice(m_device.LinkName);
                    }
                }
                catch (Exception)
                {
                	m_programming.Device = null;
                }

                // The driver version depends on the device, so the check runs again after each
                // change.
                CheckForUpdates();
            }
        }

        void Event_LanguagedChanged(NoArgs args)
        {
            ApplyLocalizationStrings();

            m_settings.ApplyLocalizationStrings();
            m_ratProgramming.ApplyLocalizationStrings();
            m_support.ApplyLocalizationStrings();
            m_update.ApplyLocalizationStrings();
        }

        void Event_DeviceChanged(DeviceChangedArgs args)
        {
            UpdateDevice();
        }

        void Event_UpdateInformation(object sender, UpdateInformationEventArgs e)
        {
            switch (e.PackageType)
            {
                case PackageUpdate.PackageType.Software:
                    m_softwareUpdateFound = e.UpdateAvaiable;
                    break;
                case PackageUpdate.PackageType.Driver:
                    m_driverUpdateFound = e.UpdateAvaiable;
                    break;
            }
            
            // Other package types change no flag, but visibility is still worked out again from
            // both flags.
            if (m_driverUpdateFound || m_softwareUpdateFound)
            {
                m_updateTab.Visibility = Visibility.Visible;
            }
            else
            {
                m_updateTab.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}
