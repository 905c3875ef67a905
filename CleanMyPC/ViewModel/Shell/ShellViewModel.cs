/*
 * Backs the shell window by resolving the debug-mode operation and the current language from the
 * Unity container and exposing them for binding. Show resolves the language again and raises
 * LocaleLanguage, so bindings pick up whatever language is registered at that moment. The
 * debug-mode command opens the debug window and then calls Show. A key handler raises a deliberate
 * crash on Ctrl+Shift+E only when debug mode is on.
 */
using CleanMyPC.Interfaces;
using Microsoft.Practices.Unity;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Language;
using System;
using System.Windows.Input;

namespace CleanMyPC.ViewModel.Shell
{
    internal sealed class ShellViewModel : ViewModelBase, IShell
    {
        private bool _isMain;
        private readonly IUnityContainer _container;
        private readonly IDebugModeOperation _debugModeOperation;
        private ILanguage _language;
        private readonly ICommand _showDebugModeCommand;

        /// <summary>
        /// The container is kept because Show resolves ILanguage again later. The debug operation
        /// is resolved only once and may be null, which each use checks.
        /// </summary>
        public ShellViewModel(IUnityContainer container)
        {
            _container = container;
            _debugModeOperation = container.Resolve<IDebugModeOperation>();
            _language = container.Resolve<ILanguage>();
            _showDebugModeCommand = new CommandModel(ShowDebugMode);
        }

        private void ShowDebugMode(object obj)
        {
            if (_debugModeOperation != null)
                _debugModeOperation.ShowDebugModeWindow();
            Show();
        }

        public void Show()
        {
            _language = _container.Resolve<ILanguage>();
            RaisePropertyChanged("LocaleLanguage");
        }

        public void WindowKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.E:
                    var ctrl = (e.KeyboardDevice.Modifiers & ModifierKeys.Control) != ModifierKeys.None;
                    // Control and Shift must both be held, and extra modifiers such as Alt do not
                    // block the check. The throw also needs IsDebugMode and LoadIsCrashMe to be
                    // true.
                    if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != ModifierKeys.None && ctrl)
                    {
                        if (_debugModeOperation != null)
                            if (_debugModeOperation.IsDebugMode)
                                if (_debugModeOperation.LoadIsCrashMe)
                                {
                                    throw new ArgumentException("Core", "Crashed by Ctrl+Shift+E!");
                                }
                    }
                    break;
            }
        }

        public ILanguage LocaleLanguage
        {
            get { return _language; }
        }

        public bool IsMain
        {
            get { return _isMain; }
            set
            {
                _isMain = value;
                RaisePropertyChanged("IsMain");
            }
        }

        public ICommand ShowDebugModeCommand
        {
            get { return _showDebugModeCommand; }
        }

        public IDebugModeOperation DebugModeOperation
        {
            get { return _debugModeOperation; }
        }
    } 
}
