using System;
using System.Windows.Forms;

namespace DwgGrillTool
{
    static class Program
    {
        /// <summary>
        /// Arguments: none, EXWINNER, or the six database arguments (connection string, project id,
        /// class id, CAD id, ...).
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new DwgTool(args));
        }
    }
}
