/*
 * Maps command names, mostly StmlParserCommand constants plus a few literal strings, to optional
 * per-command settings in one shared static table. Each value is either null or a
 * PermanentItemParameters whose unset properties keep their defaults, so an entry spells out only
 * what differs. The table is built once, when the class is first touched, and is a public mutable
 * field that any caller can change or replace.
 */
using System.Windows;
using System.Collections.Generic;
using Smlg;
using Path = System.IO.Path;

namespace Common
{
    public static class PermanentItems
    {
        /// <summary>
        /// A plain settings bag read through property initializers. For example, the SelectCommand
        /// entry sets IconFile and IsPermanent = false and leaves Delete true and ShowPath false.
        /// </summary>
        public class PermanentItemParameters
        {
            /// <summary>
            /// Defaults to true. In the table below, only the EditTheme, NextTheme and
            /// NextMouseTheme entries set it to false.
            /// </summary>
            private bool delete = true;
            public bool Delete
            {
                get { return delete; }
                set { delete = value; }
            }

            /// <summary>
            /// Stays null unless set. Values in the table are either bare names such as "Settings"
            /// or file names with an extension such as "Accelerator.ico". The WindowsBackCommand
            /// entry uses the command constant itself as its icon name.
            /// </summary>
            private string iconFile;
            public string IconFile
            {
                get { return iconFile; }
                set { iconFile = value; }
            }

            /// <summary>
            /// Auto-property defaulting to false. It is set true on the RunAs, ShowResource,
            /// OpenUrlWith, Toast, Notify, Speak and ReadFile entries.
            /// </summary>
            public bool ShowPath { get; set; }

            /// <summary>
            /// Defaults to true, so entries that give no IsPermanent value keep it. The resource,
            /// select, launch, shell-execute, URL, toast, notify, speak and read-file entries set
            /// it to false.
            /// </summary>
            private bool _isPermanent = true;
            public bool IsPermanent
            {
                get { return _isPermanent; }
                set { _isPermanent = value; }
            }
        }

        /// <summary>
        /// The collection initializer calls Add for each pair, so two equal keys throw
        /// ArgumentException during type initialization. That includes a constant whose value
        /// matches one of the literal keys, and it leaves the class unusable. The default string
        /// comparer makes lookups case-sensitive and ordinal. A null value still counts as a listed
        /// key, so ContainsKey is true for it. Callers using TryGetValue or the indexer must check
        /// for null before reading Delete, IconFile, ShowPath or IsPermanent.
        /// </summary>
        public static Dictionary<string, PermanentItemParameters> NameList = new Dictionary<string, PermanentItemParameters>
        {
            {"ShellAcceleratorsForNormalCustomization", new PermanentItemParameters { IconFile =  "Settings"}},
            {"ShellAcceleratorsForInputModeCustomization", new PermanentItemParameters { IconFile =  "Settings"}},
            {StmlParserCommand.ExitAppCommand, new PermanentItemParameters {IconFile = "Exit"}},
            {StmlParserCommand.WindowsBackCommand, new PermanentItemParameters {IconFile = StmlParserCommand.WindowsBackCommand}},
            {StmlParserCommand.ShowDesktopCommand, null},
            {StmlParserCommand.TerminateOSCommand, null},
            {StmlParserCommand.TerminateOSNowCommand, null},
            {StmlParserCommand.RebootOSCommand, null},
            {StmlParserCommand.RebootOSNowCommand, null},
            {StmlParserCommand.SleepOSNowCommand, null},
            {StmlParserCommand.HibernateOSNowCommand, null},
            {StmlParserCommand.LockScreenOSCommand, new PermanentItemParameters {IconFile = "WinKey0"}},
            {StmlParserCommand.CancelOSCommand, new PermanentItemParameters {IconFile = "Settings"}}, 
            {StmlParserCommand.EditThemeCommand, new PermanentItemParameters {Delete = false, IconFile = "Settings"}},
            {StmlParserCommand.NextThemeCommand, new PermanentItemParameters {Delete = false, IconFile = "Settings"}},
            {StmlParserCommand.NextMouseThemeCommand, new PermanentItemParameters {Delete = false, IconFile = "MouseTheme"}},
            {StmlParserCommand.NextResourceCommand, new PermanentItemParameters{IconFile = "Settings", IsPermanent = false}},
            {StmlParserCommand.FileMonitorErrorsClear, null},
            {StmlParserCommand.UpdateAccepts, null},
            {StmlParserCommand.ToggleInputMode, null},
            {StmlParserCommand.LoadFileLineCommand, null},
            {StmlParserCommand.ExecCOMMethodCommand, null},
            {StmlParserCommand.ChainCommand, null},
            {StmlParserCommand.RepeatChainCommand, null},
            {StmlParserCommand.EnableShellCommand, null},
            {StmlParserCommand.ActivateCommand, null},
            {"TargetedSelect", null},
            {StmlParserCommand.TargetedActivateCommand, null},
            {StmlParserCommand.SelectCommand, new PermanentItemParameters {IconFile = "Accelerator.ico", IsPermanent = false}},
            {StmlParserCommand.ActivateAppCommand, new PermanentItemParameters {IsPermanent = false}},
            {StmlParserCommand.ActivateAppInput, new PermanentItemParameters {IconFile = "Accelerator.ico", IsPermanent = false}},
            {StmlParserCommand.RunCommand, new PermanentItemParameters {IconFile = "Accelerator.ico", IsPermanent = false}},
            {StmlParserCommand.RunAsCommand, new PermanentItemParameters {IconFile = "Accelerator.ico", ShowPath = true, IsPermanent = false}},
            {StmlParserCommand.ProcessInvokeCommand, new PermanentItemParameters {IconFile = "Accelerator.ico", IsPermanent = false}},
            {StmlParserCommand.ShellExecuteCommand, new PermanentItemParameters {IsPermanent = false}},
            {StmlParserCommand.ShowResourceCommand, new PermanentItemParameters {ShowPath = true, IsPermanent = false}},
            {StmlParserCommand.ShowUrl, new PermanentItemParameters {IsPermanent = false}},
            {StmlParserCommand.OpenUrlWith, new PermanentItemParameters {ShowPath = true, IsPermanent = false}},
            {StmlParserCommand.Toast, new PermanentItemParameters {IconFile = "Accelerator.ico", ShowPath = true, IsPermanent = false}},
            {StmlParserCommand.ToastLong, new PermanentItemParameters {IconFile = "Accelerator.ico", ShowPath = true, IsPermanent = false}},
            {StmlParserCommand.NotifyCommand, new PermanentItemParameters {IconFile = "Accelerator.ico", ShowPath = true, IsPermanent = false}},
            {StmlParserCommand.NotifyLongCommand, new PermanentItemParameters {IconFile = "Accelerator.ico", ShowPath = true, IsPermanent = false}},
            {StmlParserCommand.SpeakCommand, new PermanentItemParameters {IconFile = "Accelerator.ico", ShowPath = true, IsPermanent = false}},
            {StmlParserCommand.SpeakLongCommand, new PermanentItemParameters {IconFile = "Accelerator.ico", ShowPath = true, IsPermanent = false}},
            {StmlParserCommand.ReadFileCommand, new PermanentItemParameters {IconFile = "Accelerator.ico", ShowPath = true, IsPermanent = false}},
            {StmlParserCommand.HyperlinkCommand, null},
            {StmlParserCommand.CaptionCommand, null},
            {StmlParserCommand.MessageCommand, null},
            {StmlParserCommand.PopupCommand, null},
            {StmlParserCommand.CommandPopupCommand, null},
            {StmlParserCommand.CreateObjectCommand, null},
            {StmlParserCommand.InvokeMethodCommand, null},
            {StmlParserCommand.DecryptCommand, null},
            {StmlParserCommand.ExecuteQueryCommand, null},
            {StmlParserCommand.ExecuteQueryWithFieldsCommand, null},
            {StmlParserCommand.ExecuteCommand, null},
            {StmlParserCommand.ExecuteScriptCommand, null},
            {StmlParserCommand.SpeakResourceCommand, null},
            {StmlParserCommand.NotifyResourceCommand, null},
            {StmlParserCommand.NotifyResourceLongCommand, null},
            {StmlParserCommand.ToastResourceCommand, null},
            {StmlParserCommand.ToastResourceLongCommand, null},
            {"ExecuteScriptWithFields", null}
        };
    }
}
