/*
 * A user control that holds the device programming section: ten command sections plus Apply and
 * Reset buttons. Apply and Reset only forward to the programming page set through
 * ProgrammingParent. Apply is enabled only while a device is assigned. BrandingParent must be set
 * before Initialize, which uses it to set up the command sections.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Pr0fileEditorForms;
using Saitek.Branding.Mainstream;
using Saitek.Devices;
using Saitek.ProfileControl;

namespace MOUS9
{
    public partial class MOUS9_Programming : UserControl
    {
        CommandSection[] m_sectionList;
        Programming m_programmingParent;
        DpiDevice m_device;

        public MOUS9_Programming()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be set before Initialize, which calls SetupCommandSection on it.
        /// </summary>
        public Mainstream BrandingParent { get; set; }
        
        public DpiDevice Device
        {
            set
            {
                m_device = value;
                // Assigning the device refreshes the Apply button at once, so it follows device
                // changes without any further call.
                UpdateApplyStatus();
            }
        }

        public Programming ProgrammingParent
        {
            set
            {
                m_programmingParent = value;
            }
        }

        public void Initialize()
        {
            // The list is built here and not in the constructor, so Uninitialize only works after
            // Initialize has run.
            m_sectionList = new CommandSection[] { w_button1, w_button2, w_button3, w_button4, w_button5, w_button6, w_button7, w_button8, w_button9, w_button10};
            
            ApplyLocalizationStrings();
            
            w_apply.Click += Event_Apply_Click;
            w_reset.Click += Event_Reset_Click;
            // Called here as well because the device may have been assigned before the buttons
            // were wired.
            UpdateApplyStatus();

            BrandingParent.SetupCommandSection(m_sectionList);
            foreach (CommandSection section in m_sectionList)
            {
                section.Initialize();
            }
        }

        public void Uninitialize()
        {
            foreach (CommandSection section in m_sectionList)
            {
                section.Uninitialize();
            }
        }

        public void ApplyLocalizationStrings()
        {
            w_apply.Content = Localize.Apply.ToUpper();
            w_reset.Content = Localize.Reset.ToUpper();
        }

        void UpdateApplyStatus()
        {
            // No device means nothing to apply to, so the button is disabled.
            if (m_device == null)
            {
                w_apply.IsEnabled = false;
                return;
            }
            
            w_apply.IsEnabled = true;
        }

        void Event_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored until the programming parent has been assigned.
            if (m_programmingParent == null) return;
            m_programmingParent.Apply();
        }

        /// <summary>
        /// Reset current device against seleccted profile
        /// </summary>
        void Event_Reset_Click(object sender, RoutedEventArgs e)
        {
            if (m_programmingParent == null) return;
            m_programmingParent.Reset();
        }
    }
}
