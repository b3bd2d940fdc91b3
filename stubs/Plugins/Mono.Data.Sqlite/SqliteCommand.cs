// Stand-in for Mono.Data.Sqlite's SqliteCommand (a thin adapter over Microsoft.Data.Sqlite).
namespace Mono.Data.Sqlite
{
    public class SqliteCommand
    {
        Microsoft.Data.Sqlite.SqliteCommand inner;

        public SqliteCommand(string commandText, SqliteConnection connection)
        {
            inner = new Microsoft.Data.Sqlite.SqliteCommand(commandText, connection.inner);
        }

        public int ExecuteNonQuery()
        {
            return inner.ExecuteNonQuery();
        }

        public SqliteDataReader ExecuteReader()
        {
            return new SqliteDataReader(inner.ExecuteReader());
        }
    }
}
