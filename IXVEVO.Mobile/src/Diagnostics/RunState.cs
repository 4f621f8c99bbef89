namespace IXVEVO.Mobile.Diagnostics
{
    /// <summary>
    /// The states of a test run in TestsViewModel. Stopped is the zero value, so the buttons start
    /// in the stopped state.
    /// </summary>
    public enum RunState
    {
        Stopped,
        Running,
        Cancelling
    }
}
