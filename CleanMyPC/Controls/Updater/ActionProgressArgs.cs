using System;

namespace CleanMyPC.Controls.Updater
{
    /// <summary>
    /// The step the progress bar was in when its button was clicked.
    /// </summary>
    public class ActionProgressArgs : EventArgs
    {
        public ActionProgressArgs(ActionProgressBarStates state)
        {
            State = state;
        }

        public ActionProgressBarStates State { get; private set; }
    }
}
