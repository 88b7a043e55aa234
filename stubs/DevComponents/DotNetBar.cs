// Stand-in for DevComponents DotNetBar: ButtonX, StyleManager and ElementStyle on Windows Forms
// (only the members this project calls; the styling values are kept, not drawn).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eButtonColor { OrangeWithBackground, BlueWithBackground }

    public enum eStyle { Office2007Blue, Office2007Silver, Office2007Black }

    public class ButtonX : Button
    {
        public eButtonColor ColorTable { get; set; }
    }

    public class StyleManager : Component
    {
        public StyleManager() { }
        public StyleManager(IContainer container) { container.Add(this); }
        public eStyle ManagerStyle { get; set; }
    }

    public class ElementStyle
    {
        public string Name { get; set; }
        public Color TextColor { get; set; }
    }
}
