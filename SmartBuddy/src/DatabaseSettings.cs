/*
 * Holds the connection settings for one database and turns them into ADO.NET objects for a
 * specific provider. ConnectionString fills the placeholders in ConnectionStringFormat with the
 * host, port, database, user name and password. CreateConnection, CreateDataAdapter and
 * CreateDataSet then choose ODBC or PgSql types from SQLServerType. CreateDataAdapter casts the
 * connection it is given, so callers should pass one made by CreateConnection on the same
 * settings. Some properties are marked for XML serialization as attributes.
 */
using System;
using System.Text;
using System.Data.Common;
using System.Data.Odbc;
using CoreLab.PostgreSql;
using System.Data;

namespace SmartBuddy
{
  public class DatabaseSettings : ICloneable
  {
    public DatabaseSettings()
    {
    }

    private String host = String.Empty;
    private int port = 0;
    /// <summary>
    /// Exposed through the Default property.
    /// </summary>
    private bool defaultDatabase = false;
    private String userName = String.Empty;
    private String password = String.Empty;
    private String sqlServer = String.Empty;
    private String connectionStringFormat = String.Empty;
    private String database = String.Empty;
    private SQLServerType sqlServerType = new SQLServerType();
    private String settingsEditorClass = String.Empty;

    public object Clone()
    {
      // Shallow copy; strings are immutable, so setting a string property on the clone leaves the
      // original unchanged.
      return this.MemberwiseClone();
    }

    public String ConnectionString
    {
      // Placeholders are positional: {0} host, {1} port, {2} database, {3} user name, {4}
      // password. For example, "Server={0};Port={1}" with host "db" and port 5432 gives
      // "Server=db;Port=5432". A placeholder above {4} throws FormatException.
      get { return new StringBuilder().AppendFormat(connectionStringFormat, host, port, database, userName, password).ToString(); }
    }

    public DbConnection CreateConnection()
    {
      switch (this.sqlServerType)
      {
        case SQLServerType.MSAccess:
          return new OdbcConnection(ConnectionString);
        case SQLServerType.PostgresSQL:
          return new PgSqlConnection(ConnectionString);
        default:
          // Any other server type yields null, so callers must check the result before opening it.
          return null;
      }
    }

    public DbDataAdapter CreateDataAdapter(String selectCommandText, DbConnection connection)
    {
      switch (this.sqlServerType)
      {
        case SQLServerType.MSAccess:
          // The cast throws InvalidCastException if the connection belongs to another provider.
          return new OdbcDataAdapter(selectCommandText, (OdbcConnection)connection);
        case SQLServerType.PostgresSQL:
          return new PgSqlDataAdapter(selectCommandText, (PgSqlConnection)connection);
        default:
          return null;
      }
    }

    public DataSet CreateDataSet()
    {
      switch ( sqlServerType )
      {
        case SQLServerType.MSAccess:
          return new DataSet();
        case SQLServerType.PostgresSQL:
          // PostgreSQL gets the provider's own DataSet subclass; Access uses a plain DataSet.
          return new PgSqlDataSet();
        default:
          return null;
      }
    }

    public String ConnectionStringFormat
    {
      get { return connectionStringFormat; }
      set { connectionStringFormat = value; }
    }

    [System.Xml.Serialization.XmlAttribute()]
    public SQLServerType SQLServerType
    {
      get { return sqlServerType; }
      set { sqlServerType = value; }
    }

    public String SettingsEditorClass
    {
      get { return settingsEditorClass; }
      set { settingsEditorClass = value; }
    }

    public String Host
    {
      get { return host; }
      set { host = value; }
    }

    [System.Xml.Serialization.XmlAttribute()]
    public bool Default
    {
      get { return defaultDatabase; }
      set { defaultDatabase = value; }
    }

    [System.Xml.Serialization.XmlAttribute()]
    public int Port
    {
      get { return port; }
      set { port = value; }
    }

    public String UserName
    {
      get { return userName; }
      set { userName = value; }
    }

    public String Password
    {
      get { return password; }
      set { password = value; }
    }

    public String Database
    {
      get { return database; }
      set { database = value; }
    }

    public String SQLServer
    {
      get { return sqlServer; }
      set { sqlServer = value; }
    }


  }
}
