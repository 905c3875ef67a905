namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
    using System.Collections.Generic;
    using Alvario.Infrastructure.Uninstall.Leftovers;
    using Alvario.Modules.Uninstall.Explorer;

    /// <summary>
    ///     The leftovers collector result.
    /// </summary>
    public class LeftoversCollectorResult
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LeftoversCollectorResult"/> class.
        /// </summary>
        public LeftoversCollectorResult()
        {
            // The list is created once and is never null, so collectors only ever add to it.
            this.Leftovers = new List<ILeftoverItemModel>();
        }
        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets a value indicating whether is using traces.
        /// </summary>
        public bool IsUsingTraces { get; set; }

        /// <summary>
        ///     Gets the leftovers.
        /// </summary>
        public List<ILeftoverItemModel> Leftovers { get; }

        /// <summary>
        ///     Gets or sets the task result.
        /// </summary>
        public TaskResult TaskResult { get; set; }

        #endregion
    }
}
