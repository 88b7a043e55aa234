// Stand-in for the Teigha CAD engine: Database (read from DXF; DWG refused), host services and
// the layout manager (only the members this project calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public class Database : IDisposable
    {
        internal readonly List<DBObject> Owned = new List<DBObject>();
        internal readonly List<Layout> Layouts = new List<Layout>();
        BlockTable blockTable;
        TextStyleTable styleTable;
        DBDictionary layoutDictionary;
        DBObject viewport;

        /// <summary>
        /// Both arguments are ignored, so this always builds a default drawing, unlike Teigha,
        /// where false gives an empty database meant to have a file read into it.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            Filename = "";
            Build(new DxfDrawing());
        }

        /// <summary>DWG is the real engine's own format; the stand-in reads DXF only.</summary>
        public void ReadDwgFile(string path, FileOpenMode mode, bool allowCPConversion, string password)
        {
            throw new Teigha.Runtime.Exception("eDwgNotSupported: " + path + " (DWG files cannot be read, use DXF)");
        }

        /// <summary>Reads an ASCII DXF file; on any error throws and leaves the database as it was.</summary>
        public void DxfIn(string path, string logFile)
        {
            DxfDrawing drawing = DxfReader.Read(path);
            Build(drawing);
            Filename = path;
        }

        public string Filename { get; private set; }

        internal Layout CurrentLayout { get; set; }

        public bool TileMode
        {
            get { return CurrentLayout == Layouts[0]; }
        }

        public ObjectId BlockTableId
        {
            get { return blockTable.Id; }
        }

        public ObjectId TextStyleTableId
        {
            get { return styleTable.Id; }
        }

        public ObjectId LayoutDictionaryId
        {
            get { return layoutDictionary.Id; }
        }

        public ObjectId CurrentSpaceId
        {
            get { return CurrentLayout.BlockTableRecordId; }
        }

        public ObjectId CurrentViewportTableRecordId
        {
            get { return viewport.Id; }
        }

        public Point3d Extmin
        {
            get { return SpaceExtents(Layouts[0]).MinPoint; }
        }

        public Point3d Extmax
        {
            get { return SpaceExtents(Layouts[0]).MaxPoint; }
        }

        public Point3d Pextmin
        {
            get { return SpaceExtents(PaperLayout).MinPoint; }
        }

        public Point3d Pextmax
        {
            get { return SpaceExtents(PaperLayout).MaxPoint; }
        }

        Layout PaperLayout
        {
            get { return TileMode ? Layouts.Skip(1).FirstOrDefault() : CurrentLayout; }
        }

        static Extents3d SpaceExtents(Layout layout)
        {
            Extents3d ext;
            if (layout != null && TryExtents(EntitiesOf(layout), out ext))
                return ext;
            return new Extents3d(new Point3d(1e20, 1e20, 1e20), new Point3d(-1e20, -1e20, -1e20));
        }

        /// <summary>The visible, not erased entities of a layout's block record.</summary>
        internal static IEnumerable<Entity> EntitiesOf(Layout layout)
        {
            return layout.Record.Entities.Where(e => !e.IsErased && e.Visible);
        }

        internal static bool TryExtents(IEnumerable<Entity> entities, out Extents3d ext)
        {
            ext = new Extents3d();
            bool any = false;
            foreach (Entity e in entities)
            {
                if (any)
                    ext.AddExtents(e.GeometricExtents);
                else
                    ext = e.GeometricExtents;
                any = true;
            }
            return any;
        }

        void Build(DxfDrawing drawing)
        {
            foreach (DBObject obj in Owned)
                DBObject.Forget(obj);
            Owned.Clear();
            Layouts.Clear();
            blockTable = new BlockTable(this);
            styleTable = new TextStyleTable(this);
            layoutDictionary = new DBDictionary(this);
            viewport = new DBObject(this);

            List<string> names = new List<string> { "Model" };
            names.AddRange(drawing.Texts.Where(t => t.Paper).Select(t => t.LayoutName).Distinct());
            Dictionary<string, BlockTableRecord> records = new Dictionary<string, BlockTableRecord>();
            for (int i = 0; i < names.Count; i++)
            {
                string recordName = i == 0 ? "*Model_Space" : i == 1 ? "*Paper_Space" : "*Paper_Space" + (i - 2);
                BlockTableRecord record = new BlockTableRecord(this, recordName);
                blockTable.Records.Add(record);
                Layout layout = new Layout(this, names[i], record);
                layout.CurrentViewportId = viewport.Id;
                Layouts.Add(layout);
                layoutDictionary.Entries.Add(new DBDictionaryEntry(names[i], layout.Id));
                records[i == 0 ? "" : names[i]] = record;
            }
            CurrentLayout = Layouts[0];

            long nextHandle = drawing.Texts.Select(t => t.Handle).DefaultIfEmpty(0x100).Max() + 1;
            foreach (DxfText t in drawing.Texts)
            {
                Handle handle = new Handle(t.Handle > 0 ? t.Handle : nextHandle++);
                Entity entity;
                if (t.IsMText)
                    entity = new MText(this, handle) { Contents = t.Value, Location = t.Position, TextHeight = t.Height, Attachment = t.Attachment };
                else
                    entity = new DBText(this, handle) { TextString = t.Value, Position = t.Position, Height = t.Height };
                entity.Visible = !t.Invisible;
                records[t.Paper ? t.LayoutName : ""].Add(entity);
            }

            foreach (DxfStyle s in drawing.Styles)
                styleTable.Records.Add(new TextStyleTableRecord(this, s.Name, new FontDescriptor(s.TypeFace, false, false, 0, 0)));
            if (styleTable.Records.Count == 0)
                styleTable.Records.Add(new TextStyleTableRecord(this, "Standard", new FontDescriptor("", false, false, 0, 0)));
        }

        public void Dispose()
        {
            foreach (DBObject obj in Owned)
                DBObject.Forget(obj);
        }
    }

    /// <summary>The host's services; the program derives its own and sets Current.</summary>
    public class HostApplicationServices
    {
        protected HostApplicationServices()
        {
        }

        public static HostApplicationServices Current { get; set; }

        public static Database WorkingDatabase { get; set; }

        public virtual string FindFile(string fileName, Database database, FindFileHint hint)
        {
            return "";
        }
    }

    /// <summary>Switches the working database between its layouts.</summary>
    public class LayoutManager
    {
        static readonly LayoutManager current = new LayoutManager();

        LayoutManager()
        {
        }

        public static LayoutManager Current
        {
            get { return current; }
        }

        // The form names the handler types with both this namespace and System.Windows.Forms in scope:
        // the event uses the Windows Forms ones.
        public event System.Windows.Forms.LayoutEventHandler LayoutSwitched;

        static Database Working
        {
            get
            {
                if (HostApplicationServices.WorkingDatabase == null)
                    throw new Teigha.Runtime.Exception("eNoDatabase");
                return HostApplicationServices.WorkingDatabase;
            }
        }

        /// <summary>Setting another layout's name makes it current and raises LayoutSwitched.</summary>
        public string CurrentLayout
        {
            get { return Working.CurrentLayout.LayoutName; }
            set
            {
                Database db = Working;
                Layout layout = db.Layouts.FirstOrDefault(l => string.Equals(l.LayoutName, value, StringComparison.OrdinalIgnoreCase));
                if (layout == null)
                    throw new Teigha.Runtime.Exception("eKeyNotFound: " + value);
                if (layout == db.CurrentLayout)
                    return;
                db.CurrentLayout = layout;
                System.Windows.Forms.LayoutEventHandler handler = LayoutSwitched;
                if (handler != null)
                    handler(this, new System.Windows.Forms.LayoutEventArgs((System.Windows.Forms.Control)null, null));
            }
        }
    }
}
