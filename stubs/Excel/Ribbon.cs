// Stand-in for the Office ribbon (Microsoft.Office.Tools.Ribbon): a ribbon holds buttons that the host
// shows by their label and whose Click it raises.
using System;

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
    }

    public abstract class RibbonBase
    {
    }

    public class RibbonButton
    {
        public string Label { get; set; }

        public event RibbonControlEventHandler Click;

        /// <summary>
        /// What the host does when the user clicks the button.
        /// </summary>
        public void PerformClick()
        {
            Click?.Invoke(this, new RibbonControlEventArgs());
        }
    }
}
