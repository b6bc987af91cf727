// Stand-ins for the host's branding controls on the Settings page: each keeps its value, shows it
// in plain WPF controls and raises its change event when that value changes.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Pr0fileEditorForms;
using Saitek.Devices.Sensors;

namespace Saitek.Branding.Mainstream
{
    static class Layout
    {
        public static StackPanel Stack(params UIElement[] children)
        {
            StackPanel panel = new StackPanel();
            foreach (UIElement child in children)
            {
                panel.Children.Add(child);
            }
            return panel;
        }
    }

    public class BatteryWithTime : UserControl
    {
        readonly TextBlock m_text = new TextBlock();
        uint m_percentage, m_minutesLeft;

        public BatteryWithTime()
        {
            Content = m_text;
        }

        public uint Percentage
        {
            set { m_percentage = value; ApplyLocalizationStrings(); }
        }

        public uint MinutesLeft
        {
            set { m_minutesLeft = value; ApplyLocalizationStrings(); }
        }

        public void ApplyLocalizationStrings()
        {
            m_text.Text = m_percentage + "%, " + m_minutesLeft + " min";
        }
    }

    public class PrecisionAim : UserControl
    {
        readonly TextBlock m_title = new TextBlock();
        readonly Slider m_slider = new Slider { Minimum = 0, Maximum = 100 };
        string m_titleLocalization;

        public event EventHandler ValueChanged;

        public PrecisionAim()
        {
            Content = Layout.Stack(m_title, m_slider);
            m_slider.ValueChanged += (sender, e) => ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public uint Value
        {
            get { return (uint)m_slider.Value; }
            set { m_slider.Value = value; }
        }

        /// <summary>
        /// The Localize resource key of the title.
        /// </summary>
        public string TitleLocalization
        {
            set { m_titleLocalization = value; ApplyLocalizationStrings(); }
        }

        public void ApplyLocalizationStrings()
        {
            m_title.Text = m_titleLocalization == null ? null : Localize.ResourceManager.GetString(m_titleLocalization);
        }
    }

    public class AcPanEventArgs : EventArgs
    {
    }

    /// <summary>
    /// What tilting the wheel left and right does: one menu for each side, whose items are ids.
    /// </summary>
    public class ACPanAssignment : UserControl
    {
        readonly ComboBox m_left = new ComboBox(), m_right = new ComboBox();

        public event EventHandler<AcPanEventArgs> ScrollLeftChanged;
        public event EventHandler<AcPanEventArgs> ScrollRightChanged;

        public ACPanAssignment()
        {
            Content = Layout.Stack(m_left, m_right);
            m_left.SelectionChanged += (sender, e) => ScrollLeftChanged?.Invoke(this, new AcPanEventArgs());
            m_right.SelectionChanged += (sender, e) => ScrollRightChanged?.Invoke(this, new AcPanEventArgs());
        }

        public UInt16 ScrollLeftId
        {
            get { return SelectedId(m_left); }
            set { Select(m_left, value); }
        }

        public UInt16 ScrollRightId
        {
            get { return SelectedId(m_right); }
            set { Select(m_right, value); }
        }

        public void AddScrollLeftItem(UInt16 id, string name)
        {
            m_left.Items.Add(new ComboBoxItem { Tag = id, Content = name });
        }

        public void AddScrollRightItem(UInt16 id, string name)
        {
            m_right.Items.Add(new ComboBoxItem { Tag = id, Content = name });
        }

        public void UpdateScrollLeftItem(UInt16 id, string name)
        {
            Update(m_left, id, name);
        }

        public void UpdateScrollRightItem(UInt16 id, string name)
        {
            Update(m_right, id, name);
        }

        /// <summary>
        /// The items carry their own text, which their owner updates.
        /// </summary>
        public void ApplyLocalizationStrings()
        {
        }

        static UInt16 SelectedId(ComboBox menu)
        {
            ComboBoxItem item = menu.SelectedItem as ComboBoxItem;
            return item == null ? (UInt16)0 : (UInt16)item.Tag;
        }

        static void Select(ComboBox menu, UInt16 id)
        {
            foreach (ComboBoxItem item in menu.Items)
            {
                if ((UInt16)item.Tag == id)
                {
                    menu.SelectedItem = item;
                    return;
                }
            }
        }

        static void Update(ComboBox menu, UInt16 id, string name)
        {
            foreach (ComboBoxItem item in menu.Items)
            {
                if ((UInt16)item.Tag == id) item.Content = name;
            }
        }
    }

    public class DpiEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Keeps a DPI value for each mode and shows the current mode's on a slider in DPI steps.
    /// </summary>
    public class DpiControl : UserControl
    {
        readonly Dictionary<uint, DpiValue> m_values = new Dictionary<uint, DpiValue>();
        readonly TextBlock m_text = new TextBlock();
        readonly Slider m_slider = new Slider { Minimum = 50, Maximum = 255 * 50, TickFrequency = 50, IsSnapToTickEnabled = true };

        public event EventHandler<DpiEventArgs> DpiChanged;

        public DpiControl()
        {
            Content = Layout.Stack(m_text, m_slider);
            m_slider.ValueChanged += (sender, e) =>
            {
                uint dpi = (uint)m_slider.Value;
                m_values[DpiMode] = new DpiValue(dpi, dpi, true);
                ApplyLocalizationStrings();
                DpiChanged?.Invoke(this, new DpiEventArgs());
            };
        }

        public uint DpiMode
        {
            get { return 1; }
        }

        public uint DpiStep
        {
            get { return 50; }
        }

        public void SetDpiValue(DpiValue value, uint mode)
        {
            m_values[mode] = value;
            if (mode == DpiMode) m_slider.Value = value.XAxis;
            ApplyLocalizationStrings();
        }

        public DpiValue GetDpiValue(uint mode)
        {
            DpiValue value;
            m_values.TryGetValue(mode, out value);
            return value;
        }

        public void ApplyLocalizationStrings()
        {
            DpiValue value = GetDpiValue(DpiMode);
            m_text.Text = value.XAxis + " x " + value.YAxis + " DPI";
        }
    }
}
