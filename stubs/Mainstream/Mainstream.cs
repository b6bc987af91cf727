// Stand-in for the host's branding view: a tab control whose pages the plug-in fills.
using System;
using System.Windows.Controls;
using Saitek.Interfaces;
using Saitek.ProfileControl;

namespace Saitek.Branding.Mainstream
{
    public class Mainstream : UserControl, IApplicationView
    {
        /// <summary>
        /// Height given to each command section when they are laid out one under another.
        /// </summary>
        const double CommandSectionHeight = 32;

        readonly TabControl m_tabs = new TabControl();

        public event EventHandler ViewInitialized;
        public event EventHandler ViewUninitialized;

        public Mainstream()
        {
            Content = m_tabs;
            Loaded += (sender, e) => ViewInitialized?.Invoke(this, EventArgs.Empty);
            Unloaded += (sender, e) => ViewUninitialized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds a tab and returns it; the index is its place in the tab order.
        /// </summary>
        public TabItem AddPage(int index)
        {
            TabItem page = new TabItem();
            m_tabs.Items.Insert(Math.Min(index, m_tabs.Items.Count), page);
            return page;
        }

        public void SetupCommandSection(CommandSection[] sections)
        {
            for (int i = 0; i < sections.Length; i++)
            {
                sections[i].Height = CommandSectionHeight;
                Canvas.SetTop(sections[i], i * CommandSectionHeight);
            }
        }
    }
}
