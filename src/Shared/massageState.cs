namespace Shared
{
    /// <summary>What a MessageBox is shown for.</summary>
    public enum massageState
    {
        Pause
    }
}
