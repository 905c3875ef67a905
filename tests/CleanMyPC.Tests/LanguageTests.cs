/*
 * Checks how the language module chooses and loads its texts. Each fact writes the installer's
 * Language value under a fixed key in the local-machine hive and may also write a French file into
 * the program's lang folder. It then either asks Controller for the culture directly, or registers
 * the module in a fresh Unity container, initializes it and reads the resolved texts. Dispose
 * removes the key and the French file, so no fact sees another fact's setup.
 */
using System;
using System.IO;
using Alvario.FrameworkService;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Language;
using Alvario.Infrastructure.Model;
using Alvario.Modules.Language;
using Microsoft.Win32;
using Unity;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// The language module as its container registers it; the installer's choice is the
    /// "Language" value in Mono's emulated HKLM, the language files sit in "lang" beside the
    /// program (en-US.lng ships with it).
    /// </summary>
    public class LanguageTests : IDisposable
    {
        private const string InstallKey = @"SOFTWARE\Norravo\AlvarioPersonalTreasuresIII";
        /// <summary>
        /// Deleted in Dispose even in facts that never write it; File.Delete does not throw for an
        /// absent file.
        /// </summary>
        private readonly string _french = ToolPath.ExecPath("lang") + "fr-FR.lng";

        public void Dispose()
        {
            // false keeps DeleteSubKeyTree from throwing when a fact never created the key.
            Registry.LocalMachine.DeleteSubKeyTree(InstallKey, false);
            File.Delete(_french);
        }

        private static void SetInstallerLanguage(string value)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
                if (value == null) key.DeleteValue("Language", false); else key.SetValue("Language", value);
        }

        private static ILanguage InitializedLanguage(out IUnityContainer container)
        {
            container = new UnityContainer();
            // The module is registered first, then Initialize runs on the resolved operation, and
            // only then is ILanguage resolved and read.
            new LanguageContainer().Register(container);
            container.Resolve<ILanguageOperation>().Initialize();
            var language = container.Resolve<ILanguage>();
            // The default registration and the one named LanguageViewModel must resolve to one
            // shared instance.
            Assert.Same(language, container.Resolve<ILanguage>("LanguageViewModel"));
            return language;
        }

        [Fact]
        public void InstallerLanguageMapsToCultureAndUnknownOrMissingToEnglish()
        {
            // The array holds pairs of an installer value and its expected culture, read two at a
            // time by the loop. The last pair maps an unknown name to en-US.
            var cases = new[] { "English", "en-US", "ChineseS", "zh-CN", "ChineseT", "zh-TW", "French", "fr-FR", "Portuguese", "pt-PT", "Klingon", "en-US" };
            for (int i = 0; i < cases.Length; i += 2)
            {
                SetInstallerLanguage(cases[i]);
                Assert.Equal(cases[i + 1], Controller.GetLanguageFromInstall());
            }

            SetInstallerLanguage(null);
            Assert.Equal("en-US", Controller.GetLanguageFromInstall());
        }

        [Fact]
        public void InstallersLanguageFileBecomesTheSharedLanguage()
        {
            SetInstallerLanguage("French");
            File.WriteAllText(_french, "<LanguageViewModel><EraseNow>Effacer maintenant</EraseNow><TimeLeftStrings><string>a</string><string>b</string></TimeLeftStrings></LanguageViewModel>");

            IUnityContainer container;
            var language = InitializedLanguage(out container);
            Assert.Equal("Effacer maintenant", language.EraseNow);
            Assert.Equal(new[] { "a", "b" }, language.TimeLeftStrings);
        }

        [Fact]
        public void MissingOrUnreadableLanguageFileFallsBackToEnglish()
        {
            IUnityContainer container;
            SetInstallerLanguage("German");
            // No German file exists, so the English text is used.
            Assert.Equal("Erase now", InitializedLanguage(out container).EraseNow);

            SetInstallerLanguage("French");
            // A truncated file fails to parse and gives the same English fallback as a missing
            // one.
            File.WriteAllText(_french, "<LanguageViewModel><EraseNow>");
            Assert.Equal("Erase now", InitializedLanguage(out container).EraseNow);
        }
    }
}
