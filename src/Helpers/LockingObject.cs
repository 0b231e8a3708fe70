namespace Symenex.Helpers
{
    /// <summary>
    /// An object to lock on.
    /// </summary>
    public class LockingObject
    {
    }
}
