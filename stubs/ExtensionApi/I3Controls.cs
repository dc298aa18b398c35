// Stand-in for the host client's control library: the text box and label that the extension's
// settings panel is built from.
using System.Windows.Forms;

namespace Codice.I3
{
    public class I3TextBox : TextBox
    {
        public int DelayedTextChangedMilliseconds { get; set; }
    }

    public class I3Label : Label
    {
        public bool AutoWidth { get; set; }
    }
}
