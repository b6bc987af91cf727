/*
 * Settings page for a device exposed as a DpiDevice. When a device is assigned, it searches the
 * HID devices for the matching data interface, starts a reader for its replies, and starts a
 * background thread that asks for the battery level every second. Replies arrive on the reader and
 * pass through m_threadHelper to update the battery gauge, the DPI control and the AC pan menus.
 * User edits only set the three m_*Updated flags; Apply sends just the flagged settings as 10-byte
 * reports and then the save packet. Initialize must run to fill and hook the AC pan menus and the
 * DPI and focus events.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Markup;
using System.Diagnostics;
using System.Threading;

using Saitek.ProfileEvents;
using Saitek.Devices;
using Saitek.Helpers;

namespace MOUS9
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UserControl
    {
        #region contants

        /// <summary>
        /// Every report is 10 bytes, and Event_HidDataReceived dispatches replies on their second
        /// byte, which matches the second byte of these requests: 0xF1 for the battery, 0x06 for AC
        /// pan, 0x02 for DPI.
        /// </summary>
        private static readonly byte[] RequestBatteryLevel       = new byte[] { 0xFF, 0xF1, 0x03, 0, 0, 0, 0, 0, 0, 0 };
        private static readonly byte[] RequestAcPanAssignment    = new byte[] { 0xFF, 0x06, 0x02, 0, 0, 0, 0, 0, 0, 0 };
        private static readonly byte[] SavePacket                = new byte[] { 0xFF, 0xF1, 0x01, 0, 0, 0, 0, 0, 0, 0 };
        private static readonly byte[] RequestDpi                = new byte[] { 0xFF, 0x02, 0x02, 0x01, 0, 0, 0, 0, 0, 0 };
        /// <summary>
        /// ResetToDefaults writes this value to the DPI control, with the same value on both axes.
        /// </summary>
        private static readonly Saitek.Devices.Sensors.DpiValue DefaultDpiValues = new Saitek.Devices.Sensors.DpiValue( 990, 990, true );

        /// <summary>
        /// A HidDevice becomes the data channel only when its Interface and InterfaceColumn equal
        /// these values, while a BtleDevice is matched on the column alone.
        /// </summary>
        private const UInt16 DataDeviceInterface  = 1;
        private const UInt16 DataDeviceColumn     = 2;

        #endregion contants

        #region variables

        private Saitek.Devices.DpiDevice  m_device     = null;
        private Saitek.Devices.HidDevice  m_dataDevice = null;

        /// <summary>
        /// Every reply handler in Event_HidDataReceived goes through MakeThreadSafe on this helper
        /// instead of touching the controls directly.
        /// </summary>
        private Saitek.Helpers.Threading m_threadHelper = new Saitek.Helpers.Threading();

        /// <summary>
        /// Dirty flags set by the control events and ResetToDefaults; Apply sends only the flagged
        /// settings and clears each flag once it has been sent.
        /// </summary>
        private bool m_precisionAimUpdated = false;
        private bool m_acPanUpdated        = false;
        private bool m_dpiValueUpdated     = false;

        /// <summary>
        /// Multiplier from battery percentage to MinutesLeft, so 50 percent shows 50 * 5256 =
        /// 262800.
        /// </summary>
        private const UInt32 BatteryMinutesPerPercent = 5256;

        /// <summary>
        /// Loop condition for Thread_BatteryReader; clearing it ends the loop after the current
        /// one-second sleep.
        /// </summary>
        private bool m_runBatteryReadThread = false;
        private Thread m_batteryReadThread = null;

        /// <summary>
        /// Its HidDataReceived event delivers every reply, and SetupDataAcquisition replaces it
        /// each time the data device changes.
        /// </summary>
        private Saitek.Devices.HidDeviceReader m_deviceReader = null;

        #endregion variables

        
        /// <summary>
        /// Initializes new inst.
        /// </summary>
        public Settings()
        {
            InitializeComponent();
        }

        #region properties

        /// <summary>
        /// Write-only. A null value only disables Apply. Otherwise each enumerated device is opened
        /// in turn until one matches, and any device that throws while opening or checking is
        /// skipped. A match becomes m_dataDevice and restarts data acquisition, and then the page
        /// is refreshed.
        /// </summary>
        public Saitek.Devices.DpiDevice Device
        {
            set
            {
                m_device = value;

                if ( m_device == null )
                {
                    UpdatePageWithDeviceSettings();
                    return;
                }
                
                Saitek.Devices.DeviceList list = new DeviceList( Saitek.Devices.HidDevice.InterfaceGuid );
                Saitek.Devices.HidDevice hidDevice = null;

                bool foundDevice = false;

                list.EnumerateExistingDevices();

                foreach ( Saitek.Devices.Device device in list.Devices )
                {
                    // The device opened on the last pass did not match, so it is disposed before
                    // the next one is opened.
                    if ( hidDevice != null ) hidDevice.Dispose();
                    hidDevice = null;

                    try
                    {
                        hidDevice = new Saitek.Devices.HidDevice( device.LinkName );

                        // The first match wins, and break leaves hidDevice open so it can be used
                        // below.
                        if ( hidDevice.Vid == value.Vid && hidDevice.Pid == value.Pid && hidDevice.Interface == DataDeviceInterface && hidDevice.InterfaceColumn == DataDeviceColumn )
                        {
                            foundDevice = true;
                            break;
                        }
                        else if ( Saitek.Devices.BtleDevice.IsBtleDevice( device.LinkName ) )
                        {
                            // Reached only when the HID check fails; the Interface number is not
                            // compared here.
                            Saitek.Devices.BtleDevice btleDevice = new Saitek.Devices.BtleDevice( device.LinkName );

                            if ( btleDevice.Vid == value.Vid && btleDevice.Pid == value.Pid && btleDevice.InterfaceColumn == DataDeviceColumn )
                            {
                                foundDevice = true;
                                break;
                            }
                        }
                    }
                    catch
                    {
                        // ignore it
                    }
                }

                if ( foundDevice == true )
                {
                    Saitek.Devices.HidDevice previousDataDevice = m_dataDevice;

                    m_dataDevice = hidDevice;

                    SetupDataAcquisition();

                    // The data device it replaces is disposed once its polling has stopped.
                    if ( previousDataDevice != null ) previousDataDevice.Dispose();
                }
                else
                {
                    // dispose of unused HID device.
                    if ( hidDevice != null ) hidDevice.Dispose();
                }

                // Runs whether or not a match was found; with no match, requests go through
                // whatever m_dataDevice already holds, or are dropped when it is null.
                UpdatePageWithDeviceSettings();

                GC.Collect();
            }
        }

        /// <summary>
        /// Write-only alternative to Device that sets the data channel directly and restarts the
        /// reader and battery polling, with no search and no page refresh.
        /// </summary>
        public Saitek.Devices.HidDevice DataDevice
        {
            set
            {
                m_dataDevice = value;

                SetupDataAcquisition();
            }
        }

        #endregion properties

        #region public methods
        
        /// <summary>
        /// Starts the battery gauge at zero and hooks the precision control, whose changes only
        /// mark it for the next Apply.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            ApplyLocalizationStrings();

            w_batteryLevel.Percentage = 0;
            w_batteryLevel.MinutesLeft = 0;

            w_precisionAim.ValueChanged += new EventHandler( Event_PrecisionAim_ValueChanged );
            w_precisionAim.TitleLocalization = "PrecisionControl";
        }

        /// <summary>
        /// Rereads the button captions and AC pan names for the current UI culture; LocalizeAcPan
        /// updates entries by the same ids that SetupAcPan adds.
        /// </summary>
        public void ApplyLocalizationStrings( )
        {
            w_reset.Content             = Pr0fileEditorForms.Localize.Reset.ToUpper();
            w_apply.Content             = Pr0fileEditorForms.Localize.Apply.ToUpper();
            w_mouseSettings.Content     = Pr0fileEditorForms.Localize.WindowsMouseSettings.ToUpper();

            w_precisionAim.ApplyLocalizationStrings();
            w_precisionAim.TitleLocalization = "PrecisionControl";
            w_batteryLevel.ApplyLocalizationStrings();
            w_dpiControl.ApplyLocalizationStrings();

            w_acPanAssignment.ApplyLocalizationStrings();
            w_batteryLevel.ApplyLocalizationStrings();

            LocalizeAcPan( );
        }

        /// <summary>
        /// Fills the AC pan menus and hooks DPI changes and the two focus events that refresh the
        /// page from the device.
        /// </summary>
        public void Initialize()
        {
            // setup the AC pan menu with a list of button controls...
            SetupAcPan();

            w_dpiControl.DpiChanged += new EventHandler<Saitek.Branding.Mainstream.DpiEventArgs>( Event_DpiChanged );

            GotFocus += new RoutedEventHandler( Event_Settings_GotFocus );
            Saitek.ProfileEvents.EventsInstance.Events.EditorGotFocus.Register( Event_EditorGotFocus );
        }

        /// <summary>
        /// Removing a newly created delegate works because delegate equality compares the target
        /// and the method.
        /// </summary>
        public void Uninitialize()
        {
            w_dpiControl.DpiChanged -= new EventHandler<Saitek.Branding.Mainstream.DpiEventArgs>( Event_DpiChanged );

            GotFocus -= new RoutedEventHandler( Event_Settings_GotFocus );
            Saitek.ProfileEvents.EventsInstance.Events.EditorGotFocus.Unregister( Event_EditorGotFocus );
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// All three flags are set before the controls change, so Apply sends precision 100, AC pan
        /// ids 11 and 12, the default DPI, and then the save packet.
        /// </summary>
        private void ResetToDefaults()
        {
            // reset Precision Aim...
            m_precisionAimUpdated = true;
            w_precisionAim.Value = 100;

            // reset AC Pan assignments...
            m_acPanUpdated = true;
            w_acPanAssignment.ScrollLeftId = 11;
            w_acPanAssignment.ScrollRightId = 12;

            m_dpiValueUpdated = true;
            w_dpiControl.SetDpiValue( DefaultDpiValues, 1 );

            Apply();
        }

        /// <summary>
        /// Does nothing without a device. Precision goes through DpiDevice properties, while AC pan
        /// and DPI go as reports on the data device, and the save packet is sent on every call even
        /// when no flag is set.
        /// </summary>
        private void Apply()
        {
            if ( m_device == null ) return;

            if ( m_precisionAimUpdated )
            {
                m_device.PrecisionX = (int)w_precisionAim.Value;
                m_device.PrecisionY = (int)w_precisionAim.Value;
                m_precisionAimUpdated = false;
            }
            
            if ( m_acPanUpdated )
            {
                SendAcPanAssignments( w_acPanAssignment.ScrollLeftId, w_acPanAssignment.ScrollRightId );
                m_acPanUpdated = false;
            }

            if ( m_dpiValueUpdated )
            {
                // Only the DPI of the control's current mode is sent.
                UInt32 dpiMode = w_dpiControl.DpiMode;

                SendDpiToDevice( dpiMode, w_dpiControl.GetDpiValue(dpiMode) );
                m_dpiValueUpdated = false;
            }

            SendDataToDevice( SavePacket );
        }

        /// <summary>
        /// Precision is copied from the device at once, but AC pan and DPI arrive later as replies
        /// handled in Event_HidDataReceived.
        /// </summary>
        private void UpdatePageWithDeviceSettings()
        {
            if ( m_device != null )
            {
                w_apply.IsEnabled = true;

                // Only PrecisionX is shown; Apply writes the same value to both axes.
                w_precisionAim.Value = (uint)m_device.PrecisionX;

                SendDataToDevice( RequestAcPanAssignment );
                SendDataToDevice( RequestDpi );
            }
            else
            {
                w_apply.IsEnabled = false;
            }
        }

        /// <summary>
        /// The old reader is stopped and unhooked first, so none of its replies reach the page
        /// after the switch.
        /// </summary>
        private void SetupDataAcquisition()
        {
            // if there was a previous device reader, then clean it up.
            if ( m_deviceReader != null )
            {
                m_deviceReader.StopReadThread();
                m_deviceReader.HidDataReceived -= new EventHandler<Saitek.Devices.HidDataEventArgs>( Event_HidDataReceived );
            }

            if ( m_dataDevice != null )
            {
                m_deviceReader = new Saitek.Devices.HidDeviceReader( m_dataDevice.LinkName );
                m_deviceReader.HidDataReceived += new EventHandler<HidDataEventArgs>( Event_HidDataReceived );
                m_deviceReader.StartReadThread();

                // The previous polling thread, if any, ends before another starts.
                m_runBatteryReadThread = false;
                if ( m_batteryReadThread != null ) m_batteryReadThread.Join();

                // start a thread that will continuously read battery life from the device
                m_runBatteryReadThread = true;
                m_batteryReadThread = new Thread( new ThreadStart( Thread_BatteryReader ) );
                m_batteryReadThread.Start();
            }
            else
            {
                // This only clears the flag, and the thread ends after its current sleep.
                m_runBatteryReadThread    = false;

                w_batteryLevel.Percentage = 0;
                w_batteryLevel.MinutesLeft = 0;
            }
        }

        /// <summary>
        /// Entry 0 is the blank choice. Each ControlButton in the current seed's ControlList is
        /// added with the low byte of its Hid as its id, which is also what SendAcPanAssignments
        /// writes; for example, Hid 0x0105 becomes id 0x05. Without a list, the method returns
        /// before hooking the change events.
        /// </summary>
        private void SetupAcPan()
        {
            // add an unassigned entry...
            w_acPanAssignment.AddScrollLeftItem( 0, string.Empty );
            w_acPanAssignment.AddScrollRightItem( 0, string.Empty );

            SaiNode.Schema.SD.ControlButton    buttonControl;

            ushort      hid;
            
            SaiNode.Schema.SD.ControlList controlList = Saitek.DeviceSeeds.Seeds.Instance.CurSeed.Controller.FindChildRecursive( SaiNode.Schema.SD.ControlList.StaticTag ) as SaiNode.Schema.SD.ControlList;

            if ( controlList == null ) return;

            foreach ( SaiNode.Schema.SD.NodeControl node in controlList )
            {
                if ( node is SaiNode.Schema.SD.ControlButton )
                {
                    buttonControl = node as SaiNode.Schema.SD.ControlButton;

                    hid = (UInt16)(buttonControl.Hid & 0xff);

                    w_acPanAssignment.AddScrollLeftItem(  hid, buttonControl.Name );
                    w_acPanAssignment.AddScrollRightItem( hid, buttonControl.Name );
                }
            }

            w_acPanAssignment.ScrollLeftChanged += new EventHandler<Saitek.Branding.Mainstream.AcPanEventArgs>( Event_ScrollChanged );
            w_acPanAssignment.ScrollRightChanged += new EventHandler<Saitek.Branding.Mainstream.AcPanEventArgs>( Event_ScrollChanged );
        }

        /// <summary>
        /// Walks the same ControlList as SetupAcPan and replaces each entry's text with the
        /// resource keyed by the button's Name.
        /// </summary>
        private void LocalizeAcPan()
        {
            // add an unassigned entry...
            w_acPanAssignment.UpdateScrollLeftItem( 0, Pr0fileEditorForms.Localize.NotAssigned );
            w_acPanAssignment.UpdateScrollRightItem( 0, Pr0fileEditorForms.Localize.NotAssigned );

            SaiNode.Schema.SD.ControlButton    buttonControl;

            ushort      hid;
            string      name;

            SaiNode.Schema.SD.ControlList controlList = Saitek.DeviceSeeds.Seeds.Instance.CurSeed.Controller.FindChildRecursive( SaiNode.Schema.SD.ControlList.StaticTag ) as SaiNode.Schema.SD.ControlList;

            if ( controlList == null ) return;

            foreach ( SaiNode.Schema.SD.NodeControl node in controlList )
            {
                if ( node is SaiNode.Schema.SD.ControlButton )
                {
                    buttonControl = node as SaiNode.Schema.SD.ControlButton;

                    hid = (UInt16)(buttonControl.Hid & 0xff);

                    // GetString returns null when no resource has that name.
                    name = Pr0fileEditorForms.Localize.ResourceManager.GetString( buttonControl.Name, System.Globalization.CultureInfo.CurrentUICulture );

                    w_acPanAssignment.UpdateScrollLeftItem( hid, name );
                    w_acPanAssignment.UpdateScrollRightItem( hid, name );
                }
            }

            w_acPanAssignment.ApplyLocalizationStrings();
        }

        /// <summary>
        /// The two ids go into bytes 3 and 4, and the byte casts keep only the low 8 bits, like the
        /// ids SetupAcPan builds.
        /// </summary>
        private void SendAcPanAssignments( UInt16 left, UInt16 right )
        {
            byte[] packet = { 0xFF, 0x06, 0x01, 0, 0, 0, 0, 0, 0, 0 };

            packet[3] = (byte)left;
            packet[4] = (byte)right;

            SendDataToDevice( packet );
        }

        /// <summary>
        /// Byte 3 carries the mode, and bytes 4 and 5 carry the X and Y counts.
        /// </summary>
        private void SendDpiToDevice( UInt32 mode, Saitek.Devices.Sensors.DpiValue d )
        {
            byte[] packet = { 0xFF, 0x02, 0x01, 0, 0, 0, 0, 0, 0, 0 };

            packet[3] = (byte)mode;
            packet[4] = ConvertDpiToCount( d.XAxis );
            packet[5] = ConvertDpiToCount( d.YAxis );

            SendDataToDevice( packet );
        }

        /// <summary>
        /// Returns -1 when there is no data device, otherwise the SetReport result, which callers
        /// here ignore.
        /// </summary>
        private int SendDataToDevice( byte[] data )
        {
            if ( m_dataDevice == null ) return -1;

            return m_dataDevice.SetReport( data );
        }

        /// <summary>
        /// Integer division truncates and the byte cast keeps the low 8 bits: with a step of 50,
        /// 990 gives 19, and with a step of 10, 2600 gives 260, which wraps to 4.
        /// </summary>
        private byte ConvertDpiToCount( UInt32 dpi )
        {
            UInt32 adjustedValue = dpi / w_dpiControl.DpiStep;

            return (byte)adjustedValue;
        }

        /// <summary>
        /// Reverses ConvertDpiToCount but loses the remainder: with a step of 50, count 19 gives
        /// 950, not 990.
        /// </summary>
        private UInt16 ConvertCountToDpi( byte count )
        {
            return (UInt16)(count * w_dpiControl.DpiStep);
        }

        #endregion private methods

        #region event handlers
        
        /// <summary>
        /// Called through m_threadHelper with byte 3 of a battery reply.
        /// </summary>
        private void UpdateBatteryLife( object[] args )
        {
            byte value = (byte)args[0];

            w_batteryLevel.Percentage = value;
            w_batteryLevel.MinutesLeft = value * BatteryMinutesPerPercent;
        }

        /// <summary>
        /// Receives bytes 3 and 4 of the AC pan reply, in the order SendAcPanAssignments writes
        /// them.
        /// </summary>
        private void UpdateAcPanAssignments( object[] args )
        {
            w_acPanAssignment.ScrollLeftId = (byte)args[0];
            w_acPanAssignment.ScrollRightId = (byte)args[1];
        }

        /// <summary>
        /// Byte 4 of the DPI reply is scaled back to DPI and used for both axes.
        /// </summary>
        private void UpdateDpi( object[] args )
        {
            UInt16 dpiValue = ConvertCountToDpi( (byte)args[0] );

            w_dpiControl.SetDpiValue( new Saitek.Devices.Sensors.DpiValue( dpiValue, dpiValue, true ), 1 );
        }

        /// <summary>
        /// Marked as a background thread, so it does not keep the process alive; each answer comes
        /// back through Event_HidDataReceived.
        /// </summary>
        private void Thread_BatteryReader()
        {
            Thread.CurrentThread.IsBackground = true;

            while ( m_runBatteryReadThread )
            {
                SendDataToDevice( RequestBatteryLevel );

                // sleep for one second...
                Thread.Sleep( 1000 );
            }
        }

        /// <summary>
        /// Occurs when the user clicks on the ACPan assignment item and selects a new value...
        /// </summary>
        private void Event_ScrollChanged( object sender, Saitek.Branding.Mainstream.AcPanEventArgs e )
        {
            m_acPanUpdated = true;
        }

        /// <summary>
        /// Runs on the reader. A battery reply must also carry 0x03 in byte 2, as
        /// RequestBatteryLevel does, and replies whose byte 1 matches no case are ignored.
        /// </summary>
        private void Event_HidDataReceived( object sender, HidDataEventArgs e )
        {
            switch ( e.Data[1] )
            {
                case 0xF1:
                {
                    byte question = e.Data[2];

                    if ( question != 0x03 ) return;

                    m_threadHelper.MakeThreadSafe( UpdateBatteryLife, e.Data[3] );
                }
                break;
                case 0x02:
                {
                    m_threadHelper.MakeThreadSafe( UpdateDpi, e.Data[4] );
                }
                break;
                case 0x06:
                {
                    m_threadHelper.MakeThreadSafe( UpdateAcPanAssignments, e.Data[3], e.Data[4] );
                }
                break;
            }
        }

		private void Event_MouseSettings_Click(object sender, RoutedEventArgs e)
		{
			// Opens the Windows mouse control panel applet.
			Process.Start( "main.cpl" );
		}

		private void Event_Reset_Click(object sender, RoutedEventArgs e)
		{
            ResetToDefaults();
		}

		private void Event_Apply_Click(object sender, RoutedEventArgs e)
		{
            Apply();
		}

        private void Event_PrecisionAim_ValueChanged( object sender, EventArgs e )
        {
            m_precisionAimUpdated = true;
        }

		private void Event_DpiChanged( object sender, Saitek.Branding.Mainstream.DpiEventArgs e )
		{
            m_dpiValueUpdated = true;
		}

        /// <summary>
        /// Refreshes from the device only while the control is not loaded; once it is loaded,
        /// Event_EditorGotFocus does the refreshing.
        /// </summary>
        private void Event_Settings_GotFocus( object sender, RoutedEventArgs e )
        {
            if ( IsLoaded == false )
            {
                UpdatePageWithDeviceSettings();
            }
        }

        private void Event_EditorGotFocus( EventArgs e )
        {
            if ( IsLoaded == true )
            {
                UpdatePageWithDeviceSettings();
            }
        }
        #endregion event handlers
    }
}
