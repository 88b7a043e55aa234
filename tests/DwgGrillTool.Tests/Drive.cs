using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DwgGrillTool;
using Teigha.Geometry;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DwgGrillTool.Tests
{
    /// <summary>
    /// Drives the real form the way a user does: through its own handlers, with its modal dialogs
    /// answered by a timer.
    /// </summary>
    internal static class Drive
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object o, string name, params object[] args)
        {
            try
            {
                return o.GetType().GetMethod(name, All).Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, All).GetValue(o);
        }

        /// <summary>
        /// Runs act; each modal dialog it opens is answered: a file dialog is accepted, any other
        /// gets answer, after text is typed into its text box. Returns how many were answered.
        /// </summary>
        public static int Answer(DialogResult answer, Action act, string text = null)
        {
            int answered = 0;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Modal)
                    {
                        if (f.GetType().FullName.Contains("CommonDialog"))
                            Click(f, "Open", "Save");
                        else
                        {
                            foreach (Control c in f.Controls)
                                if (c is TextBox && text != null) c.Text = text;
                            f.DialogResult = answer;
                        }
                        answered++;
                        break;
                    }
                }
            };
            timer.Start();
            try
            {
                act();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return answered;
        }

        /// <summary>Clicks the first button with one of the texts, as a user accepts a file dialog.</summary>
        static bool Click(Control parent, params string[] texts)
        {
            foreach (Control c in parent.Controls)
            {
                if ((c is Button && System.Array.IndexOf(texts, c.Text) >= 0 && ((Button)c).Visible))
                {
                    ((Button)c).PerformClick();
                    return true;
                }
                if (Click(c, texts)) return true;
            }
            return false;
        }

        /// <summary>
        /// Two cabinets: 1AH with ZN63-12 twice, LZZBJ9-10 and the two-label JDZ10 10/0.1; 2AH with
        /// ZN63-12 and HY5WS; and a blank label.
        /// </summary>
        public static string Drawing()
        {
            string path = Path.Combine(Path.GetTempPath(), "dwgtool-" + Guid.NewGuid().ToString("N"), "cab.dxf");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            StringBuilder sb = new StringBuilder("0\nSECTION\n2\nENTITIES\n");
            object[,] texts = {
                { "A1", 100, 400, 5, "1AH" }, { "A2", 100, 380, 3, "ZN63-12" }, { "A3", 100, 360, 3, "LZZBJ9-10" },
                { "A4", 100, 340, 3, "ZN63-12" }, { "A5", 100, 320, 3, "JDZ10" }, { "A6", 140, 320, 3, "10/0.1" },
                { "B1", 300, 400, 5, "2AH" }, { "B2", 300, 380, 3, "ZN63-12" }, { "B3", 300, 360, 3, "HY5WS" },
                { "B4", 300, 340, 3, "  " } };
            for (int i = 0; i < texts.GetLength(0); i++)
            {
                sb.AppendFormat("0\nTEXT\n5\n{0}\n8\n0\n10\n{1}\n20\n{2}\n30\n0\n40\n{3}\n1\n{4}\n", texts[i, 0], texts[i, 1], texts[i, 2], texts[i, 3], texts[i, 4]);
            }
            sb.Append("0\nENDSEC\n0\nEOF\n");
            File.WriteAllText(path, sb.ToString());
            return path;
        }

        /// <summary>Starts the window with args and opens the drawing through its own open command.</summary>
        public static DwgTool Open(string path, params string[] args)
        {
            DwgTool form = new DwgTool(args);
            form.Show();
            Application.DoEvents();
            Reopen(form, path, DialogResult.Yes);
            return form;
        }

        public static int Reopen(DwgTool form, string path, DialogResult answer)
        {
            OpenFileDialog dialog = Get<OpenFileDialog>(form, "openFileDialog");
            dialog.FileName = path;
            dialog.FilterIndex = path.EndsWith(".dxf") ? 2 : 1;
            return Answer(answer, () => Call(form, "openDwg"));
        }

        static MouseEventArgs At(DwgTool form, MouseButtons button, double x, double y)
        {
            Point3d p = (Point3d)Call(form, "toWorldToEye", new Point3d(x, y, 0));
            return new MouseEventArgs(button, 1, (int)Math.Round(p.X), (int)Math.Round(p.Y), 0);
        }

        /// <summary>A left-button drag on the drawing from world point 1 to world point 2.</summary>
        public static void Box(DwgTool form, double x1, double y1, double x2, double y2)
        {
            Call(form, "panel1_MouseMove", null, At(form, MouseButtons.None, x1, y1));
            Call(form, "panel1_MouseDown", null, At(form, MouseButtons.Left, x1, y1));
            Call(form, "panel1_MouseMove", null, At(form, MouseButtons.Left, x2, y2));
            Call(form, "panel1_MouseUp", null, At(form, MouseButtons.Left, x2, y2));
        }

        /// <summary>A box from the upper left to the lower right around the label at (x, y).</summary>
        public static void Pick(DwgTool form, double x, double y)
        {
            Box(form, x - 4, y + 8, x + 40, y - 2);
        }

        public static void RightClick(DwgTool form, double x, double y)
        {
            Call(form, "panel1_MouseDown", null, At(form, MouseButtons.Right, x, y));
            Call(form, "panel1_MouseUp", null, At(form, MouseButtons.Right, x, y));
        }

        /// <summary>Selects a cabinet in the tree as a user's click does, the drawing panel losing the focus.</summary>
        public static DevComponents.AdvTree.AdvTree Select(DwgTool form, int index)
        {
            DevComponents.AdvTree.AdvTree tree = Get<DevComponents.AdvTree.AdvTree>(form, "advTree1");
            tree.Focus();
            tree.SelectedNode = tree.Nodes[0].Nodes[index];
            return tree;
        }

        /// <summary>Picks both cabinets and all their components, as a user does from the drawing menu.</summary>
        public static void PickAll(DwgTool form)
        {
            form.startPick();
            Pick(form, 100, 400);
            Pick(form, 100, 380);
            Pick(form, 100, 360);
            Pick(form, 100, 340);
            Box(form, 175, 318, 96, 326);
            RightClick(form, 200, 200);
            Pick(form, 300, 400);
            Pick(form, 300, 380);
            Pick(form, 300, 360);
            form.stopPick();
        }
    }
}
