/*
 * Picks the UI language by mapping the installer's registry value to a culture name, then
 * deserializing the matching .lng file in the executable's lang folder into a LanguageViewModel.
 * That object replaces the ILanguage first resolved from the container. Registry and file reads
 * are retried after short sleeps, and en-US is the fallback. Initialize must run before other code
 * resolves the unnamed ILanguage.
 */
using System;
using System.IO;
using System.Threading;
using DevMateKit.DMActivation.API;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using Alvario.Common;
using Alvario.FrameworkService;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Language;
using Alvario.Modules.Language.Helper;
using Alvario.Modules.Language.ViewModel;

namespace Alvario.Modules.Language
{
	internal class Controller : ILanguageOperation, IController
	{
		#region Fields

		private readonly IUnityContainer container;

		/// <summary>
		/// Starts as the container's "LanguageViewModel" instance, and Initialize compares against
		/// that starting reference.
		/// </summary>
		private ILanguage _language;

		#endregion Fields

		#region Constructors and Destructors

		public Controller(IUnityContainer container)
		{
			this.container = container;
			_language = container.Resolve<ILanguage>("LanguageViewModel");
		}

		#endregion Constructors and Destructors

		#region Public Methods and Operators

		public bool CheckActivation()
		{
			DevMateCmpc.Current.CheckDevMate();
			try
			{
                // If the lookup is missing or is not a Func<int>, the call throws; that exception,
                // like any other, is swallowed and the method returns false.
                Func<int> activation = ActivationFramework.Current.FindDelegate(14027587) as Func<int>;
                return activation() == 1;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// count is the retry depth: depths 0 to 3 read the registry, sleeping 300 ms before each
		/// retry, and depth 4 returns en-US, so there are at most four reads.
		/// </summary>
		public static string GetLanguageFromInstall(int count=0)
		{
		    if (count > 3)
		    {
		        return "en-US";
		    }
            if (count > 0)
		        Thread.Sleep(300);
			var regkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Norravo\AlvarioPersonalTreasuresIII");
		    string language = string.Empty;
            if (regkey != null)
            {
                var language1 = regkey.GetValue("Language");
                try
                {
                    if (language1 == null)
                        return language = GetLanguageFromInstall(++count);
                    language = language1.ToString();
                    // Culture names match the .lng file names, so "German" becomes "de-DE" and
                    // de-DE.lng is loaded.
                    switch (language)
                    {
                        case "English":
                            language = "en-US";
                            break;
                        case "ChineseS":
                            language = "zh-CN";
                            break;
                        case "ChineseT":
                            language = "zh-TW";
                            break;
                        case "French":
                            language = "fr-FR";
                            break;
                        case "Italian":
                            language = "it-IT";
                            break;
                        case "Russian":
                            language = "ru-RU";
                            break;
                        case "German":
                            language = "de-DE";
                            break;
                        case "Turkish":
                            language = "tr-TR";
                            break;
                        case "Spanish":
                            language = "es-ES";
                            break;
                        case "Polish":
                            language = "pl-PL";
                            break;
                        case "Portuguese":
                            language = "pt-PT";
                            break;
                        default:
                            // An unrecognized name falls back at once, with no retry.
                            return "en-US";
                    }
                }
                catch
                {
                    return language = GetLanguageFromInstall(++count);
                }
                finally
                {
                    regkey.Close();
                }
            }
		    else
		    {
                return language=GetLanguageFromInstall(++count);
		    }
		    return language;
		}

		/// <summary>
		/// Loads the language the installer chose, English when its file gives none, and makes it
		/// the ILanguage the container hands out under both names.
		/// </summary>
		public void Initialize()
		{
			var resolved = _language;
			LoadLocaleFromFile(GetLanguageFromInstall() + ".lng");
			// Reference equality shows whether the first load replaced _language; a missing file
			// leaves it unchanged, so English is tried.
			if (_language == resolved)
				LoadLocaleFromFile("en-US.lng");
			// Registered without a name, so later unnamed Resolve<ILanguage> calls get this
			// instance.
			container.RegisterInstance<ILanguage>(_language);
		}

		public void Run()
		{
		}

		#endregion Public Methods and Operators

		#region Methods

		private void LoadLocaleFromFile(string filename, int retryCount = 0)
		{
			// Attempts 0 to 3 run, with a 500 ms wait before each retry; after that, _language
			// keeps whatever it held.
			if (retryCount > 3)
			{
				return;
			}
			if (retryCount > 0)
				Thread.Sleep(500);
			FileStream fs = null;
			try
			{
				// A missing file returns without a retry and leaves _language untouched.
				if (!File.Exists(ToolPath.ExecPath("lang") + filename))
				{
					return;
				}
				fs = File.Open(ToolPath.ExecPath("lang") + filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				var ser = new CleanMyPCXmlSerializer(typeof(LanguageViewModel));
				var language = ser.Deserialize(fs) as LanguageViewModel;

				_language = language;

				// If the content is not a LanguageViewModel, the result is null, so English is
				// read instead unless English was the file.
				if (language == null && filename != "en-US.lng")
				{
					//set default language: en-US
					fs.Close();
					fs = File.Open(ToolPath.ExecPath("lang") + "\\en-US.lng", FileMode.Open, FileAccess.Read);
					_language = ser.Deserialize(fs) as LanguageViewModel;
				}
			}
			catch (Exception)
			{
				// A failed read is tried again, up to three more times.
				fs?.Close();
				LoadLocaleFromFile(filename, retryCount + 1);
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
				}
			}
		}

		#endregion Methods
	}
}
