namespace Common
{
  using System;
  using System.Diagnostics;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Field order and IntPtr widths must match PROCESS_BASIC_INFORMATION so ntdll fills this struct
  /// directly in both 32- and 64-bit processes.
  /// </summary>
  public struct ParentProcessUtilities
  {
    // These members must match PROCESS_BASIC_INFORMATION
    internal IntPtr Reserved1;
    internal IntPtr PebBaseAddress;
    internal IntPtr Reserved2_0;
    internal IntPtr Reserved2_1;
    internal IntPtr UniqueProcessId;
    internal IntPtr InheritedFromUniqueProcessId;

    [DllImport("ntdll.dll")]
    private static extern int NtQueryInformationProcess(
      IntPtr processHandle,
      int processInformationClass,
      ref ParentProcessUtilities processInformation,
      int processInformationLength,
      out int returnLength);

    /// <summary>
    /// Gets the parent process of current process.
    /// </summary>
    ///
    /// <returns>
    /// The id of the parent process, or 0 if it cannot be determined.
    /// </returns>
    public static int GetParentProcessId()
    {
      return GetParentProcessId(Process.GetCurrentProcess().Handle);
    }

    /// <summary>
    /// Gets the parent process of specified process.
    /// </summary>
    ///
    /// <param name="id">
    /// The process id.
    /// </param>
    ///
    /// <returns>
    /// The id of the parent process, or 0 if it cannot be determined.
    /// </returns>
    public static int GetParentProcessId(int id)
    {
      // Throws if no process with this id is running.
      Process process = Process.GetProcessById(id);
      return GetParentProcessId(process.Handle);
    }

    /// <summary>
    /// Gets the parent process of a specified process.
    /// </summary>
    ///
    /// <param name="handle">
    /// The process handle.
    /// </param>
    ///
    /// <returns>
    /// The id of the parent process, or 0 if it cannot be determined.
    /// </returns>
    public static int GetParentProcessId(IntPtr handle)
    {
      var pbi = new ParentProcessUtilities();
      int returnLength;
      // Class 0 is ProcessBasicInformation; any nonzero NTSTATUS counts as failure.
      int status = NtQueryInformationProcess(handle, 0, ref pbi, Marshal.SizeOf(pbi), out returnLength);
      if (status != 0)
        return 0;

      try
      {
        // The parent id is recorded when the process is created, so that parent may have exited
        // and its id been reused.
        return (int)pbi.InheritedFromUniqueProcessId;
      }
      catch (ArgumentException)
      {
        // not found
        return 0;
      }
    }
  }
}
