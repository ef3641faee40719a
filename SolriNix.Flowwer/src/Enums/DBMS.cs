/*
 * Database engines with fixed numbers; Sqlite is zero, the default value.
 */
namespace SolriNix.Flowwer.Enums
{
    public enum DBMS
    {
        Sqlite = 0,
        SqlServer = 1,
        PostgreSql = 2
    }
}
