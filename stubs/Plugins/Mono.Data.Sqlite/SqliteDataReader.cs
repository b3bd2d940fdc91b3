// Stand-in for Mono.Data.Sqlite's SqliteDataReader (a thin adapter over Microsoft.Data.Sqlite).
namespace Mono.Data.Sqlite
{
    public class SqliteDataReader
    {
        Microsoft.Data.Sqlite.SqliteDataReader inner;

        internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader inner)
        {
            this.inner = inner;
        }

        public object this[int ordinal]
        {
            get { return inner[ordinal]; }
        }

        public bool Read()
        {
            return inner.Read();
        }

        public int GetInt32(int ordinal)
        {
            return inner.GetInt32(ordinal);
        }

        public float GetFloat(int ordinal)
        {
            return inner.GetFloat(ordinal);
        }

        public void Close()
        {
            inner.Close();
        }
    }
}
