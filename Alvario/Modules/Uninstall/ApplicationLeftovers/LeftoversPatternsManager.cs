using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
	/// <summary>
	/// The leftovers patterns manager.
	/// </summary>
	public class LeftoversPatternsManager
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LeftoversPatternsManager"/> class.
		/// </summary>
		public LeftoversPatternsManager()
		{
		}

		/// <summary>
		/// Gets the patterns list.
		/// </summary>
		/// <param name="selectedUninstalledApplications">
		/// The selected uninstalled applications.
		/// </param>
		/// <returns>
		/// The <see cref="LeftoverSearchRule"/>.
		/// </returns>
		public LeftoverSearchRule GetPatternsList(List<IInstalledProgramViewModel> selectedUninstalledApplications)
		{
			var patterns = new List<LeftoverSearchRuleItem>();
			var specificFolders = new List<LeftoverSearchRuleItem>();
			// An empty list yields a rule with no patterns and no folders.
			foreach (var program in selectedUninstalledApplications)
			{
				// Programs labelled RemovePrograms add nothing to the search.
				if (program.Labels == UninstallLabels.RemovePrograms)
				{
					continue;
				}

				LeftoverSearchRule patternsList = this.GetPatternsList(program.InstalledProgramModel);
				patterns.AddRange(patternsList.Patterns);
				specificFolders.AddRange(patternsList.SpecificFolders);
			}

			var leftoverSearchRule = new LeftoverSearchRule(patterns, specificFolders);

			// Duplicates are removed only after all programs are merged, so two programs with the
			// same name produce one pattern.
			return this.ClearLeftoverSearchRuleItemDuplicates(leftoverSearchRule);
		}

		/// <summary>
		/// Gets the patterns list.
		/// </summary>
		/// <param name="installedProgramModel">
		/// The installed program model.
		/// </param>
		/// <returns>
		/// The <see cref="LeftoverSearchRule"/>.
		/// </returns>
		public LeftoverSearchRule GetPatternsList(IInstalledProgramModel installedProgramModel)
		{
			var patterns = new List<LeftoverSearchRuleItem>();
			var specificFolders = new List<LeftoverSearchRuleItem>();

			if (!string.IsNullOrWhiteSpace(installedProgramModel.Name))
			{
				patterns.Add(new LeftoverSearchRuleItem(installedProgramModel.Name, installedProgramModel));
			}

			// The short name is used only when no other installed program shares it, so the
			// pattern cannot also catch that program's entries.
			if (!installedProgramModel.IsSameShortNameExistInInstalledPrograms && !string.IsNullOrWhiteSpace(installedProgramModel.ShortName))
			{
				patterns.Add(new LeftoverSearchRuleItem(installedProgramModel.ShortName, installedProgramModel));
			}

			var forbiddenDirectoriesProvider = new Uninstall.Data.ForbiddenToUninstallDirectoriesProvider();
			if (!string.IsNullOrEmpty(installedProgramModel.InstallLocation))
			{
				// Path.GetFullPath throws on malformed or overlong paths, and the empty catch
				// means such a location adds no folder.
				try
				{
					var dir = new DirectoryInfo(Path.GetFullPath(installedProgramModel.InstallLocation));

					if (!string.IsNullOrWhiteSpace(dir.Name))
					{
						// Folders that the forbidden-directories provider reports, and folders
						// that no longer exist, are never added.
						if (!forbiddenDirectoriesProvider.IsFolderForbidden(dir))
						{
							if (dir.Exists)
							{
								specificFolders.Add(new LeftoverSearchRuleItem(dir.FullName, installedProgramModel));
							}
						}
					}
				}
				catch
				{
				}
			}

			return new LeftoverSearchRule(patterns, specificFolders);
		}

		#region Service methods

		/// <summary>
		/// The clean patterns duplicates.
		/// </summary>
		/// <param name="leftoverSearchRule">
		/// The leftover search rule.
		/// </param>
		/// <returns>
		/// The <see cref="List"/>.
		/// </returns>
		private List<LeftoverSearchRuleItem> CleanPatternsDuplicates(LeftoverSearchRule leftoverSearchRule)
		{
			var copyPatterns = new List<LeftoverSearchRuleItem>(leftoverSearchRule.Patterns);
			// Wildcards are translated before the text goes into the template, so the template's
			// own dots, brackets and parentheses are not escaped.
			copyPatterns.ForEach(item => item.RuleItem = this.TranslateWildcardsToRegex(item.RuleItem));
			// For the name "Foo Bar" this matches "HKEY_CURRENT_USER\Software\Foo Bar\Settings",
			// "C:\Program Files\Foo Bar", "%ProgramData%\Foo Bar.log" and "Foo Bar.exe". It does
			// not match a file inside the "Foo Bar" folder, because only a dot suffix or the end
			// may follow the name.
			copyPatterns.ForEach(item => item.RuleItem = string.Format(@"^(HKEY_LOCAL_MACHINE|HKEY_CURRENT_USER|HKEY_CLASSES_ROOT|HKEY_USERS|HKEY_CURRENT_CONFIG)\\(.+\\|)?({0})(\\.+|$)|^([A-Z]:|%APPDATA%)(.+\\|)?({1})(\..+|$)|^%ProgramData%\\({2})(\..+|$)|^{3}(\..+|$)", item.RuleItem, item.RuleItem, item.RuleItem, item.RuleItem));
			// Items are grouped on the final regex text; the first item keeps its program model
			// and the rest are dropped.
			return copyPatterns.GroupBy(item => item.RuleItem).Select(group => group.First()).ToList();
		}

		/// <summary>
		/// The clean specific folders duplicates.
		/// </summary>
		/// <param name="leftoverSearchRule">
		/// The leftover search rule.
		/// </param>
		/// <returns>
		/// The <see cref="List"/>.
		/// </returns>
		private List<LeftoverSearchRuleItem> CleanSpecificFoldersDuplicates(LeftoverSearchRule leftoverSearchRule)
		{
			// Items are grouped by full path with ordinal, case-sensitive equality, so paths that
			// differ only in case both stay.
			return new List<LeftoverSearchRuleItem>(leftoverSearchRule.SpecificFolders).GroupBy(item => item.RuleItem).Select(group => group.First()).ToList();
		}

		/// <summary>
		/// The clear leftover search rule duplicates.
		/// </summary>
		/// <param name="leftoverSearchRule">
		/// The leftover search rule.
		/// </param>
		/// <returns>
		/// The <see cref="LeftoverSearchRule"/>.
		/// </returns>
		private LeftoverSearchRule ClearLeftoverSearchRuleItemDuplicates(LeftoverSearchRule leftoverSearchRule)
		{
			leftoverSearchRule.SpecificFolders = this.CleanSpecificFoldersDuplicates(leftoverSearchRule);
			leftoverSearchRule.Patterns = this.CleanPatternsDuplicates(leftoverSearchRule);
			return leftoverSearchRule;
		}

		/// <summary>
		/// The translate wildcards to regex.
		/// </summary>
		/// <param name="s">
		/// The s.
		/// </param>
		/// <returns>
		/// The <see cref="string"/>.
		/// </returns>
		private string TranslateWildcardsToRegex(string s)
		{
			var sb = new System.Text.StringBuilder();
			foreach (char c in s)
			{
				switch (c)
				{
					case '*': sb.Append(".*"); break;
					case '?': sb.Append("."); break;
					// Only these metacharacters are escaped, so "App*.v2" becomes "App.*\.v2".
					case '.': case '{': case '}': case '(': case ')': case '[': case ']': case '+': sb.Append(@"\" + c.ToString()); break;
					default: sb.Append(c); break;
				}
			}

			return sb.ToString();
		}

		#endregion
	}
}
