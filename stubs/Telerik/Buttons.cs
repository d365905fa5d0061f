/*
 * Stand-in for Telerik UI for WPF: the buttons are the plain WPF buttons they extend, drawn by
 * WPF's own templates.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }

    public class RadPathButton : RadButton
    {
    }

    public class RadToggleButton : ToggleButton
    {
    }

    public class RadToggleSwitchButton : RadToggleButton
    {
    }

    public class RadRadioButton : RadioButton
    {
    }
}
