/*
 * Tests the Locale singleton that holds the UI texts. Load reads an XML file into Locale.Current
 * and raises PropertyChanged. Texts missing from the file keep their built-in values, and the
 * indexer returns the keys tried here unchanged. The second fact loads the en.xml shipped beside
 * the Locale assembly and checks that the licence and unlock texts are filled.
 */
using System;
using System.IO;
using CleanMyPC.Common;
using Xunit;

namespace CleanMyPC.Tests
{
    public class LocaleTests
    {
        [Fact]
        public void TextsComeFromTheFileAndCodedOnesFallBackToHardLocales()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(file, "<Locale><IsClean>All clean</IsClean><Ok>Okay</Ok><StartNewScan>Start New Scan</StartNewScan>"
                + "<TimeLeftStrings><string>one day</string><string>two days</string></TimeLeftStrings></Locale>");
            string raised = null;
            // The handler keeps only the most recent property name, so the assertion checks the
            // last change raised during Load.
            Locale.Current.PropertyChanged += (s, e) => raised = e.PropertyName;

            Assert.True(Locale.Load(file));
            // The file is deleted right after loading, so everything asserted below must already
            // be held in memory.
            File.Delete(file);

            Assert.Same(Locale.Current, Locale.Current);
            Assert.Equal("All clean", Locale.Current.IsClean);
            Assert.Equal("IsClean", raised);
            Assert.Equal("Okay", Locale.Current.Ok);
            // Cancel is absent from the file and keeps its built-in value.
            Assert.Equal("Cancel", Locale.Current.Cancel);
            Assert.Equal(new[] { "one day", "two days" }, Locale.Current.TimeLeftStrings);
            // The indexer returns each of these keys as given. Neither the upper-case form nor an
            // unknown key is mapped to some other text.
            Assert.Equal("START NEW SCAN", Locale.Current["START NEW SCAN"]);
            Assert.Equal("Start New Scan", Locale.Current["Start New Scan"]);
            Assert.Equal("No Such Text", Locale.Current["No Such Text"]);

            // A file that can't be read changes nothing.
            Assert.False(Locale.Load(file));
            Assert.Equal("All clean", Locale.Current.IsClean);
        }

        [Fact]
        public void TheShippedFileHoldsTheTextsTheKeyEulaAndUnlockPathsFormatOrPassOn()
        {
            // Locales/en.xml is looked for beside the assembly that defines Locale, not in the
            // working folder.
            Assert.True(Locale.Load(Path.Combine(Path.GetDirectoryName(typeof(Locale).Assembly.Location), "Locales", "en.xml")));

            Locale texts = Locale.Current;
            foreach (string text in new[] { texts.ErrorSerialNumber, texts.IfYouHave, texts.HWTabLicenseAgreementText, texts.TryFreeText,
                                            texts.TryFreeTextAfter, texts.TryFreeTextSecond, texts.Copyright, texts.IhaveaLicence })
            {
                Assert.False(string.IsNullOrEmpty(text));
            }
            // The unlock prompt formats the size the trial counter gives (UnlockWindowsViewModel).
            Assert.Contains("120 MB", string.Format(texts.TryFreeText, "120 MB"));
        }
    }
}
