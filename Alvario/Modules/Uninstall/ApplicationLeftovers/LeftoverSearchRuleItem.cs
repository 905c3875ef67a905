namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
    using System.Diagnostics;
    using Alvario.Infrastructure.Uninstall.Interfaces;

    /// <summary>
    /// The leftover search rule item.
    /// </summary>
    [DebuggerDisplay("{" + nameof(RuleItem) + "}")]
    public class LeftoverSearchRuleItem
    {
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LeftoverSearchRuleItem"/> class.
        /// </summary>
        /// <param name="ruleItem">The rule item.</param>
        /// <param name="ruleHolder">The rule holder.</param>
        public LeftoverSearchRuleItem(string ruleItem, IInstalledProgramModel ruleHolder)
        {
            // Pairs a search term or folder with the program it came from, so each hit can be
            // traced to its program.
            this.RuleItem = ruleItem;
            this.RuleHolder = ruleHolder;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the rule holder.
        /// </summary>
        /// <value>
        /// The rule holder.
        /// </value>
        public IInstalledProgramModel RuleHolder { get; set; }

        /// <summary>
        /// Gets or sets the rule item.
        /// </summary>
        /// <value>
        /// The rule item.
        /// </value>
        public string RuleItem { get; set; }
        #endregion
    }
}
