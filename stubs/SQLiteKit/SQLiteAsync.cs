// Stand-in for SQLiteKit's SQLiteAsync (the SQLite database handle that SQLiteManager hands out,
// one per name). A plain stand-in over Microsoft.Data.Sqlite: its calls run at once, on the
// caller's thread. SQLiteManager calls new(); Open, Execute, Query and Close are here because
// BaseTable (a project class) opens a table's database, builds it from its SQL text when no
// database file is shipped, and reads the table's rows.
using Microsoft.Data.Sqlite;

public class SQLiteAsync
{
    private SqliteConnection m_cConnection;

    /// <summary>
    /// Opens the database file, or a new empty database in memory for ":memory:". A handle that
    /// was open is closed first.
    /// </summary>
    public void Open(string filename)
    {
        Close();

        SqliteConnectionStringBuilder cBuilder = new SqliteConnectionStringBuilder();
        cBuilder.DataSource = filename;
        cBuilder.Pooling = false;

        m_cConnection = new SqliteConnection(cBuilder.ToString());
        m_cConnection.Open();
    }

    /// <summary>
    /// Runs SQL text that returns no rows; the text may hold several statements.
    /// </summary>
    public void Execute(string sql)
    {
        using (SqliteCommand cCommand = m_cConnection.CreateCommand())
        {
            cCommand.CommandText = sql;
            cCommand.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Starts a query; it stands before its first row until Step is called.
    /// </summary>
    public SQLiteQuery Query(string sql)
    {
        return new SQLiteQuery(m_cConnection, sql);
    }

    public void Close()
    {
        if (null != m_cConnection)
        {
            m_cConnection.Dispose();
            m_cConnection = null;
        }
    }
}
