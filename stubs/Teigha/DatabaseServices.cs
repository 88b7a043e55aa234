// Stand-in for the Teigha CAD engine: Teigha.DatabaseServices object model (object ids, texts,
// block records, layouts, text styles, extents; only the members this project calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public enum OpenMode
    {
        ForRead,
        ForWrite,
        ForNotify
    }

    public enum FileOpenMode
    {
        OpenForReadAndReadShare,
        OpenForReadAndWriteNoShare,
        OpenForReadAndAllShare,
        OpenTryForReadShare
    }

    public enum FindFileHint
    {
        Default,
        FontFile,
        CompiledShapeFile,
        TrueTypeFontFile,
        EmbeddedImageFile,
        XRefDrawing,
        PatternFile,
        FontMapFile
    }

    /// <summary>A small positive number naming one object of this process; 0 is the null id.</summary>
    public struct ObjectId : IEquatable<ObjectId>
    {
        readonly int value;

        internal ObjectId(int value)
        {
            this.value = value;
        }

        internal int Value
        {
            get { return value; }
        }

        public static ObjectId Null
        {
            get { return new ObjectId(0); }
        }

        public bool IsNull
        {
            get { return value == 0; }
        }

        public DBObject GetObject(OpenMode mode)
        {
            DBObject obj = DBObject.Find(value);
            if (obj == null)
                throw new Teigha.Runtime.Exception(value == 0 ? "eNullObjectId" : "eUnknownHandle");
            return obj;
        }

        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool Equals(ObjectId other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObjectId && Equals((ObjectId)obj);
        }

        public override int GetHashCode()
        {
            return value;
        }

        public static bool operator ==(ObjectId a, ObjectId b)
        {
            return a.value == b.value;
        }

        public static bool operator !=(ObjectId a, ObjectId b)
        {
            return a.value != b.value;
        }
    }

    /// <summary>Entity handle; prints as upper-case hex, as DXF writes it.</summary>
    public struct Handle
    {
        readonly long value;

        internal Handle(long value)
        {
            this.value = value;
        }

        public long Value
        {
            get { return value; }
        }

        public override string ToString()
        {
            return value.ToString("X");
        }
    }

    public class DBObject : IDisposable
    {
        static readonly Dictionary<int, DBObject> registry = new Dictionary<int, DBObject>();
        static int lastId;

        internal DBObject(Database database)
        {
            Id = new ObjectId(++lastId);
            registry[lastId] = this;
            if (database != null)
                database.Owned.Add(this);
        }

        internal static DBObject Find(int id)
        {
            DBObject obj;
            return registry.TryGetValue(id, out obj) ? obj : null;
        }

        internal static void Forget(DBObject obj)
        {
            registry.Remove(obj.Id.Value);
        }

        public ObjectId Id { get; private set; }

        internal bool IsErased { get; private set; }

        public void Erase()
        {
            IsErased = true;
        }

        /// <summary>Objects stay in their database; closing one is a no-op.</summary>
        public void Dispose()
        {
        }
    }

    public abstract class Entity : DBObject
    {
        internal Entity(Database database, Handle handle) : base(database)
        {
            Handle = handle;
            Visible = true;
        }

        internal BlockTableRecord Owner { get; set; }

        public bool Visible { get; set; }

        public Handle Handle { get; private set; }

        public string BlockName
        {
            get { return Owner == null ? "" : Owner.Name; }
        }

        public abstract RXClass GetRXClass();

        public abstract Extents3d GeometricExtents { get; }

        /// <summary>Estimated width of one line in text heights: 1.0 per CJK or full-width character, 0.7 otherwise.</summary>
        internal static double LineWidth(string line)
        {
            double w = 0;
            foreach (char c in line)
                w += (c >= 0x2E80 && c < 0xA000) || (c >= 0xAC00 && c < 0xD7A4) || (c >= 0xF900 && c < 0xFB00)
                    || (c >= 0xFF00 && c < 0xFF61) || (c >= 0xFFE0 && c < 0xFFE7) || char.IsSurrogate(c) ? 1.0 : 0.7;
            return w;
        }
    }

    public class DBText : Entity
    {
        static readonly RXClass rxClass = new RXClass("AcDbText");

        internal DBText(Database database, Handle handle) : base(database, handle)
        {
            TextString = "";
        }

        public string TextString { get; set; }
        public Point3d Position { get; set; }
        public double Height { get; set; }

        public override RXClass GetRXClass()
        {
            return rxClass;
        }

        /// <summary>From the insertion point right by the estimated width and up by the height.</summary>
        public override Extents3d GeometricExtents
        {
            get
            {
                double w = Height * LineWidth(TextString);
                return new Extents3d(new Point3d(Position.X, Position.Y, Position.Z),
                    new Point3d(Position.X + w, Position.Y + Height, Position.Z));
            }
        }
    }

    public class MText : Entity
    {
        static readonly RXClass rxClass = new RXClass("AcDbMText");
        internal const double LineSpacing = 1.4;

        internal MText(Database database, Handle handle) : base(database, handle)
        {
            Contents = "";
            Attachment = 1;
        }

        /// <summary>The raw string with its format codes.</summary>
        public string Contents { get; set; }
        public Point3d Location { get; set; }
        public double TextHeight { get; set; }

        /// <summary>1..9: top/middle/bottom rows of left/centre/right.</summary>
        internal int Attachment { get; set; }

        /// <summary>Plain text: format codes and braces dropped, each \P a "\r\n".</summary>
        public string Text
        {
            get { return ToPlain(Contents); }
        }

        public override RXClass GetRXClass()
        {
            return rxClass;
        }

        internal string[] Lines
        {
            get { return Text.Split(new[] { "\r\n" }, StringSplitOptions.None); }
        }

        /// <summary>Widest line by the line count at 1.4 heights a line, placed by the attachment point.</summary>
        public override Extents3d GeometricExtents
        {
            get
            {
                string[] lines = Lines;
                double w = lines.Max(l => LineWidth(l)) * TextHeight;
                double h = TextHeight * (1 + LineSpacing * (lines.Length - 1));
                int a = Attachment < 1 || Attachment > 9 ? 1 : Attachment;
                double left = Location.X - w * ((a - 1) % 3) / 2;
                double top = Location.Y + h * ((a - 1) / 3) / 2;
                return new Extents3d(new Point3d(left, top - h, Location.Z), new Point3d(left + w, top, Location.Z));
            }
        }

        internal static string ToPlain(string raw)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < raw.Length; i++)
            {
                char c = raw[i];
                if (c == '{' || c == '}')
                    continue;
                if (c != '\\' || i + 1 >= raw.Length)
                {
                    sb.Append(c);
                    continue;
                }
                char d = raw[++i];
                int end = raw.IndexOf(';', i);
                if (end < 0)
                    end = raw.Length - 1;
                switch (d)
                {
                    case 'P':
                        sb.Append("\r\n");
                        break;
                    case '~':
                        sb.Append(' ');
                        break;
                    case 'L': case 'l': case 'O': case 'o': case 'K': case 'k': case 'N': case 'X':
                        break;
                    case 'f': case 'F': case 'H': case 'h': case 'W': case 'w': case 'Q': case 'q':
                    case 'T': case 't': case 'A': case 'a': case 'C': case 'c': case 'p':
                        i = end;
                        break;
                    case 'S':
                        sb.Append(raw.Substring(i + 1, end - i - 1).Replace('^', '/').Replace('#', '/'));
                        i = end;
                        break;
                    default:
                        sb.Append(d);
                        break;
                }
            }
            return sb.ToString();
        }
    }

    public class BlockTable : DBObject, IEnumerable<ObjectId>
    {
        internal readonly List<BlockTableRecord> Records = new List<BlockTableRecord>();

        internal BlockTable(Database database) : base(database)
        {
        }

        public IEnumerator<ObjectId> GetEnumerator()
        {
            return Records.Where(r => !r.IsErased).Select(r => r.Id).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class BlockTableRecord : DBObject, IEnumerable<ObjectId>
    {
        internal readonly List<Entity> Entities = new List<Entity>();

        internal BlockTableRecord(Database database, string name) : base(database)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public ObjectId LayoutId { get; internal set; }

        internal void Add(Entity entity)
        {
            entity.Owner = this;
            Entities.Add(entity);
        }

        /// <summary>Ids of the entities not erased; a snapshot, so erasing while enumerating is fine.</summary>
        public IEnumerator<ObjectId> GetEnumerator()
        {
            return Entities.Where(e => !e.IsErased).Select(e => e.Id).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Layout : DBObject
    {
        internal Layout(Database database, string name, BlockTableRecord record) : base(database)
        {
            LayoutName = name;
            Record = record;
            BlockTableRecordId = record.Id;
            record.LayoutId = Id;
            CurrentStyleSheet = "";
        }

        internal BlockTableRecord Record { get; private set; }
        public string LayoutName { get; private set; }
        public ObjectId BlockTableRecordId { get; private set; }
        public ObjectId CurrentViewportId { get; internal set; }
        public bool PlotPlotStyles { get; set; }
        public bool ShowPlotStyles { get; set; }
        public string CurrentStyleSheet { get; set; }
    }

    public struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; private set; }
        public ObjectId Value { get; private set; }
    }

    public class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>
    {
        internal readonly List<DBDictionaryEntry> Entries = new List<DBDictionaryEntry>();

        internal DBDictionary(Database database) : base(database)
        {
        }

        public IEnumerator<DBDictionaryEntry> GetEnumerator()
        {
            return Entries.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public struct FontDescriptor
    {
        public FontDescriptor(string typeFace, bool bold, bool italic, int characterSet, int pitchAndFamily)
        {
            TypeFace = typeFace;
            Bold = bold;
            Italic = italic;
            CharacterSet = characterSet;
            PitchAndFamily = pitchAndFamily;
        }

        public string TypeFace { get; private set; }
        public bool Bold { get; private set; }
        public bool Italic { get; private set; }
        public int CharacterSet { get; private set; }
        public int PitchAndFamily { get; private set; }
    }

    public class TextStyleTable : DBObject, IEnumerable<ObjectId>
    {
        internal readonly List<TextStyleTableRecord> Records = new List<TextStyleTableRecord>();

        internal TextStyleTable(Database database) : base(database)
        {
        }

        public IEnumerator<ObjectId> GetEnumerator()
        {
            return Records.Where(r => !r.IsErased).Select(r => r.Id).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TextStyleTableRecord : DBObject
    {
        internal TextStyleTableRecord(Database database, string name, FontDescriptor font) : base(database)
        {
            Name = name;
            Font = font;
        }

        public string Name { get; private set; }
        public FontDescriptor Font { get; set; }
    }

    public struct Extents3d : IEquatable<Extents3d>
    {
        Point3d min, max;

        public Extents3d(Point3d min, Point3d max)
        {
            this.min = min;
            this.max = max;
        }

        public Point3d MinPoint
        {
            get { return min; }
        }

        public Point3d MaxPoint
        {
            get { return max; }
        }

        /// <summary>Grows this box to the union of both.</summary>
        public void AddExtents(Extents3d other)
        {
            min = new Point3d(Math.Min(min.X, other.min.X), Math.Min(min.Y, other.min.Y), Math.Min(min.Z, other.min.Z));
            max = new Point3d(Math.Max(max.X, other.max.X), Math.Max(max.Y, other.max.Y), Math.Max(max.Z, other.max.Z));
        }

        public bool Equals(Extents3d other)
        {
            return min.Equals(other.min) && max.Equals(other.max);
        }

        public override bool Equals(object obj)
        {
            return obj is Extents3d && Equals((Extents3d)obj);
        }

        public override int GetHashCode()
        {
            return min.GetHashCode() * 31 + max.GetHashCode();
        }

        public static bool operator ==(Extents3d a, Extents3d b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Extents3d a, Extents3d b)
        {
            return !a.Equals(b);
        }

        public override string ToString()
        {
            return "(" + min + "," + max + ")";
        }
    }
}
