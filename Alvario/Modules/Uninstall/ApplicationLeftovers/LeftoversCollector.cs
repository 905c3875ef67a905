namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Alvario.Infrastructure.Uninstall.Interfaces;

    /// <summary>
    /// The leftovers collector.
    /// </summary>
    public class LeftoversCollector
    {
        #region Fields

        /// <summary>
        /// The leftovers search rule.
        /// </summary>
        private readonly LeftoverSearchRule leftoverSearchRule;

        /// <summary>
        /// The selected program uninstallers.
        /// </summary>
        private readonly List<IInstalledProgramModel> selectedInstalledProgramModel;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LeftoversCollector"/> class.
        /// </summary>
        /// <param name="leftoverSearchRule">
        /// The leftover search rule.
        /// </param>
        /// <param name="selectedInstalledProgramModel">
        /// The selected installed program models.
        /// </param>
        public LeftoversCollector(
            LeftoverSearchRule leftoverSearchRule,
            List<IInstalledProgramModel> selectedInstalledProgramModel)
        {
            // Both arguments are required; each collector task reads them later on a worker
            // thread.
            if (leftoverSearchRule == null)
            {
                throw new ArgumentNullException(nameof(leftoverSearchRule), "The leftover search rule cannot be null.");
            }

            this.leftoverSearchRule = leftoverSearchRule;

            if (selectedInstalledProgramModel == null)
            {
                throw new ArgumentNullException(nameof(selectedInstalledProgramModel), "The leftover search rule cannot be null.");
            }

            this.selectedInstalledProgramModel = selectedInstalledProgramModel;
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets the file system leftovers.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Returns the Explorer leftovers result asynchronously.</returns>
        public Task<LeftoversCollectorResult> GetFileSystemLeftovers(CancellationToken cancellationToken)
        {
            // Runs on a pool thread; .Result then blocks that thread until the file system
            // collector is done.
            return Task<LeftoversCollectorResult>.Factory.StartNew(
                () =>
                    {
                        Win32FileSystemLeftoversCollector fileSystemLeftoversCollector =
                            new Win32FileSystemLeftoversCollector();
                        // An exception inside the collector is wrapped in an AggregateException by
                        // .Result and faults the returned task.
                        return
                            fileSystemLeftoversCollector.GetLeftovers(
                                this.leftoverSearchRule,
                                this.selectedInstalledProgramModel,
                                cancellationToken).Result;
                    });
        }

        /// <summary>
        /// Gets the registry leftovers.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Returns the registry leftovers result asynchronously..</returns>
        public Task<LeftoversCollectorResult> GetRegistryLeftovers(CancellationToken cancellationToken)
        {
            return Task<LeftoversCollectorResult>.Factory.StartNew(
                () =>
                    {
                        // Same pattern as the file system search, so the two collectors can run at
                        // the same time.
                        Win32RegistryLeftoversCollector registryLeftoversCollector = new Win32RegistryLeftoversCollector();
                        return
                            registryLeftoversCollector.GetLeftovers(
                                this.leftoverSearchRule,
                                this.selectedInstalledProgramModel,
                                cancellationToken).Result;
                    });
        }

        #endregion
    }
}
