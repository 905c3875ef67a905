namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
    using System.Collections.Generic;

    /// <summary>
    /// The leftover search rule.
    /// </summary>
    public class LeftoverSearchRule
    {
        #region Constructors and Destructors 
        /// <summary>
        /// Initializes a new instance of the <see cref="LeftoverSearchRule"/> class.
        /// </summary>
        /// <param name="patterns">The patterns.</param>
        /// <param name="specificFolders">The specific folders.</param>
        public LeftoverSearchRule(
            List<LeftoverSearchRuleItem> patterns,
            List<LeftoverSearchRuleItem> specificFolders)
        {
            // Both lists are stored as given; null is not rejected here.
            this.Patterns = patterns;
            this.SpecificFolders = specificFolders;
        }
        #endregion

        #region Public Properties 
        /// <summary>
        /// Gets or sets the patterns.
        /// </summary>
        /// <value>
        /// The patterns.
        /// </value>
        public List<LeftoverSearchRuleItem> Patterns { get; set; }

        /// <summary>
        /// Gets or sets the specific folders.
        /// </summary>
        /// <value>
        /// The specific folders.
        /// </value>
        public List<LeftoverSearchRuleItem> SpecificFolders { get; set; }
        #endregion
    }
}
