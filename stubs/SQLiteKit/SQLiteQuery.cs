// Stand-in for SQLiteKit's SQLiteQuery (a query that is read row by row; SystemStringTable steps
// through it). A plain stand-in over Microsoft.Data.Sqlite's data reader. Step() is what the
// project calls; GetInteger, GetString and Release are here because BaseTable (a project class)
// reads the columns of the current row and ends the query.
using Microsoft.Data.Sqlite;

public class SQLiteQuery
{
    private SqliteCommand m_cCommand;
    private SqliteDataReader m_cReader;

    internal SQLiteQuery(SqliteConnection cConnection, string sql)
    {
        m_cCommand = cConnection.CreateCommand();
        m_cCommand.CommandText = sql;
        m_cReader = m_cCommand.ExecuteReader();
    }

    /// <summary>
    /// Moves to the next row; false when there is none left.
    /// </summary>
    public bool Step()
    {
        return m_cReader.Read();
    }

    /// <summary>
    /// The named column of the current row as an int.
    /// </summary>
    public int GetInteger(string column)
    {
        return m_cReader.GetInt32(m_cReader.GetOrdinal(column));
    }

    /// <summary>
    /// The named column of the current row as text; null for NULL.
    /// </summary>
    public string GetString(string column)
    {
        int iOrdinal = m_cReader.GetOrdinal(column);
        return m_cReader.IsDBNull(iOrdinal) ? null : m_cReader.GetString(iOrdinal);
    }

    public void Release()
    {
        m_cReader.Dispose();
        m_cCommand.Dispose();
    }
}
