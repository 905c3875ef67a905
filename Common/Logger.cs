/*
 * Writes timestamped lines to a log file from a dedicated background thread. Open starts that
 * thread, which builds a LogWriter and then pumps its WPF Dispatcher; Log posts each formatted
 * line to that dispatcher and returns at once, and the lines are written there in order. The
 * static writer and last file name are shared by all callers. Once the file cannot be opened,
 * DontDoLogging turns Open, Reopen and Log into no-ops.
 */
namespace Common
{
  using System;
  using System.IO;
  using System.Threading;
  using System.Windows.Threading;

  public class LogEntry
  {
    #region Public Properties

    public LogEntry()
    {
    }

    public string Message
    {
      get;
      set;
    }

    public System.DateTime Time
    {
      get;
      set;
    }

    #endregion
  }

  /// <summary>
  /// Deriving from DispatcherObject captures the dispatcher of the constructing thread, so the
  /// writer must be built on the logger thread for every posted write to run there.
  /// </summary>
  internal sealed class LogWriter : DispatcherObject
  {
    #region Private Fields

    private readonly StreamWriter _writer;

    #endregion

    #region Public Constructors

    public LogWriter(Stream stream)
    {
      _writer = new StreamWriter(stream);
      string msg = Dispatcher.CurrentDispatcher.ToString();
    }

    public LogWriter(string filename)
    {
      int i = 0;
      bool success = false;
      // Tries up to ten names: attempt 0 uses filename unchanged and later attempts prepend the
      // attempt number, so app.log falls back to 1app.log and on through 9app.log when earlier
      // ones fail to open for appending.
      while (!success && i < 10)
      {
        try
        {
          string prefix = "";
          if (i > 0)
            prefix = i.ToString();
          // FileShare.Read lets other readers view the file while it is being appended to.
          FileStream stream = File.Open(prefix + filename, FileMode.Append, FileAccess.Write, FileShare.Read);
          _writer = new StreamWriter(stream) { AutoFlush = true };
          success = true;
        }
        catch
        {
          i++;
        }
      }

      if (!success)
      {
        // Switches logging off globally, so later Logger calls return early instead of using this
        // writer.
        Logger.DontDoLogging = true;
      }

      string msg = Dispatcher.CurrentDispatcher.ToString();
    }

    #endregion

    #region Public Methods and Operators

    public void Write(string message)
    {
      // Throws unless called on the thread that built this writer; Logger routes every write
      // through this writer's Dispatcher. (The check is asked of the Dispatcher, as
      // DispatcherObject.VerifyAccess does on .NET; Mono's DispatcherObject.VerifyAccess always throws.)
      Dispatcher.VerifyAccess();
      _writer.WriteLine(message);
      _writer.Flush();
    }

    public void Close()
    {
      // Runs on the writer's own thread after the writes already queued there, and returns once
      // the file is closed.
      ManualResetEvent closed = new ManualResetEvent(false);
      this.Dispatcher.BeginInvoke(
              DispatcherPriority.Normal,
              new Action(
              () =>
              {
                if (_writer != null)
                  _writer.Close();
                this.Dispatcher.InvokeShutdown();
                closed.Set();
              }));
      closed.WaitOne();
    }

    #endregion
  }

  public static class Logger
  {
    #region Static Fields

    private static LogWriter _writer;

    private static string _lastFilename;

    #endregion

    #region Public Properties

    /// <summary>
    /// Set by LogWriter when none of its ten file attempts succeeds; callers may also set it to
    /// silence logging.
    /// </summary>
    public static bool DontDoLogging
    {
      get;
      set;
    }

    #endregion

    #region Public Methods and Operators

    public static void Open(string filename)
    {
      if (DontDoLogging)
      {
        return;
      }

      AutoResetEvent loggerDispatherCreated = new AutoResetEvent(false);
      new Thread(
              () =>
              {
                // Built here so its Dispatcher belongs to this thread; Dispatcher.Run then blocks,
                // processing posted writes until LogWriter.Close calls InvokeShutdown.
                _writer = new LogWriter(filename);
                loggerDispatherCreated.Set();

                // Let the dispatcher do its job.
                Dispatcher.Run();
              })
      {
        Name = "Logger Thread",
        IsBackground = true,
        CurrentCulture = Thread.CurrentThread.CurrentCulture,
        CurrentUICulture = Thread.CurrentThread.CurrentUICulture
      }.Start();

      // Wait until the LogWriter + its dispatcher are created.
      loggerDispatherCreated.WaitOne();

      // Kept so Reopen can start a fresh writer on the same file.
      _lastFilename = filename;
    }

    public static void Reopen()
    {
      if (DontDoLogging)
      {
        return;
      }

      if (string.IsNullOrEmpty(_lastFilename))
        throw new InvalidOperationException("Cannot open logger because log filename is not available.");

      if (_writer != null && _writer.Dispatcher != null)
      {
        // Failures while closing are swallowed so a new writer is opened regardless.
        try
        {
          _writer.Close();
        }
        catch { }
      }

      // The old dispatcher has been shut down, ending its thread's Dispatcher.Run, so Open starts
      // a new thread and writer.
      Open(_lastFilename);
    }

    public static void Log(LogEntry entry)
    {
      if (DontDoLogging)
      {
        return;
      }
      Log(entry.Time, entry.Message);
    }

    public static void Log(DateTime time, string message)
    {
      if (DontDoLogging)
      {
        return;
      }

      if (_writer != null)
      {
        // The text is formatted on the caller's thread before posting, so the timestamp is fixed
        // at the call; a time of 09:05:03.2500 prints as 09:05:03.25 because FFFF drops trailing
        // zeros.
        _writer.Dispatcher.BeginInvoke(
                DispatcherPriority.Normal,
                new Action<string>(
                msg => _writer.Write(msg)),
                string.Format(
                        "[{0}] {1}",
                        time.ToString("dd.MM.yyyy HH:mm:ss.FFFF"),
                        message));
      }
      else
      {
        // Before Open has created a writer, the message goes to InternalLog, whose body is empty,
        // so it is dropped.
        InternalLog(message);
      }
    }

    public static void Log(string message)
    {
      Log(DateTime.Now, message);
    }

    public static void Close()
    {
      // LogWriter.Close runs on the writer's own thread after the lines already queued at the
      // same priority, so they are written before the file closes.
      _writer.Close();
    }

    #endregion

    #region Methods

    public static void InternalLog(string msg)
    {
    }

    #endregion
  }
}
