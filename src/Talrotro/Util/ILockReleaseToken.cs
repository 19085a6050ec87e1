namespace Talrotro.Util
{
    /// <summary>
    /// Lets a dispatched callback give up the dispatcher lock before it returns.
    /// </summary>
    public interface ILockReleaseToken
    {
        bool IsReleased { get; }
        void Release();
    }
}
