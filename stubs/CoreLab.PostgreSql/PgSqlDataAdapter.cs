// Stand-in for CoreLab.PostgreSql's PgSqlDataAdapter (a commercial PostgreSQL provider that no
// registry serves): a DbDataAdapter whose select command is an Npgsql command.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace CoreLab.PostgreSql
{
    /// <summary>
    /// Fills data sets from a select statement; Fill opens and closes the connection itself when
    /// it is closed.
    /// </summary>
    public class PgSqlDataAdapter : DbDataAdapter
    {
        public PgSqlDataAdapter(string selectCommandText, PgSqlConnection connection)
        {
            ((IDbDataAdapter)this).SelectCommand = new NpgsqlCommand(selectCommandText, connection.Connection);
        }
    }
}
