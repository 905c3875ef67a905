namespace CleanMyPC.Windows
{
    /// <summary>
    /// The steps of the activation window (Activation2.CurrentState).
    /// </summary>
    public enum ActivationWindowState
    {
        FirstScreen,
        EnteringNumber,
        Activating,
        ErrorCode,
        SuccessCode
    }
}
