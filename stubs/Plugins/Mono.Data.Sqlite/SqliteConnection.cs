// Stand-in for Mono.Data.Sqlite's SqliteConnection (a thin adapter over Microsoft.Data.Sqlite).
using System.Data;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection
    {
        internal Microsoft.Data.Sqlite.SqliteConnection inner;

        // Takes the Mono form "URI=file:<path>".
        public SqliteConnection(string connectionString)
        {
            // Unlike Mono's class, other connection-string forms are taken whole as the file path.
            string dataSource = connectionString;
            if (dataSource.StartsWith("URI=file:"))
                dataSource = dataSource.Substring("URI=file:".Length);
            inner = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + dataSource);
        }

        public ConnectionState State
        {
            get { return inner.State; }
        }

        public void Open()
        {
            inner.Open();
        }
    }
}
