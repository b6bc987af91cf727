// Stand-in for the host's command section: one programmable button's command picker.
using System.Windows.Controls;

namespace Saitek.ProfileControl
{
    public class CommandSection : UserControl
    {
        public void Initialize()
        {
        }

        public void Uninitialize()
        {
        }
    }
}
