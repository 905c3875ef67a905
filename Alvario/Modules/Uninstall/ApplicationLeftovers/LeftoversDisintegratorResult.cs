namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
    using System.Collections.Generic;
    using Alvario.Infrastructure.Uninstall.Interfaces;
    using Alvario.Modules.Uninstall.Explorer;

    /// <summary>
    /// The leftovers disintegrator result.
    /// </summary>
    public class LeftoversDisintegratorResult
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LeftoversDisintegratorResult"/> class.
        /// </summary>
        public LeftoversDisintegratorResult()
        {
            // Holds every item actually deleted or marked for removal after reboot, including
            // emptied parent folders.
            this.ProgramLeftovers = new List<ILeftoverItemHierarchicalModel>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets the task result.
        /// </summary>
        public TaskResult TaskResult { get; set; }

        /// <summary>
        /// Gets the Explorer  leftovers.
        /// </summary>
        public List<ILeftoverItemHierarchicalModel> ProgramLeftovers { get; }

        /// <summary>
        ///     Gets or sets a value indicating whether not removed.
        /// </summary>
        public bool RemoveAfterReboot { get; set; }

        #endregion
    }
}
