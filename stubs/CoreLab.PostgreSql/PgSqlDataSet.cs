// Stand-in for CoreLab.PostgreSql's PgSqlDataSet (a commercial PostgreSQL provider that no
// registry serves): a plain DataSet that PgSqlDataAdapter fills.
using System.Data;

namespace CoreLab.PostgreSql
{
    public class PgSqlDataSet : DataSet
    {
    }
}
