// Stand-in for the Teigha CAD engine: Teigha.Runtime (services, errors, module loader, variants,
// property dictionaries, file streams; only the members this project calls).
using System;
using System.Collections.Generic;

namespace Teigha.Runtime
{
    /// <summary>Engine start-up object; nothing to set up in the stand-in.</summary>
    public class Services : IDisposable
    {
        public Services()
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Error raised by the engine (unreadable files, bad object ids).</summary>
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }
    }

    /// <summary>Runtime class of an object, e.g. "AcDbText".</summary>
    public class RXClass
    {
        internal RXClass(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public static class SystemObjects
    {
        static readonly DynamicLinker linker = new DynamicLinker();

        public static DynamicLinker DynamicLinker
        {
            get { return linker; }
        }
    }

    public class DynamicLinker
    {
        internal DynamicLinker()
        {
        }

        /// <summary>Application modules (grip points, plot settings) need no loading here.</summary>
        public void LoadApp(string name, bool loadDependencies, bool throwOnFailure)
        {
        }

        /// <summary>Every module asked for is the one graphics module.</summary>
        public object LoadModule(string name, bool silent, bool throwOnFailure)
        {
            return new Teigha.GraphicsSystem.GsModule();
        }
    }

    public class RxVariant
    {
        public RxVariant(int value)
        {
            Value = value;
        }

        public RxVariant(bool value)
        {
            Value = value;
        }

        internal object Value { get; private set; }
    }

    /// <summary>A property dictionary; writes go to the table it was made on.</summary>
    public class Dictionary : IDisposable
    {
        readonly IDictionary<string, RxVariant> items;

        internal Dictionary(IDictionary<string, RxVariant> items)
        {
            this.items = items;
        }

        public bool Contains(string key)
        {
            return items.ContainsKey(key);
        }

        public void AtPut(string key, RxVariant value)
        {
            items[key] = value;
        }

        public void Dispose()
        {
        }
    }

    public class FileStreamBuf : IDisposable
    {
        public FileStreamBuf(string path)
        {
            FileName = path;
        }

        internal string FileName { get; private set; }

        public void Dispose()
        {
        }
    }
}
