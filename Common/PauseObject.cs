namespace Common
{
  using System.Threading;

  /// <summary>
  /// Class for controling Suspend/resume status of worker thread.
  /// </summary>
  public class PauseObject
  {

    /// <summary>
    /// Indicate the Suspend or resume statis of worker thread.
    /// True- suspend,False-resume.
    /// </summary>
    private bool pause = false;

    /// <summary>
    /// Lock object for multi-thread sync of variable pause.
    /// The reason to use a separate lock object is reducing performance consumption costed 
    /// by too frequently operation of WaitForResume() when mainThread is in resume status.
    /// </summary>
    private object pauseGetSetLockObj = new object();

    /// <summary>
    /// Get or set Suspend/resume status of mainThread.
    /// </summary>
    public bool Pause
    {
      get
      {
        lock (pauseGetSetLockObj)
        {
          return pause;
        }
      }
      // The event starts signaled, so workers run until this is set true. Change state only here,
      // not through Resume, or the flag goes stale.
      set
      {
        lock (pauseGetSetLockObj)
        {
          // The flag and the event change under one lock so they stay in step. Waiters read only
          // the event and take no lock.
          pause = value;
          if (pause)
          {
            Resume.Reset();
          }
          else
          {
            Resume.Set();
          }
        }
      }
    }

    /// <summary>
    /// Object of ManualResetEvent to control suspend/resume status of mainThread.
    /// *ManualResetEvent.set() ==> Resume, *ManualResetEvent.reset() ==> Suspend.
    /// </summary>
    public ManualResetEvent Resume = new ManualResetEvent(true);

    /// <summary>
    /// Returns at once while not paused and blocks indefinitely while paused.
    /// </summary>
    public void WaitForResume()
    {
      // wait until Event Resume signaled to go on
      bool success = Resume.WaitOne();
    }

    /// <summary>
    /// Returns false on timeout; -1 waits without limit.
    /// </summary>
    public bool WaitForResume(int millisecondsTimeout)
    {
      // wait until Event Resume signaled to go on
      return Resume.WaitOne(millisecondsTimeout, false);
    }

    public bool WaitForResume(System.TimeSpan timeout)
    {
      // wait until Event Resume signaled to go on
      return Resume.WaitOne(timeout, false);
    }
  }
}
