namespace MaterialClient.DB
{
    /// <summary>
    /// The store MaterialIO dispatches to.
    /// </summary>
    public enum DataSourceKind
    {
        MySql,
        Sqlite
    }
}
