// Stand-in of Smlg.StmlParserCommand, the command names of an outside scripting library that no
// package registry serves. Only the constants the program reads; each holds its own name.
namespace Smlg
{
    public static class StmlParserCommand
    {
        public const string ExitAppCommand = "ExitAppCommand";
        public const string WindowsBackCommand = "WindowsBackCommand";
        public const string ShowDesktopCommand = "ShowDesktopCommand";
        public const string TerminateOSCommand = "TerminateOSCommand";
        public const string TerminateOSNowCommand = "TerminateOSNowCommand";
        public const string RebootOSCommand = "RebootOSCommand";
        public const string RebootOSNowCommand = "RebootOSNowCommand";
        public const string SleepOSNowCommand = "SleepOSNowCommand";
        public const string HibernateOSNowCommand = "HibernateOSNowCommand";
        public const string LockScreenOSCommand = "LockScreenOSCommand";
        public const string CancelOSCommand = "CancelOSCommand";
        public const string EditThemeCommand = "EditThemeCommand";
        public const string NextThemeCommand = "NextThemeCommand";
        public const string NextMouseThemeCommand = "NextMouseThemeCommand";
        public const string NextResourceCommand = "NextResourceCommand";
        public const string FileMonitorErrorsClear = "FileMonitorErrorsClear";
        public const string UpdateAccepts = "UpdateAccepts";
        public const string ToggleInputMode = "ToggleInputMode";
        public const string LoadFileLineCommand = "LoadFileLineCommand";
        public const string ExecCOMMethodCommand = "ExecCOMMethodCommand";
        public const string ChainCommand = "ChainCommand";
        public const string RepeatChainCommand = "RepeatChainCommand";
        public const string EnableShellCommand = "EnableShellCommand";
        public const string ActivateCommand = "ActivateCommand";
        public const string TargetedActivateCommand = "TargetedActivateCommand";
        public const string SelectCommand = "SelectCommand";
        public const string ActivateAppCommand = "ActivateAppCommand";
        public const string ActivateAppInput = "ActivateAppInput";
        public const string RunCommand = "RunCommand";
        public const string RunAsCommand = "RunAsCommand";
        public const string ProcessInvokeCommand = "ProcessInvokeCommand";
        public const string ShellExecuteCommand = "ShellExecuteCommand";
        public const string ShowResourceCommand = "ShowResourceCommand";
        public const string ShowUrl = "ShowUrl";
        public const string OpenUrlWith = "OpenUrlWith";
        public const string Toast = "Toast";
        public const string ToastLong = "ToastLong";
        public const string NotifyCommand = "NotifyCommand";
        public const string NotifyLongCommand = "NotifyLongCommand";
        public const string SpeakCommand = "SpeakCommand";
        public const string SpeakLongCommand = "SpeakLongCommand";
        public const string ReadFileCommand = "ReadFileCommand";
        public const string HyperlinkCommand = "HyperlinkCommand";
        public const string CaptionCommand = "CaptionCommand";
        public const string MessageCommand = "MessageCommand";
        public const string PopupCommand = "PopupCommand";
        public const string CommandPopupCommand = "CommandPopupCommand";
        public const string CreateObjectCommand = "CreateObjectCommand";
        public const string InvokeMethodCommand = "InvokeMethodCommand";
        public const string DecryptCommand = "DecryptCommand";
        public const string ExecuteQueryCommand = "ExecuteQueryCommand";
        public const string ExecuteQueryWithFieldsCommand = "ExecuteQueryWithFieldsCommand";
        public const string ExecuteCommand = "ExecuteCommand";
        public const string ExecuteScriptCommand = "ExecuteScriptCommand";
        public const string SpeakResourceCommand = "SpeakResourceCommand";
        public const string NotifyResourceCommand = "NotifyResourceCommand";
        public const string NotifyResourceLongCommand = "NotifyResourceLongCommand";
        public const string ToastResourceCommand = "ToastResourceCommand";
        public const string ToastResourceLongCommand = "ToastResourceLongCommand";
    }
}
