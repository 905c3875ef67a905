#region [Using Directives]

using System;
using System.Diagnostics;
using System.Windows.Input;

#endregion

namespace Alvario.Infrastructure.Base
{
    #region CommandModel

    /// <summary>
    /// Command model. Serves as base class of all commands in the class <see cref="CommandModel"/>.
    /// </summary>
    public class CommandModel : ICommand
    {
        #region members

        /// <summary>
        /// Delegate method to execute.
        /// </summary>
        private readonly Action<object> execute;

        /// <summary>
        /// Delegate method to check if command is executable.
        /// </summary>
        private readonly Predicate<object> canExecute;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes the <see cref="CommandModel"/>.
        /// </summary>
        /// <param name="execute">The delegate method to execute.</param>
        /// <param name="canExecute">The delegate method to check.</param>
        public CommandModel(Action<object> execute, Predicate<object> canExecute)
        {
            // execute is required. canExecute may be null, and then the command is always
            // executable.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Initializes the <see cref="CommandModel"/>.
        /// </summary>
        /// <param name="execute">Specifies the delegate method to execute.</param>
        public CommandModel(Action<object> execute)
            : this(execute, null)
        {
        }

        #endregion

        #region ICommand Members

        /// <summary>
        /// Invokes delegate to check if the command can be executed.
        /// </summary>
        /// <param name="parameter">The parameter of command.</param>
        /// <returns>True if command is executable, otherwise false.</returns>
        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // The debugger does not step into this check, which WPF calls often while re-querying
            // commands.
            return this.canExecute == null || this.canExecute(parameter);
        }

        /// <summary>
        /// Register/Unregister to CommandManager. This property
        /// just delegates all calls to/from CommandManager.
        /// </summary>
        /// <seealso cref="ICommand.CanExecuteChanged"/>
        /// <remarks>
        /// When adding an event handler to this event, the
        /// <see cref="CommandManager.RequerySuggested"/> is registered.
        /// When unregistering the event handler, the
        /// <see cref="CommandManager.RequerySuggested"/> is unregistered.
        /// </remarks>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // WPF raises RequerySuggested on focus and input changes, so CanExecute is
                // re-queried without this class ever raising the event. Call
                // CommandManager.InvalidateRequerySuggested to force a re-query. CommandManager
                // holds these handlers weakly, so a subscriber must keep its own reference.
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        /// <summary>
        /// Invokes the delegate to execute the command.
        /// </summary>
        /// <param name="parameter">The parameter of the command.</param>
        /// <remarks>Member of <see cref="ICommand"/>.</remarks>
        /// <seealso cref="ICommand.Execute"/>
        public void Execute(object parameter)
        {
            // CanExecute is not consulted here; calling Execute directly runs the delegate
            // whatever CanExecute would return.
            this.execute(parameter);
        }

        #endregion
    }

    #endregion
}
