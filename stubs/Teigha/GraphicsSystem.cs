// Stand-in for the Teigha CAD engine's renderer: Teigha.GraphicsSystem (graphics module, device,
// layout helper device that draws the current layout's texts into a window, 2D view math;
// only the members this project calls).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.Runtime;

namespace Teigha.GraphicsSystem
{
    public class GsModule : IDisposable
    {
        internal GsModule()
        {
        }

        public Device CreateDevice()
        {
            return new Device();
        }

        public void Dispose()
        {
        }
    }

    public class Device : IDisposable
    {
        // No "WindowHDC": this device draws through the window handle, and under mono a Graphics
        // whose HDC is taken and never released fails when it is disposed or finalized.
        internal readonly Dictionary<string, RxVariant> Props = new Dictionary<string, RxVariant>
        {
            { "WindowHWND", new RxVariant(0) },
            { "DoubleBufferEnabled", new RxVariant(false) },
            { "EnableSoftwareHLR", new RxVariant(false) },
            { "DiscardBackFaces", new RxVariant(false) }
        };

        internal Device()
        {
        }

        /// <summary>The device's properties; what is put there is kept by the device.</summary>
        public Dictionary Properties
        {
            get { return new Dictionary(Props); }
        }

        /// <summary>Index 0 is the background (black), 7 the foreground (white).</summary>
        public static Color[] DarkPalette
        {
            get
            {
                Color[] palette = new Color[256];
                for (int i = 0; i < palette.Length; i++)
                    palette[i] = Color.White;
                palette[0] = Color.Black;
                palette[1] = Color.Red;
                palette[2] = Color.Yellow;
                palette[3] = Color.Lime;
                palette[4] = Color.Cyan;
                palette[5] = Color.Blue;
                palette[6] = Color.Magenta;
                return palette;
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The one view of a helper device: world centre, pixels per world unit, device size.</summary>
    internal class ViewState
    {
        public double Cx, Cy, Scale = 1;
        public int Width = 1, Height = 1;
    }

    /// <summary>A handle onto the device's view; changes made through it stay in the device.</summary>
    public class View : IDisposable
    {
        readonly ViewState state;

        internal View(ViewState state)
        {
            this.state = state;
        }

        /// <summary>The world point at the device centre.</summary>
        public Point3d Position
        {
            get { return new Point3d(state.Cx, state.Cy, 1); }
        }

        /// <summary>World to panel pixels, y down.</summary>
        public Matrix3d WorldToDeviceMatrix
        {
            get
            {
                double s = state.Scale;
                return Matrix3d.ScaleMove(s, -s, 1, state.Width / 2.0 - state.Cx * s, state.Height / 2.0 + state.Cy * s, 0);
            }
        }

        /// <summary>World to the normalised square -1..1 (y up).</summary>
        public Matrix3d ProjectionMatrix
        {
            get
            {
                double sx = 2 * state.Scale / state.Width, sy = 2 * state.Scale / state.Height;
                return Matrix3d.ScaleMove(sx, sy, 1, -state.Cx * sx, -state.Cy * sy, 0);
            }
        }

        /// <summary>Normalised square to device pixels, without the y flip.</summary>
        public Matrix3d ScreenMatrix
        {
            get { return Matrix3d.ScaleMove(state.Width / 2.0, state.Height / 2.0, 1, state.Width / 2.0, state.Height / 2.0, 0); }
        }

        /// <summary>Factor above 1 zooms in; the centre stays.</summary>
        public void Zoom(double factor)
        {
            state.Scale *= factor;
        }

        /// <summary>Moves the centre by a world offset.</summary>
        public void Dolly(Vector3d offset)
        {
            state.Cx += offset.X;
            state.Cy += offset.Y;
        }

        /// <summary>Centres the world box and fits it into the device with a 5% margin each side.</summary>
        public void ZoomExtents(Point3d min, Point3d max)
        {
            state.Cx = (min.X + max.X) / 2;
            state.Cy = (min.Y + max.Y) / 2;
            double w = Math.Abs(max.X - min.X), h = Math.Abs(max.Y - min.Y);
            if (w <= 0 && h <= 0)
                w = h = 1;
            double sx = w > 0 ? state.Width / w : double.MaxValue;
            double sy = h > 0 ? state.Height / h : double.MaxValue;
            state.Scale = Math.Min(sx, sy) * 0.9;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Draws the texts of the database's current layout (at setup) into a window.</summary>
    public class LayoutHelperDevice : IDisposable
    {
        readonly ViewState state = new ViewState();
        Layout layout;
        int hwnd;
        bool sizeKnown;
        bool disposed;
        Color[] palette = Device.DarkPalette;

        LayoutHelperDevice()
        {
        }

        public static LayoutHelperDevice SetupActiveLayoutViews(Device device, ContextForDbDatabase ctx)
        {
            if (ctx == null || ctx.Database == null)
                throw new Teigha.Runtime.Exception("eNoDatabase");
            LayoutHelperDevice helper = new LayoutHelperDevice();
            helper.layout = ctx.Database.CurrentLayout;
            helper.hwnd = Convert.ToInt32(device.Props["WindowHWND"].Value);
            Control control = helper.hwnd != 0 ? Control.FromHandle(new IntPtr(helper.hwnd)) : null;
            if (control != null)
            {
                helper.state.Width = Math.Max(1, control.ClientSize.Width);
                helper.state.Height = Math.Max(1, control.ClientSize.Height);
                helper.sizeKnown = true;
            }
            helper.FitLayout();
            return helper;
        }

        void FitLayout()
        {
            Extents3d ext;
            if (!Database.TryExtents(Database.EntitiesOf(layout), out ext))
                ext = new Extents3d(new Point3d(0, 0, 0), new Point3d(100, 100, 0));
            new View(state).ZoomExtents(ext.MinPoint, ext.MaxPoint);
        }

        public View ActiveView
        {
            get { return new View(state); }
        }

        /// <summary>New device size; centre and scale stay (the first size refits when none was known).</summary>
        public void OnSize(Rectangle rect)
        {
            state.Width = Math.Max(1, rect.Width);
            state.Height = Math.Max(1, rect.Height);
            if (!sizeKnown)
            {
                sizeKnown = true;
                FitLayout();
            }
        }

        public void SetLogicalPalette(Color[] palette)
        {
            this.palette = palette;
        }

        public void Invalidate()
        {
            Control control = hwnd != 0 && !disposed ? Control.FromHandle(new IntPtr(hwnd)) : null;
            if (control != null)
                control.Invalidate();
        }

        /// <summary>Paints the background and each visible text where the view puts it.</summary>
        public void Update()
        {
            if (disposed || hwnd == 0)
                return;
            int w = state.Width, h = state.Height;
            Matrix3d toDevice = new View(state).WorldToDeviceMatrix;
            using (Bitmap bitmap = new Bitmap(w, h))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                using (Brush brush = new SolidBrush(palette.Length > 7 ? palette[7] : Color.White))
                {
                    g.Clear(palette.Length > 0 ? palette[0] : Color.Black);
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    foreach (Entity entity in Database.EntitiesOf(layout))
                    {
                        Extents3d ext = entity.GeometricExtents;
                        Point3d topLeft = new Point3d(ext.MinPoint.X, ext.MaxPoint.Y, 0).TransformBy(toDevice);
                        Point3d bottomRight = new Point3d(ext.MaxPoint.X, ext.MinPoint.Y, 0).TransformBy(toDevice);
                        if (bottomRight.X < 0 || bottomRight.Y < 0 || topLeft.X > w || topLeft.Y > h)
                            continue;
                        MText mtext = entity as MText;
                        double height = mtext != null ? mtext.TextHeight : ((DBText)entity).Height;
                        string[] lines = mtext != null ? mtext.Lines : new[] { ((DBText)entity).TextString };
                        float em = (float)(height * state.Scale);
                        if (em < 1 || em > 10000)
                            continue;
                        using (Font font = new Font(FontFamily.GenericSansSerif, em, GraphicsUnit.Pixel))
                        {
                            for (int i = 0; i < lines.Length; i++)
                                g.DrawString(lines[i], font, brush, (float)topLeft.X,
                                    (float)(topLeft.Y + i * em * MText.LineSpacing), StringFormat.GenericTypographic);
                        }
                    }
                }
                using (Graphics window = Graphics.FromHwnd(new IntPtr(hwnd)))
                    window.DrawImageUnscaled(bitmap, 0, 0);
            }
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
