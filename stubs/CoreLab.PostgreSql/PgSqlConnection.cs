// Stand-in for CoreLab.PostgreSql's PgSqlConnection (a commercial PostgreSQL provider that no
// registry serves): a DbConnection that hands all work to an Npgsql connection.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace CoreLab.PostgreSql
{
    /// <summary>
    /// Connection to a PostgreSQL server. The connection string is passed to Npgsql with the
    /// pool size keywords renamed to Npgsql's, e.g. "Min Pool Size=0" becomes
    /// "Minimum Pool Size=0".
    /// </summary>
    public class PgSqlConnection : DbConnection
    {
        private static readonly Dictionary<string, string> npgsqlKeywords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "min pool size", "Minimum Pool Size" },
            { "max pool size", "Maximum Pool Size" },
        };

        private NpgsqlConnection connection;

        public PgSqlConnection(string connectionString)
        {
            this.connection = new NpgsqlConnection(ToNpgsql(connectionString));
        }

        private static string ToNpgsql(string connectionString)
        {
            DbConnectionStringBuilder source = new DbConnectionStringBuilder();
            source.ConnectionString = connectionString;
            DbConnectionStringBuilder target = new DbConnectionStringBuilder();
            foreach (string keyword in source.Keys)
            {
                string npgsqlKeyword;
                target[npgsqlKeywords.TryGetValue(keyword, out npgsqlKeyword) ? npgsqlKeyword : keyword] = source[keyword];
            }
            return target.ConnectionString;
        }

        /// <summary>
        /// The Npgsql connection that does the work; PgSqlDataAdapter runs its command on it.
        /// </summary>
        internal NpgsqlConnection Connection
        {
            get { return this.connection; }
        }

        public override string ConnectionString
        {
            get { return this.connection.ConnectionString; }
            set { this.connection.ConnectionString = ToNpgsql(value); }
        }

        public override string Database
        {
            get { return this.connection.Database; }
        }

        public override string DataSource
        {
            get { return this.connection.DataSource; }
        }

        public override string ServerVersion
        {
            get { return this.connection.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return this.connection.State; }
        }

        public override void Open()
        {
            this.connection.Open();
        }

        public override void Close()
        {
            this.connection.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            this.connection.ChangeDatabase(databaseName);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return this.connection.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return this.connection.CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) this.connection.Dispose();
            base.Dispose(disposing);
        }
    }
}
