namespace Symenex.Helpers
{
    /// <summary>
    /// A range of a table, as handed to Function_Bool_1P_TableRange; the library reads none of it.
    /// </summary>
    public class TableRange
    {
    }
}
