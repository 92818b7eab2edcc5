namespace SmartBuddy
{
    /// <summary>
    /// Kind of database server a DatabaseSettings entry connects to; it chooses the connection,
    /// adapter and data set classes.
    /// </summary>
    public enum SQLServerType
    {
        MSAccess,
        PostgresSQL
    }
}
