// Stand-in for the Teigha CAD engine: Teigha.GraphicsInterface drawing context of a database
// (only the members this project calls).
using System;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace Teigha.GraphicsInterface
{
    public class ContextForDbDatabase : IDisposable
    {
        public ContextForDbDatabase(Database database)
        {
            Database = database;
        }

        public Database Database { get; private set; }

        public bool UseGsModel { get; set; }

        public bool IsPlotGeneration
        {
            get { return false; }
        }

        /// <summary>Plot styles do not change how the stand-in draws text.</summary>
        public void LoadPlotStyleTable(FileStreamBuf buffer)
        {
        }

        public void Dispose()
        {
        }
    }
}
