/*
 * Holds the program's texts as properties of one shared Locale, filled from an XML translation
 * file and read either by property or by name. Load deserializes the file with XmlSerializer into
 * a separate instance and copies each non-null text into Current. It then sets the internal-set
 * texts from the file's own elements, and finally gives every coded text that is still null its
 * English value from HardLocales. The string indexer turns a spaced, case-free key into a property
 * name and gives a key written in capitals back as capitals. Properties with a backing field
 * report each set through RaisePropertyChanged; the auto-properties report nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using CleanMyPC.Settings;
using Common;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Language;

namespace CleanMyPC.Common
{
    /// <summary>
    /// XmlSerializer accepts only a translation file whose root element is named Locale. Any other
    /// root makes Deserialize throw, which Load catches and reports as a false result. The element
    /// names below the root are the property names, compared case-sensitively by the serializer.
    /// </summary>
    [XmlRoot("Locale")]
    public class Locale : ViewModelBase
    {
        #region Static Fields

        /// <summary>
        /// Maps each string key to six texts, one per code: ProgramSettingsCorrupted,
        /// AdminUserRequiredString, AdminUserRequiredXPString, Ok, Cancel and RunAs. Each of the
        /// eleven entries holds all six codes. Load reads only the entry under DefaultHardLocale,
        /// and it looks that entry up outside its try block, so that key must stay present or Load
        /// throws KeyNotFoundException. Being static, the table is never part of what XmlSerializer
        /// reads. The field is public and mutable, and Load reads it again on every call, so an
        /// entry changed before Load changes the fallback texts.
        /// </summary>
        [XmlIgnore]
        public static Dictionary<string, Dictionary<LocaleCodeEnum, string>> HardLocales
            = new Dictionary<string, Dictionary<LocaleCodeEnum, string>>
                  {
                          {
                              "1840e9e8-846d-4e5a-8dc2-66b5b2eb1cb0",
                              new Dictionary<LocaleCodeEnum, string>
                                  {
                                          {
                                              LocaleCodeEnum
                                                  .ProgramSettingsCorrupted,
                                              "In order to use CleanMyPC, your Common_Settings settings need to be reset."
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredString,
                                              "CleanMyPC requires administrative privileges to run on your version of Windows and to conduct a complete scan and clean.\n\n"
                                              + "Click \"Run as administrator\" to authorize CleanMyPC or click \"Cancel\" to quit this application and re-run CleanMyPC using the right click context menu. "
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredXPString,
                                              "Please, login as an administrator"
                                              },
                                          { LocaleCodeEnum.Ok, "OK" },
                                          { LocaleCodeEnum.Cancel, "Cancel" },
                                          {
                                              LocaleCodeEnum.RunAs,
                                              "Run as administrator"
                                              }
                                      }
                              },
                          {
                              "22dfa612-0958-46f9-8c82-bfdf89cfe163",
                              new Dictionary<LocaleCodeEnum, string>
                                  {
                                          {
                                              LocaleCodeEnum
                                                  .ProgramSettingsCorrupted,
                                              "Vous devez réinitialiser la configuration de votre application. Pour cela, cliquez sur \"OK\"."
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredString,
                                              "Pour utiliser CleanMyPC, l'application exige les droits d'administrateur.\n\n"
                                              + "Pour accorder les droits d'administrateur, cliquez sur \"Lancer en tant qu'administrateur\". Pour quitter l'application, veuillez cliquer sur \"Annuler\" puis relancez l'application en effectuant un clic-droit sur l'icone de lancement et en sélectionnant l'option appropriée. "
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredXPString,
                                              "Veuillez vous connecter en tant qu'administrateur"
                                              },
                                          { LocaleCodeEnum.Ok, "OK" },
                                          { LocaleCodeEnum.Cancel, "Annuler" },
                                          {
                                              LocaleCodeEnum.RunAs,
                                              "Lancer en tant qu'administrateur"
                                              }
                                      }
                              },
                          {
                              "2129231c-527f-4f8a-8bcd-b2eaedbc2af5",
                              new Dictionary<LocaleCodeEnum, string>
                                  {
                                          {
                                              LocaleCodeEnum
                                                  .ProgramSettingsCorrupted,
                                              "Sie müssen den Reset Befehl zurücksetzen."
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredString,
                                              "CleanMyPC verlangt administrative Zugriffsberechtigung auf Ihrem Windows System um Ihr PC sauber zu halten. Bitte klicken Sie auf Als Administrator ausführen um Zugang gewähren oder Klicken Sie auf Abbrechen um dieses Programm zu schliessen und bitte mit der rechten Maustaste auf die Programsymbol gehen sie mit Linksklick auf ''Als Administrator ausführen''.  "
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredXPString,
                                              "Sie müssen sich als Administrator einloggen um CleanMyPC zu starten ! "
                                              },
                                          { LocaleCodeEnum.Ok, "OK" },
                                          { LocaleCodeEnum.Cancel, "Nein" },
                                          {
                                              LocaleCodeEnum.RunAs,
                                              "Als Administrator ausführen"
                                              }
                                      }
                              },
                          {
                              "217afc6f-1191-4a03-9140-ea1e4b63a1cb",
                              new Dictionary<LocaleCodeEnum, string>
                                  {
                                          {
                                              LocaleCodeEnum
                                                  .ProgramSettingsCorrupted,
                                              "Para poder continuar usando CleanMyPC, es necesario resetear las preferencias."
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredString,
                                              @"CleanMyPC requiere privilegios de administrador de su versión de Windows para ejecutar y analizar/limpiar los resultados.

Haga clic en ""Ejecutar como administrador"" para autorizar CleanMyPC o presiona ""Cancelar"" para salir. Ejecute  CleanMyPC como administrador."
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredXPString,
                                              "Por favor, inicie sesión como administrador."
                                              },
                                          { LocaleCodeEnum.Ok, "OK" },
                                          { LocaleCodeEnum.Cancel, "Cancelar" },
                                          {
                                              LocaleCodeEnum.RunAs,
                                              "Ejecutar como administrador"
                                              }
                                      }
                              },
                          {
                              "972474c2-34de-4ca3-9a71-0e8957dc6911",
                              new Dictionary<LocaleCodeEnum, string>
                                  {
                                          {
                                              LocaleCodeEnum
                                                  .ProgramSettingsCorrupted,
                                              @"Per ripristinare gli impostiaggi di questo programma, bisogna reinstallarlo aprendo il file .exe ""Setup"" nuovamente"
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredString,
                                              @"CleanMyPC richiede i privilegi amministrativi sulla tua versione di Windows per eseguire, scansione e pulizia completa. 

Fai clic su ""Esegui come amministratore"" per autorizzare CleanMyPC o fai clic su ""Annulla"" per uscire ed esegui di nuovo CleanMyPC cliccando con il pulsante destro del mouse sull'icona del programma e cliccando su Esegui come amministratore. "
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredXPString,
                                              @"Effettua l""accesso come amministratore"
                                              },
                                          { LocaleCodeEnum.Ok, "OK" },
                                          { LocaleCodeEnum.Cancel, "Annulla" },
                                          {
                                              LocaleCodeEnum.RunAs,
                                              "Esegui come amministratore"
                                              }
                                      }
                              },
                          {
                              "7031c7bd-3d78-415d-a64e-030725ad1da8",
                              new Dictionary<LocaleCodeEnum, string>
                                  {
                                          {
                                              LocaleCodeEnum
                                                  .ProgramSettingsCorrupted,
                                              "よろしいでしょうか？リセットをクリックして続行。"
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredString,
                                              "CleanMyPCを使用するには管理者権限が必要です。\n\n"
                                              + "【管理者として実行】をクリックし アクセス権を与えます。\n"
                                              + "もしくは【Cancel】をクリックしアプリケーションを終了、作業を中止してください。\n"
                                              + "その後、右クリックからアプリケーションを選び、【管理者として実行】をクリックし、CleanMyPCを立ち上げてください。 "
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredXPString,
                                              "管理者としてログインしてください"
                                              },
                                          { LocaleCodeEnum.Ok, "OK" },
                                          { LocaleCodeEnum.Cancel, "Cancel" },
                                          {
                                              LocaleCodeEnum.RunAs,
                                              "管理者として実行する"
                                              }
                                      }
                              },
                          {
                              "ef68e7d8-8e55-49ef-99b6-76f4aa0419a5",
                              new Dictionary<LocaleCodeEnum, string>
                                  {
                                          {
                                              LocaleCodeEnum
                                                  .ProgramSettingsCorrupted,
                                              "Para que el CleanMyPC volva a funcionar hay que restaurar los ajustes a su valor inicial. Para ello abra su carpeta predeterminado desinstalando su carpeta predeterminado y reinstalándola mediante el archivo"
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredString,
                                              "CleanMyPC necesita privilegios de administrador de su verso?n de Windows para ejecutarse y llevar a cabo su misión de eliminar los archivos innecesarios en su PC. \nPara ejecutarse, haga clic en “Ejecutar como administrador” además proporcione a CleanMyPC con todos los privilegios necesarios, o simplemente haga clic en “Cancelar” para cerrar la aplicación, ejecute CleanMyPC con la opción “Ejecutar como administrador”, que se encuentra en el menú de contexto. "
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredXPString,
                                              "Por favor, ingrese escribiendo privilegios de administrador"
                                              },
                                          { LocaleCodeEnum.Ok, "OK" },
                                          { LocaleCodeEnum.Cancel, "Cancelar" },
                                          {
                                              LocaleCodeEnum.RunAs,
                                              "Ejecutar como administrador"
                                              }
                                      }
                              },
                          {
                              "9eb596b5-258b-4a40-b02b-98bb43e38922",
                              new Dictionary<LocaleCodeEnum, string>
                                  {
                                          {
                                              LocaleCodeEnum
                                                  .ProgramSettingsCorrupted,
                                              "Para poder continuar usando CleanMyPC, é necessário resetar as definições ao padrão. Para isso, abra sua tela inicial, vá em Todos os Apps, localize o programa CleanMyPC e com o botão direito do mouse selecione a opção Desinstalar. Então quando acabar, entre em http://Sua_URl_PT para baixar e reinstalar o arquivo."
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredString,
                                              "O CleanMyPC requer privilégios de administrador em sua versão do Windows para fazer a varredura, análise e limpeza completa nos resultados. \nPara autorizar CleanMyPC, clique em \"Executar como administrador\" ou clique em \"Cancelar\" para sair e ser redirecionado(a) de volta para sua área pessoal, onde poderá executar o CleanMyPC com as opções explicitas em sua área pessoal. "
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredXPString,
                                              "Por favor, faça o login como administrador."
                                              },
                                          { LocaleCodeEnum.Ok, "OK" },
                                          { LocaleCodeEnum.Cancel, "Cancelar" },
                                          {
                                              LocaleCodeEnum.RunAs,
                                              "Executar como administrador"
                                              }
                                      }
                              },
                          {
                              "d41bd21f-dcf1-4634-a80e-adb4042573e2",
                              new Dictionary<LocaleCodeEnum, string>
                                  {
                                          {
                                              LocaleCodeEnum
                                                  .ProgramSettingsCorrupted,
                                              "Taze tela vizualizarea erorilor ce a cauzat eroarea decomentati-o si trimiteti in atentia \r\nsupport@vendor.example"
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredString,
                                              "CleanMyPC necesită privilegii administrative cont Windows pentru a rula pe toate componentele pe calculatorul dvs. \n\n"
                                              + "Faceți clic pe \"Run as administrator\" pentru a autoriza operatii  CleanMyPC sau dați clic pe \"Cancel\" pentru a ieși și a rula din nou CleanMyPC redand accesul din clic-dreapta pe /shortcut/. "
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredXPString,
                                              "Vă rugăm să vă autentificați ca administrator"
                                              },
                                          { LocaleCodeEnum.Ok, "OK" },
                                          { LocaleCodeEnum.Cancel, "Anulare" },
                                          {
                                              LocaleCodeEnum.RunAs,
                                              "Run as administrator"
                                              }
                                      }
                              },
                          {
                              "29a124c1-d724-4a98-99bd-b17cd208d38b",
                              new Dictionary<LocaleCodeEnum, string>
                                  {
                                          {
                                              LocaleCodeEnum
                                                  .ProgramSettingsCorrupted,
                                              "Hvis du vil bruge CleanMyPC, skal du nulstille dine Windows-indstillinger. For at gøre dette, klik på din Startskærm, vælg alle apps, og find CleanMyPC appen, og højre klik på AFINSTALLÉR CleanMyPC knap. Derefter, klik på din foretrukne browser, og gå til http://downloads.example for at downloade og geninstallere den originale app."
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredString,
                                              "Dit systemnavn kræver administration privilegier til at afvikle og utføre fuld sikkerhedsscanning og rengøring. \n\n"
                                              + "Klik på \"Kør som administrator\" til at autorisere CleanMyPC eller klik \"Annuller\" for at forlade denne app. Du kan køre CleanMyPC senere, ved at højreklikke på app-ikonet og vælge \"Kør som administrator\". "
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredXPString,
                                              "Log venligst på som administrator"
                                              },
                                          { LocaleCodeEnum.Ok, "OK" },
                                          { LocaleCodeEnum.Cancel, "Annuller" },
                                          {
                                              LocaleCodeEnum.RunAs,
                                              "Kør som administrator"
                                              }
                                      }
                              },
                          {
                              "de55d940-8b95-4395-9e04-96276e269e2d",
                              new Dictionary<LocaleCodeEnum, string>
                                  {
                                          {
                                              LocaleCodeEnum
                                                  .ProgramSettingsCorrupted,
                                              "Dieses Programm muss sein Einstellungsprofil zurücksetzen. Bitte klicken Sie dazu auf dem Ordner \"Mein Konto\", im Unterordner \"Installierte Apps\" auf CleanMyPC und wählen dort die Option \"Deinstallieren\". Danach rufen Sie die Webseite http://downloads.example auf, laden sich das Installationsprogramm von CleanMyPC herunter und installieren es erneut."
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredString,
                                              "CleanMyPC benätigt die Administrationsrechte auf Ihrem Computer um mit der systematischen Suche zu beginnen. Bitte klicken Sie \"Als Administrator ausführen\", um CleanMyPC zu starten oder auf \"Abbrechen\", um CleanMyPC abzubrechen."
                                              },
                                          {
                                              LocaleCodeEnum
                                                  .AdminUserRequiredXPString,
                                              "Bitte melden Sie sich als Administrator an."
                                              },
                                          { LocaleCodeEnum.Ok, "OK" },
                                          { LocaleCodeEnum.Cancel, "Abbrechen" },
                                          {
                                              LocaleCodeEnum.RunAs,
                                              "Als Administrator starten"
                                              }
                                      }
                              }
                      };

        #endregion
        #region Fields

        /// <summary>
        /// Backs Current. It stays null until the first read of Current, which creates the one
        /// shared instance that Load fills and callers read. Load's deserialized instance is a
        /// different object and is never stored here.
        /// </summary>
        private static Locale _current;

        /// <summary>
        /// Backing field of WeKindlyAsk. Like every field in this region, it is touched only by its
        /// own property, whose setter writes it and then calls RaisePropertyChanged with the
        /// property's name. The field starts null, so the property reads null until Load or a
        /// caller sets it.
        /// </summary>
        private string _weKindlyAsk;
        private string _shareAnonymous;
        private string _helpImproveCleanMyPc;
        private string _canBeResolved;
        private string _canBeCleaned;
        private string _resolved;
        private string _tryFreeRegistryTextAfter;
        private string _tryFreeRegistryText;
        private string _hibernationDescriptionLimit;
        private string _extensionDescriptionLimit;
        private string _autorunDescriptionLimit;
        private string _autorunItemDoesNotExist;
        private string _privacyDescriptionLimit;
        private string _shredderDescriptionLimit;
        private string _fullUninstallDescriptionLimit;
        private string _fullUninstallDescriptionLimitWinStore;
        private string _commonActivateDesr;
        private string _doneActivated;
        private string _thankYouDone;
        private string _ifYouHave;
        private string _provideDetalis;
        private string _moreLimit;
        private string _remainingAfterActivation;
        private string _cleanedBig;
        private string _cleanedBitJunk;
        private string _cleanJunkToday;
        private string _buyLicenseAndContinue;
        private string _back;
        private string _follow;
        private string _thankYou;
        private string _activationLabel;
        private string _unlockNow;
        private string _turnOffDescriptionFirst;
        private string _turnOffDescription;
        private string _turnOnDescription;
        private string _turnOff;
        private string _turnOn;
        private string _search;
        private string _cleanSince;
        private string _cleanFound;
        private string _scanFound;
        private string _scanProcess;
        private string _cleanProcess;
        private string _registryMaintenanceDescription;
        private string _uninstallerDescription;
        private string _hibernationNewDescription;
        private string _extensionsDescription;
        private string _autorunDescription;
        private string _privacyDescription;
        private string _shredderDescription;
        private string _shredder;
        private string _uninstaller;
        private string _cleanupComplete;
        private string _isClean;
        private string _willreboot;
        private string _secondUninstallStepTextForWinStore;

        #endregion

        #region Properties

        /// <summary>
        /// Auto-properties such as this one are plain XmlSerializer elements: a child element
        /// WantOnSeveralComputers of the Locale root fills it, and Load copies it to Current when
        /// the file gives a value. Setting it raises no change notice, so anything that read it
        /// before Load must read it again to see the new text.
        /// </summary>
        public string WantOnSeveralComputers { get; set; }

        public string GetOneMoreLicense { get; set; }

        public string LearnMore { get; set; }

        public string SpecialOfferForJackDescription { get; set; }

        public string JackCloseText { get; set; }

        public string JackSay { get; set; }

        public string SkipThisMessage { get; set; }

        public string PurchaseSaleCanSet { get; set; }

        public string AboutUs { get; set; }

        /// <summary>
        /// XmlSerializer matches element names case-sensitively, so a translation file must name
        /// this element AreYouShure exactly; only the indexer forgives case and spaces. It is a
        /// separate text from TWAreYouSure in the Privacy Guard region, and setting one never
        /// affects the other.
        /// </summary>
        public string AreYouShure { get; set; }

        /// <summary>
        /// The indexer finds this text only through its own spelling, as "cancle clean". The key
        /// "cancel" reaches the Cancel text instead, which, unlike this one, gets an English
        /// fallback from HardLocales when no file gives it.
        /// </summary>
        public string CancleClean { get; set; }

        public string CleanerScanText { get; set; }

        public string StartFullScan { get; set; }

        /// <summary>
        /// Indexer example: this["limit window mp3"] strips the spaces to limitwindowmp3. That
        /// matches LimitWindowMP3 because case is ignored, and the text comes back as stored;
        /// this["LIMIT WINDOW MP3"] returns the same text upper-cased.
        /// </summary>
        public string LimitWindowMP3 { get; set; }

        /// <summary>
        /// LimitWindowMP3FirstPartOne and LimitWindowMP3SecondPartTwo are elements separate from
        /// LimitWindowMP3. The indexer matches whole property names only, so a key naming
        /// LimitWindowMP3 never returns either of them.
        /// </summary>
        public string LimitWindowMP3FirstPartOne { get; set; }

        public string LimitWindowMP3SecondPartTwo { get; set; }

        /// <summary>
        /// The five numbered LimitWindowTitleText properties are independent elements. A file that
        /// gives only some of them leaves the rest as they were. The indexer reaches each one by
        /// its digit: "limit window title text 3" becomes limitwindowtitletext3 and returns
        /// LimitWindowTitleText3.
        /// </summary>
        public string LimitWindowTitleText1 { get; set; }

        public string LimitWindowTitleText2 { get; set; }

        public string LimitWindowTitleText3 { get; set; }

        public string LimitWindowTitleText4 { get; set; }

        public string LimitWindowTitleText5 { get; set; }

        public string LimitWindowLikeTitle { get; set; }

        /// <summary>
        /// The shredder's menu texts and its trial window's title (also its analytics label) are
        /// read from the type, so they are fixed English texts, not read from a translation file.
        /// </summary>
        public static string LeftMenuShredder { get; set; } = "Shredder";

        /// <summary>
        /// Static, so Load never reaches it, because Load walks only instance properties, and the
        /// indexer never finds it, because it searches only instance properties. this["left menu
        /// shredder description"] therefore gives the key back unchanged.
        /// </summary>
        public static string LeftMenuShredderDescription { get; set; } = "Erases files and folders for good.";

        public static string TitleWindowTrialShredder { get; set; } = "Shredder";

        /// <summary>
        /// Creates the shared instance on first read and returns that same object afterwards. A
        /// caller that grabbed Current before Load therefore still sees the texts Load copies in.
        /// Load reads Current itself, so calling Load first also creates it.
        /// </summary>
        public static Locale Current
        {
            get
            {
                if (_current != null)
                {
                    return _current;
                }

                // Reached only while _current is null. The new Locale starts with every instance
                // text null until Load or a setter fills it.
                _current = new Locale();
                return _current;
            }
        }

        /// <summary>
        /// The HardLocales entry in English, used where no translation gives a coded text.
        /// </summary>
        private const string DefaultHardLocale = "1840e9e8-846d-4e5a-8dc2-66b5b2eb1cb0";

        /// <summary>
        /// Reads a translation file (root element Locale) and copies its texts into Current, so
        /// views bound to Current see them, those with an internal setter too; texts the file lacks
        /// keep their value. Then every coded text (a LocaleCodeEnum name such as Ok or
        /// ProgramSettingsCorrupted) still empty takes its English HardLocales text. False when
        /// the file can't be read.
        /// </summary>
        public static bool Load(string fileName)
        {
            // Stays false unless both passes over the file finish. Any exception skips the
            // assignment at the end of the try, and the caught exception is otherwise dropped.
            bool loaded = false;
            // Everything that reads the file sits in this try. A missing file, unreadable XML, a
            // wrong root or a failing setter all end the copy early and leave the result false,
            // while the hard-coded fallback after the catch still runs.
            try
            {
                // XmlSerializer refuses to read a type with a text whose setter is not public; the
                // serializer is told to leave those out, and they are read from the file's elements
                // of their name below.
                var overrides = new XmlAttributeOverrides();
                // Walks the public instance properties, with static ones excluded. The indexer
                // shows up here as a property named Item with no setter, so it is ignored along
                // with every internal-set text.
                foreach (PropertyInfo property in typeof(Locale).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // GetSetMethod without arguments returns only a public setter, so an internal
                    // setter yields null here just as a missing setter does.
                    if (property.GetSetMethod() == null)
                    {
                        overrides.Add(typeof(Locale), property.Name, new XmlAttributes { XmlIgnore = true });
                    }
                }

                // A separate, throwaway instance: XmlSerializer creates it and sets only the
                // elements present in the file. Every text the file lacks therefore stays null
                // here, and the copy below reads a null as missing.
                Locale fileLocale;
                // Opening the file throws when it is missing or cannot be read, and the catch
                // turns that into false. The using block releases the stream before XDocument.Load
                // reads the same file a second time below.
                using (var stream = global::System.IO.File.OpenRead(fileName))
                {
                    // Deserialize throws InvalidOperationException when the XML is malformed or
                    // the root is not Locale. The catch then makes the result false, and no text
                    // of Current has been changed at that point.
                    fileLocale = (Locale)new XmlSerializer(typeof(Locale), overrides).Deserialize(stream);
                }

                // Reads the same file again with LINQ to XML, because the serializer skipped the
                // internal-set texts. The Element lookups below match only direct children of the
                // root, by exact, case-sensitive name in no namespace.
                XElement root = XDocument.Load(fileName).Root;
                // Second pass: each property takes the first branch, the second branch, or
                // neither. Both branches read only fileLocale or the parsed file, never a value
                // set earlier in this loop, so the order in which reflection returns the
                // properties does not change the outcome.
                foreach (PropertyInfo property in typeof(Locale).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // The index-parameter test excludes the indexer, whose GetValue would need an
                    // index. The null test lets a file leave a text out without erasing it.
                    // Example: a file with a Yes element holding Sure and no Cancel element sets
                    // Current.Yes to Sure and leaves Current.Cancel as it was, so a second
                    // successful Load layers its file over the first.
                    if (property.GetIndexParameters().Length == 0 && property.GetSetMethod() != null && property.GetValue(fileLocale, null) != null)
                    {
                        // Goes through the property setter, so the texts with backing fields raise
                        // their change on Current here, while the auto-properties change silently.
                        // List properties are copied by reference, so Current then shares the list
                        // object created for fileLocale.
                        property.SetValue(Current, property.GetValue(fileLocale, null), null);
                    }
                    else if (property.GetSetMethod() == null && property.GetSetMethod(true) != null && root.Element(property.Name) != null)
                    {
                        // GetSetMethod(true) returns the internal setter, which Invoke calls on
                        // Current with the element's text as its only argument. The string
                        // argument fits because every internal-set text declared in this class is
                        // a string. These setters raise no change, so only code that reads the
                        // property again sees the new value.
                        property.GetSetMethod(true).Invoke(Current, new object[] { root.Element(property.Name).Value });
                    }
                }
                // Reached only after both passes finish. An exception partway through the second
                // pass leaves the texts copied so far in Current but keeps the result false.
                loaded = true;
            }
            catch (global::System.Exception)
            {
            }

            // Runs after the try whether or not the file loaded, so even a failed Load leaves
            // Current with the English coded texts. Only the DefaultHardLocale entry is read here.
            foreach (KeyValuePair<LocaleCodeEnum, string> hardText in HardLocales[DefaultHardLocale])
            {
                // The code's enum name is used as the property name, so LocaleCodeEnum.Cancel
                // finds the Cancel property. The lookup is exact and case-sensitive; a code with
                // no public property of that name gives null and is skipped. Among the six codes,
                // Ok, Cancel and ProgramSettingsCorrupted are properties declared in this class.
                PropertyInfo property = typeof(Locale).GetProperty(hardText.Key.ToString());
                // Only null counts as missing. A text the file gave as an empty string keeps that
                // empty string, and a text set by an earlier Load is not replaced.
                if (property != null && property.GetValue(Current, null) == null)
                {
                    // Example: after a file with no Cancel element, Current.Cancel is still null,
                    // so it becomes "Cancel" from the English entry. A file that gives its own
                    // Cancel text keeps that text.
                    property.SetValue(Current, hardText.Value, null);
                }
            }

            // True only when both passes finished. False says nothing about how much of Current
            // changed, since Current may hold texts copied before a failure and the fallback runs
            // in either case.
            return loaded;
        }

        /// <summary>
        /// The text named by key, written with spaces and in any case ("START NEW SCAN" gives
        /// StartNewScan); a key in capitals gives the text in capitals. A key naming no text is
        /// given back as it is.
        /// </summary>
        public string this[string key]
        {
            get
            {
                // Removes spaces and no other character, then searches public instance properties
                // while ignoring case. "Start New Scan" becomes StartNewScan and matches; "start
                // new scan" matches the same property. A null key throws NullReferenceException at
                // the Replace call.
                PropertyInfo property = typeof(Locale).GetProperty(key.Replace(" ", string.Empty),
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                // Only string properties give a text. A list property such as NumberDaysAgo leaves
                // text null, and so does a string that no file and no fallback has set.
                string text = property != null && property.PropertyType == typeof(string) ? (string)property.GetValue(this, null) : null;
                if (text == null)
                {
                    // Giving the key back means an unknown or not yet loaded name shows up as its
                    // own key instead of as null. Before any Load, this["Start New Scan"] returns
                    // "Start New Scan".
                    return key;
                }
                // Capitals are judged on the whole key: "START NEW SCAN" equals its own upper-case
                // form, so the text comes back upper-cased, while "Start new scan" returns the
                // text as stored. ToUpper uses the current culture for both the test and the
                // result.
                return key == key.ToUpper() ? text.ToUpper() : text;
            }
        }

        /// <summary>
        /// Texts with a backing field, like this one, store the value and then pass their own name
        /// to RaisePropertyChanged. The setter has no equality check, so assigning the same text
        /// again still raises the change, and a null value is stored as given.
        /// </summary>
        public string IsClean
        {
            get
            {
                return _isClean;
            }
            set
            {
                _isClean = value;
                RaisePropertyChanged("IsClean");
            }
        }

        /// <summary>
        /// Starts a long run of auto-properties. Load's first pass is their only writer from a
        /// file, and because fileLocale keeps every absent element null, a translation file can
        /// update any subset of them without clearing the rest.
        /// </summary>
        public string Results { get; set; }

        public string MultipleUninstallerApplicationsFound { get; set; }

        public string MultipleUninstallerFinishDefault { get; set; }

        public string MultipleUninstallerFinishNoLeftovers { get; set; }

        public string MultipleUninstallerFinishWinStore { get; set; }

        /// <summary>
        /// The indexer compares whole names, so "multiple uninstaller" returns this text and never
        /// one of the longer MultipleUninstaller texts around it, such as
        /// MultipleUninstallerApplicationsFound.
        /// </summary>
        public string MultipleUninstaller { get; set; }

        public string New { get; set; }

        public string WasCleaned { get; set; }

        public string MultipleUninstallerCouldNotFindUninstallers { get; set; }

        public string MultipleUninstallerCleanupLeftovers { get; set; }

        public string Application { get; set; }

        public string MultipleUninstallerBlockWindowDescription { get; set; }

        public string MultipleUninstallerBlockWindowSkipOne { get; set; }

        public string MultipleUninstallerBlockWindowCancelAll { get; set; }

        public string MultipleUninstallerApplicationsSelected { get; set; }

        public string MultipleUninstallerOriginalUninstallers { get; set; }

        public string MultipleUninstallerLeftoversCleanup { get; set; }

        public string MultipleUninstallLimit { get; set; }

        public string UninstallSelected { get; set; }

        public string CanNotMatchShortcutToApplication { get; set; }

        public string ParameterValue { get; set; }

        public string MyComputerActivationLabel { get; set; }

        public string RegistryActivationLabel { get; set; }

        public string UninstallerActivationLabel { get; set; }

        public string HibernationActivationLabelDisable { get; set; }

        public string HibernationActivationLabelEnable { get; set; }

        public string ExtensionsActivationLabel { get; set; }

        public string AutorunActivationLabelDisable { get; set; }

        public string AutorunActivationLabelEnable { get; set; }

        public string PrivacyActivationLabel { get; set; }

        public string ShredderActivationLabel { get; set; }

        public string MyComputerDiscountTextSale { get; set; }

        public string PurchaseSaleButtonText { get; set; }

        public string PurchaseSaleDescriptionCommon { get; set; }

        public string PurchaseSaleDescriptionMyComputer { get; set; }

        public string SuggestFree { get; set; }

        public string SuggestMore { get; set; }

        public string SuggestLess { get; set; }

        public string BrokenApplicationLeftovers { get; set; }

        public string ApplicationFromWindowsStore { get; set; }

        public string RegistryItemsDescription { get; set; }

        public string RegistryItems { get; set; }

        public string FoldersAndFilesDescription { get; set; }

        public string FoldersAndFiles { get; set; }

        public string InstallationDate { get; set; }

        public string TempFiles { get; set; }

        public string TempFilesDescription { get; set; }

        public string VolumeRecoveryLeftovers { get; set; }

        public string VolumeRecoveryLeftoversDescription { get; set; }

        public string WindowsBackup { get; set; }

        public string WindowsBackupDescription { get; set; }

        public string CachedWindowsUpdateDownloads { get; set; }

        public string CachedWindowsUpdateDownloadsDescription { get; set; }

        public string WindowsRingtones { get; set; }

        public string WindowsRingtonesDescription { get; set; }

        public string WindowsSampleMusic { get; set; }

        public string WindowsSampleMusicDescription { get; set; }

        public string WindowsSamplePictures { get; set; }

        public string WindowsSamplePicturesDescription { get; set; }

        public string WindowsSampleMedia { get; set; }

        public string WindowsSampleMediaDescription { get; set; }

        public string WindowsSampleVideos { get; set; }

        public string WindowsSampleVideosDescription { get; set; }

        public string WindowsDebugSymbols { get; set; }

        public string WindowsDebugSymbolsDescription { get; set; }

        public string MozillaFireFoxCrashReports { get; set; }

        public string MozillaFireFoxCrashReportsDescription { get; set; }

        public string WindowsErrorReporting { get; set; }

        public string WindowsErrorReportingDescription { get; set; }

        public string ConfigmsiFolder { get; set; }

        public string ConfigmsiFolderDescription { get; set; }

        public string MicrosoftPerformanceTests { get; set; }

        public string MicrosoftPerformanceTestsDescription { get; set; }

        public string MicrosoftWindowsGameStatistics { get; set; }

        public string MicrosoftWindowsGameStatisticsDescription { get; set; }

        public string WindowsPowerEfficiencyDiagnostics { get; set; }

        public string WindowsPowerEfficiencyDiagnosticsDescription { get; set; }

        public string WindowsSidebarCache { get; set; }

        public string WindowsSidebarCacheDescription { get; set; }

        public string Recycle { get; set; }

        /// <summary>
        /// Each notifying text has the same three parts: a private field declared above, a getter
        /// returning it, and a setter that stores the value before raising the change. Because of
        /// that order, a handler that reacts to the change and reads WeKindlyAsk already sees the
        /// new text.
        /// </summary>
        public string WeKindlyAsk
        {
            get
            {
                return _weKindlyAsk;
            }
            set
            {
                _weKindlyAsk = value;
                RaisePropertyChanged("WeKindlyAsk");
            }
        }
        public string ShareAnonymous
        {
            get
            {
                return _shareAnonymous;
            }
            set
            {
                _shareAnonymous = value;
                RaisePropertyChanged("ShareAnonymous");
            }
        }
        /// <summary>
        /// The string given to RaisePropertyChanged repeats the property name with its exact case,
        /// HelpImproveCleanMyPc. If the property were renamed and the string left behind, the
        /// change would be raised under a name no property has. The indexer key "help improve clean
        /// my pc" still finds it, since case is ignored.
        /// </summary>
        public string HelpImproveCleanMyPc
        {
            get
            {
                return _helpImproveCleanMyPc;
            }
            set
            {
                _helpImproveCleanMyPc = value;
                RaisePropertyChanged("HelpImproveCleanMyPc");
            }
        }

        public string CanBeResolved
        {
            get
            {
                return _canBeResolved;
            }
            set
            {
                _canBeResolved = value;
                RaisePropertyChanged("CanBeResolved");
            }
        }
        public string CanBeCleaned
        {
            get
            {
                return _canBeCleaned;
            }
            set
            {
                _canBeCleaned = value;
                RaisePropertyChanged("CanBeCleaned");
            }
        }

        public string Resolved
        {
            get
            {
                return _resolved;
            }
            set
            {
                _resolved = value;
                RaisePropertyChanged("Resolved");
            }
        }

        /// <summary>
        /// Has a public setter, so XmlSerializer reads it and Load copies it in its first pass,
        /// raising the change on Current. The similarly named TryFreeText further down has an
        /// internal setter and reaches Current only through the element read in Load's second pass.
        /// </summary>
        public string TryFreeRegistryTextAfter
        {
            get
            {
                return _tryFreeRegistryTextAfter;
            }
            set
            {
                _tryFreeRegistryTextAfter = value;
                RaisePropertyChanged("TryFreeRegistryTextAfter");
            }
        }

        public string TryFreeRegistryText
        {
            get
            {
                return _tryFreeRegistryText;
            }
            set
            {
                _tryFreeRegistryText = value;
                RaisePropertyChanged("TryFreeRegistryText");
            }
        }

        public string HibernationDescriptionLimit
        {
            get
            {
                return _hibernationDescriptionLimit;
            }
            set
            {
                _hibernationDescriptionLimit = value;
                RaisePropertyChanged("HibernationDescriptionLimit");
            }
        }

        public string ExtensionDescriptionLimit
        {
            get
            {
                return _extensionDescriptionLimit;
            }
            set
            {
                _extensionDescriptionLimit = value;
                RaisePropertyChanged("ExtensionDescriptionLimit");
            }
        }

        public string AutorunDescriptionLimit
        {
            get
            {
                return _autorunDescriptionLimit;
            }
            set
            {
                _autorunDescriptionLimit = value;
                RaisePropertyChanged("AutorunDescriptionLimit");
            }
        }

        public string AutorunItemDoesNotExist
        {
            get
            {
                return _autorunItemDoesNotExist;
            }
            set
            {
                _autorunItemDoesNotExist = value;
                RaisePropertyChanged("AutorunItemDoesNotExist");
            }
        }

        public string PrivacyDescriptionLimit
        {
            get
            {
                return _privacyDescriptionLimit;
            }
            set
            {
                _privacyDescriptionLimit = value;
                RaisePropertyChanged("PrivacyDescriptionLimit");
            }
        }

        public string ShredderDescriptionLimit
        {
            get
            {
                return _shredderDescriptionLimit;
            }
            set
            {
                _shredderDescriptionLimit = value;
                RaisePropertyChanged("ShredderDescriptionLimit");
            }
        }

        public string FullUninstallDescriptionLimit
        {
            get
            {
                return _fullUninstallDescriptionLimit;
            }
            set
            {
                _fullUninstallDescriptionLimit = value;
                RaisePropertyChanged("FullUninstallDescriptionLimit");
            }
        }

        public string FullUninstallDescriptionLimitWinStore
        {
            get
            {
                return _fullUninstallDescriptionLimitWinStore;
            }
            set
            {
                _fullUninstallDescriptionLimitWinStore = value;
                RaisePropertyChanged("FullUninstallDescriptionLimitWinStore");
            }
        }

        public string CommonActivateDesr
        {
            get
            {
                return _commonActivateDesr;
            }
            set
            {
                _commonActivateDesr = value;
                RaisePropertyChanged("CommonActivateDesr");
            }
        }

        public string DoneActivated
        {
            get
            {
                return _doneActivated;
            }
            set
            {
                _doneActivated = value;
                RaisePropertyChanged("DoneActivated");
            }
        }

        public string ThankYouDone
        {
            get
            {
                return _thankYouDone;
            }
            set
            {
                _thankYouDone = value;
                RaisePropertyChanged("ThankYouDone");
            }
        }

        public string IfYouHave
        {
            get
            {
                return _ifYouHave;
            }
            set
            {
                _ifYouHave = value;
                RaisePropertyChanged("IfYouHave");
            }
        }

        public string ProvideDetalis
        {
            get
            {
                return _provideDetalis;
            }
            set
            {
                _provideDetalis = value;
                RaisePropertyChanged("ProvideDetalis");
            }
        }

        public string MoreLimit
        {
            get
            {
                return _moreLimit;
            }
            set
            {
                _moreLimit = value;
                RaisePropertyChanged("MoreLimit");
            }
        }

        public string RemainingAfterActivation
        {
            get
            {
                return _remainingAfterActivation;
            }
            set
            {
                _remainingAfterActivation = value;
                RaisePropertyChanged("RemainingAfterActivation");
            }
        }

        public string CleanedBig
        {
            get
            {
                return _cleanedBig;
            }
            set
            {
                _cleanedBig = value;
                RaisePropertyChanged("CleanedBig");
            }
        }

        public string CleanedBitJunk
        {
            get
            {
                return _cleanedBitJunk;
            }
            set
            {
                _cleanedBitJunk = value;
                RaisePropertyChanged("CleanedBitJunk");
            }
        }

        public string CleanJunkToday
        {
            get
            {
                return _cleanJunkToday;
            }
            set
            {
                _cleanJunkToday = value;
                RaisePropertyChanged("CleanJunkToday");
            }
        }

        /// <summary>
        /// BuyLicenseAndContinue raises a change when set, while BuyLicense in the
        /// activation-wizard region is a silent auto-property. The indexer keeps them apart because
        /// it matches whole names.
        /// </summary>
        public string BuyLicenseAndContinue
        {
            get
            {
                return _buyLicenseAndContinue;
            }
            set
            {
                _buyLicenseAndContinue = value;
                RaisePropertyChanged("BuyLicenseAndContinue");
            }
        }

        public string Back
        {
            get
            {
                return _back;
            }
            set
            {
                _back = value;
                RaisePropertyChanged("Back");
            }
        }

        public string Follow
        {
            get
            {
                return _follow;
            }
            set
            {
                _follow = value;
                RaisePropertyChanged("Follow");
            }
        }

        public string ThankYou
        {
            get
            {
                return _thankYou;
            }
            set
            {
                _thankYou = value;
                RaisePropertyChanged("ThankYou");
            }
        }

        /// <summary>
        /// ActivationLabel notifies, while the per-feature labels earlier, such as
        /// MyComputerActivationLabel, are auto-properties. Code that needs to learn of a change
        /// must treat the two kinds differently.
        /// </summary>
        public string ActivationLabel
        {
            get
            {
                return _activationLabel;
            }
            set
            {
                _activationLabel = value;
                RaisePropertyChanged("ActivationLabel");
            }
        }

        public string UnlockNow
        {
            get
            {
                return _unlockNow;
            }
            set
            {
                _unlockNow = value;
                RaisePropertyChanged("UnlockNow");
            }
        }

        public string TurnOffDescriptionFirst
        {
            get
            {
                return _turnOffDescriptionFirst;
            }
            set
            {
                _turnOffDescriptionFirst = value;
                RaisePropertyChanged("TurnOffDescriptionFirst");
            }
        }

        public string TurnOffDescription
        {
            get
            {
                return _turnOffDescription;
            }
            set
            {
                _turnOffDescription = value;
                RaisePropertyChanged("TurnOffDescription");
            }
        }

        public string TurnOnDescription
        {
            get
            {
                return _turnOnDescription;
            }
            set
            {
                _turnOnDescription = value;
                RaisePropertyChanged("TurnOnDescription");
            }
        }

        public string TurnOff
        {
            get
            {
                return _turnOff;
            }
            set
            {
                _turnOff = value;
                RaisePropertyChanged("TurnOff");
            }
        }

        public string TurnOn
        {
            get
            {
                return _turnOn;
            }
            set
            {
                _turnOn = value;
                RaisePropertyChanged("TurnOn");
            }
        }

        public string Search
        {
            get
            {
                return _search;
            }
            set
            {
                _search = value;
                RaisePropertyChanged("Search");
            }
        }

        public string CleanSince
        {
            get
            {
                return _cleanSince;
            }
            set
            {
                _cleanSince = value;
                RaisePropertyChanged("CleanSince");
            }
        }

        public string CleanFound
        {
            get
            {
                return _cleanFound;
            }
            set
            {
                _cleanFound = value;
                RaisePropertyChanged("CleanFound");
            }
        }

        public string ScanFound
        {
            get
            {
                return _scanFound;
            }
            set
            {
                _scanFound = value;
                RaisePropertyChanged("ScanFound");
            }
        }

        public string ScanProcess
        {
            get
            {
                return _scanProcess;
            }
            set
            {
                _scanProcess = value;
                RaisePropertyChanged("ScanProcess");
            }
        }

        public string CleanProcess
        {
            get
            {
                return _cleanProcess;
            }
            set
            {
                _cleanProcess = value;
                RaisePropertyChanged("CleanProcess");
            }
        }

        public string RegistryMaintenanceDescription
        {
            get
            {
                return _registryMaintenanceDescription;
            }
            set
            {
                _registryMaintenanceDescription = value;
                RaisePropertyChanged("RegistryMaintenanceDescription");
            }
        }

        public string UninstallerDescription
        {
            get
            {
                return _uninstallerDescription;
            }
            set
            {
                _uninstallerDescription = value;
                RaisePropertyChanged("UninstallerDescription");
            }
        }
        public string HibernationNewDescription
        {
            get
            {
                return _hibernationNewDescription;
            }
            set
            {
                _hibernationNewDescription = value;
                RaisePropertyChanged("HibernationNewDescription");
            }
        }

        public string ExtensionsDescription
        {
            get
            {
                return _extensionsDescription;
            }
            set
            {
                _extensionsDescription = value;
                RaisePropertyChanged("ExtensionsDescription");
            }
        }

        public string AutorunDescription
        {
            get
            {
                return _autorunDescription;
            }
            set
            {
                _autorunDescription = value;
                RaisePropertyChanged("AutorunDescription");
            }
        }

        public string PrivacyDescription
        {
            get
            {
                return _privacyDescription;
            }
            set
            {
                _privacyDescription = value;
                RaisePropertyChanged("PrivacyDescription");
            }
        }

        /// <summary>
        /// An instance text that Load fills from the file, unlike the static
        /// LeftMenuShredderDescription, which keeps its initializer. The indexer can reach this one
        /// but not the static one.
        /// </summary>
        public string ShredderDescription
        {
            get
            {
                return _shredderDescription;
            }
            set
            {
                _shredderDescription = value;
                RaisePropertyChanged("ShredderDescription");
            }
        }

        /// <summary>
        /// The instance Shredder text comes from the translation file and raises a change when set.
        /// The static LeftMenuShredder and TitleWindowTrialShredder start with the same word but
        /// are not linked to it, and setting one leaves the others unchanged.
        /// </summary>
        public string Shredder
        {
            get
            {
                return _shredder;
            }
            set
            {
                _shredder = value;
                RaisePropertyChanged("Shredder");
            }
        }

        public string Uninstaller
        {
            get
            {
                return _uninstaller;
            }
            set
            {
                _uninstaller = value;
                RaisePropertyChanged("Uninstaller");
            }
        }

        public string CleanupComplete
        {
            get
            {
                return _cleanupComplete;
            }
            set
            {
                _cleanupComplete = value;
                RaisePropertyChanged("CleanupComplete");
            }
        }

        /// <summary>
        /// Cleaned, Clean, CleanedBig and CleanedBitJunk are distinct properties, and the
        /// whole-name match means "cleaned" returns only this one. This one is an auto-property, so
        /// unlike CleanedBig it raises no change when Load sets it.
        /// </summary>
        public string Cleaned { get; set; }

        public string ScanCompleteSubtitle { get; set; }

        public string ScanCompleteDescription { get; set; }

        #region Logview

        public string Info { get; set; }

        public string Html5Storage { get; set; }

        public string Session { get; set; }

        public string DownloadsHistory { get; set; }

        public string MicrosoftEdge { get; set; }

        #endregion

        #region Main window

        /// <summary>
        /// The indexer's match is on the whole name, so this["window title"] never yields
        /// WindowTitle_Updates or the WindowTitleStringValue texts, whatever case or spacing is
        /// used.
        /// </summary>
        public string WindowTitle { get; set; }

        public string Preferences { get; set; }

        public string Help { get; set; }

        public string HelpTitle { get; set; }

        #endregion

        #region DialogButtons

        /// <summary>
        /// One of the three properties named by a LocaleCodeEnum code: if no loaded file gives it a
        /// value, Load sets it to "OK" from the English HardLocales entry. this["OK"] returns the
        /// text upper-cased because the key is all capitals; this["Ok"] returns it as stored.
        /// </summary>
        public string Ok { get; set; }

        /// <summary>
        /// Also filled with "Cancel" from the English HardLocales entry when it is still null after
        /// a load. ButtonTitle_Cancel in the feedback texts is a separate property and gets no such
        /// fallback.
        /// </summary>
        public string Cancel { get; set; }

        /// <summary>
        /// Yes, No and Continue have no entry in HardLocales. After a load that lacks them they
        /// stay null, and the indexer gives back the key, for example "Yes".
        /// </summary>
        public string Yes { get; set; }

        public string No { get; set; }

        public string Continue { get; set; }

        #endregion

        #region Common

        public string Skip { get; set; }

        public string Success { get; set; }

        public string Never { get; set; }

        /// <summary>
        /// Inside this class the bare name Empty denotes this property. The indexer writes
        /// string.Empty with the string keyword, which this property does not affect.
        /// </summary>
        public string Empty { get; set; }

        #endregion

        /// <summary>
        /// TweetResult has a public setter and is deserialized. Tweet in the Share region has an
        /// internal setter and is read in Load's second pass instead.
        /// </summary>
        public string TweetResult { get; set; }

        #region Shell menu

        public string ShellMenuCU { get; set; }

        public string ShellMenuQE { get; set; }

        public string ShellMenuRecycle { get; set; }

        #endregion

        public string CleanerAllFilesAreUpToDate { get; set; }

        public string CleanerThereIsNothingToClean { get; set; }

        public string ShowDetails { get; set; }

        #region Quick erase

        public string QuickErase { get; set; }

        public string QuickEraseDescription { get; set; }

        public string QuickEraseHelpView { get; set; }

        /// <summary>
        /// Separate from QuickEraseLevel1 through QuickEraseLevel3. "quick erase level" finds only
        /// this one, and "quick erase level 2" becomes quickeraselevel2 and finds the second
        /// numbered text.
        /// </summary>
        public string QuickEraseLevel { get; set; }

        public string QuickEraseLevel1 { get; set; }

        public string QuickEraseLevel2 { get; set; }

        public string QuickEraseLevel3 { get; set; }

        public string QuickEraseClearList { get; set; }

        public string QuickEraseAddFile { get; set; }

        public string QuickEraseAddFolder { get; set; }

        public string QuickEraseOr { get; set; }

        public string QuickEraseDashLabel1 { get; set; }

        public string QuickEraseDashLink { get; set; }

        public string QuickEraseContextWindowText { get; set; }

        public string EmptyRecycleBin { get; set; }

        public string QuickEraseTrashContextWindowText { get; set; }

        public string QuickEraseHVTitle { get; set; }

        public string QuickEraseHVSelectFiles { get; set; }

        public string QuickEraseHVRightClick { get; set; }

        public string QuickEraseHVSelectFilesDrag { get; set; }

        #endregion

        #region Full Uninstall

        public string FullUninstall { get; set; }

        public string FullUninstallDescription { get; set; }

        public string FullUninstallHelpView { get; set; }

        public string FullUninstallPrivateUIElementText { get; set; }

        public string FullUninstallBeginType { get; set; }

        #endregion

        #region Registry Cleaner

        public string RegistryClean { get; set; }

        public string RegistryCleanup { get; set; }

        public string RegistryCleaned { get; set; }

        public string RegistryIsClean { get; set; }

        public string RegistryCleanDescription { get; set; }

        public string RegistryCleanHelpView { get; set; }

        public string RegistryCleanWhy { get; set; }

        public string RegistryCleanNoErrors { get; set; }

        public string RegistryCleanErrorsFixed { get; set; }

        public string RegistryCleanTotalErrorsFixed { get; set; }

        public string RegistryCleanScannesRuned { get; set; }

        public string StartNewScanRegistry { get; set; }

        public string RegistryHaveBeenFixed { get; set; }

        public string RegistryHasBeenFixed { get; set; }

        public string RegistryFirstRun { get; set; }

        #endregion

        #region Autorun

        public string AutorunServices { get; set; }

        public string AutorunServicesDescription { get; set; }

        public string AutorunServicesHelpView { get; set; }

        public string AutorunServicesPrivateUIElementText { get; set; }

        #endregion

        #region Extensions

        public string ExtensionManager { get; set; }

        public string ExtensionManagerDescription { get; set; }

        public string ExtensionManagerHelpView { get; set; }

        public string ExtensionManagerPrivateUIElementText { get; set; }

        #endregion

        #region Hibernation

        public string Hibernation { get; set; }

        public string HibernationDescription { get; set; }

        public string HibernationHelpView { get; set; }

        public string HibernationFileSize { get; set; }

        public string HibernationDisabled { get; set; }

        public string HibernationReclaim { get; set; }

        public string HibernationHelpLink { get; set; }

        #endregion

        #region Privacy Guard

        public string PrivacyGuard { get; set; }

        public string PrivacyGuardDescription { get; set; }

        public string PrivacyGuardHelpView { get; set; }

        public string PrivacyDataHeader { get; set; }

        public string PrivacySafetyHeader { get; set; }

        public string PrivacyPBInactive { get; set; }

        public string PrivacyPBLow { get; set; }

        public string PrivacyPBAverage { get; set; }

        public string PrivacyPBSafe { get; set; }

        public string PrivacyHistory { get; set; }

        public string PrivacyCache { get; set; }

        public string PrivacyAuthorization { get; set; }

        public string PrivacyCookies { get; set; }

        public string TWAreYouSure { get; set; }

        #endregion

        #region File shredder

        public string Secure { get; set; }

        public string Wise { get; set; }

        public string WiseUninstaller { get; set; }

        #endregion

        #region Hardcoded folders

        public string ActivexComObjects { get; set; }

        public string ApplicationInfo { get; set; }

        public string ApplicationPaths { get; set; }

        public string ApplicationSettings { get; set; }

        public string SharedDLLs { get; set; }

        public string StartupFiles { get; set; }

        public string SystemDrivers { get; set; }

        public string UserMRULists { get; set; }

        public string WindowsFonts { get; set; }

        public string WindowsHelpFiles { get; set; }

        public string WindowsSounds { get; set; }

        #endregion

        #region Cache description

        public string CacheDescription { get; set; }

        public string CacheLogsDescription { get; set; }

        public string ApplicationCacheDescription { get; set; }

        public string BrowserCacheDescription { get; set; }

        public string WindowsCacheDescription { get; set; }

        public string LogFilesDescription { get; set; }

        public string SysLogsDescription { get; set; }

        public string UserLogsDescription { get; set; }

        public string SystemRestoreDataDescription { get; set; }

        public string RecycleDescription { get; set; }

        public string PluginsDescription { get; set; }

        public string GadgetsDescription { get; set; }

        public string UnusedProgramsDescription { get; set; }

        #endregion

        #region Automatic Cleanup

        public string Automatic { get; set; }

        public string DeviceCleanup { get; set; }

        public string RecycleCleanup { get; set; }

        public string AutomaticCleanup { get; set; }

        public string YourRecycleIsClean { get; set; }

        public string CleanMyPCHasCleanedPleaseObtainLicense { get; set; }

        public string CouldNotCleanSizeExceedsDemo { get; set; }

        public string YourDeviceIsClean { get; set; }

        public string YourDeviceIsCleanItems { get; set; }

        #endregion

        #region Feedback Types

        /// <summary>
        /// The five FeedbackTypes texts keep an underscore in their names, so the file's elements
        /// carry it. The indexer removes only spaces, so the key needs the underscore too:
        /// "Feedback_FeedbackTypes" works, but "Feedback FeedbackTypes" does not.
        /// </summary>
        public string BugReport_FeedbackTypes { get; set; }

        public string CrashReport_FeedbackTypes { get; set; }

        public string Exception_FeedbackTypes { get; set; }

        public string Feedback_FeedbackTypes { get; set; }

        public string SupportRequest_FeedbackTypes { get; set; }

        #endregion

        #region Wise Uninstaller

        public string FirstYouRun { get; set; }

        public string SecondWiseUninstallerFinds { get; set; }

        public string FirstYouRunSecond { get; set; }

        public string SecondWiseUninstallerFindsSecond { get; set; }

        public string WUWaitingForProcess { get; set; }

        public string ToRunStandard { get; set; }

        public string WasRemoved { get; set; }

        public string WereRemoved { get; set; }

        public string AppUninstalled { get; set; }

        #endregion

        #region Clean window

        public string StartScan { get; set; }

        public string StartScanNow { get; set; }

        public string StartNewScan { get; set; }

        public string PauseScan { get; set; }

        public string ResumeScan { get; set; }

        public string ContinueScan { get; set; }

        public string StopScan { get; set; }

        public string Stop { get; set; }

        public string Clean { get; set; }

        public string Erase { get; set; }

        public string StopClean { get; set; }

        #endregion

        #region Special offer page

        public string SpecialOfferTitle { get; set; }

        public string SpecialOfferText1 { get; set; }

        public string SpecialOfferDiscount { get; set; }

        public string SpecialOfferText2 { get; set; }

        #endregion

        #region Trust pages

        public string TweetsByOurCustomers { get; set; }

        public string TweetsSaid { get; set; }

        public string SafeToClean { get; set; }

        public string PersonalDataNeverDeleted { get; set; }

        #endregion

        #region Registry page

        public string StartScanRegistry { get; set; }

        public string CleanRegistry { get; set; }

        public string Finish { get; set; }

        #endregion

        public string Data { get; set; }

        #region Row Items

        public string Print { get; set; }

        public string Icon { get; set; }

        public string Name { get; set; }

        public string Count { get; set; }

        public string CountReal { get; set; }

        public string Size { get; set; }

        public string Items { get; set; }

        public string ItemsCount { get; set; }

        public string Min { get; set; }

        public string Max { get; set; }

        public string Enable { get; set; }

        public string Disable { get; set; }

        public string Enabled { get; set; }

        public string Disabled { get; set; }

        #endregion

        #region Installed apps

        public string ProgramName { get; set; }

        public string PathToProgram { get; set; }

        public string Manufacturer { get; set; }

        public string ManufacturerUnknown { get; set; }

        public string Publisher { get; set; }

        /// <summary>
        /// Within this class the simple name Version means this string property and hides
        /// System.Version, which the using directive would otherwise bring in. Code added here must
        /// qualify that type to reach it.
        /// </summary>
        public string Version { get; set; }

        public string UnknownFemale { get; set; }

        public string Uninstall { get; set; }

        public string CleanLeftovers { get; set; }

        public string Uninstalled { get; set; }

        public string UninstallDisabled { get; set; }

        public string AutorunChangingDisabled { get; set; }

        public string InstallDate { get; set; }

        public string Path { get; set; }

        #endregion

        public string Check { get; set; }

        public string Uncheck { get; set; }

        public string CheckAll { get; set; }

        public string UncheckAll { get; set; }

        public string Add { get; set; }

        public string Run { get; set; }

        public string Remove { get; set; }

        public string RemoveFromList { get; set; }

        public string RemoveItemFromBlackList { get; set; }

        public string AddToBlackList { get; set; }

        public string Erasing { get; set; }

        #region My computer

        public string MyComputer { get; set; }

        public string LinkJunk { get; set; }

        public string LinkJunkDescription { get; set; }

        public string MemoryDumps { get; set; }

        public string MemoryDumpsDescription { get; set; }

        public string OtherSystemLogs { get; set; }

        public string OtherSystemLogsDescription { get; set; }

        public string OtherSystemJunk { get; set; }

        public string WindowsDefenderScanHistory { get; set; }

        public string WindowsDefenderScanHistoryDescription { get; set; }

        public string WindowsSearch { get; set; }

        public string FontCache { get; set; }

        public string FontCacheDescription { get; set; }

        public string ShellLink { get; set; }

        public string PrefetchFiles { get; set; }

        public string PrefetchFilesDescription { get; set; }

        public string WindowsUpdateLogs { get; set; }

        public string WindowsLogs { get; set; }

        public string WindowsLogsDescription { get; set; }

        public string WindowsDebugLogs { get; set; }

        public string CacheLogs { get; set; }

        public string CacheLogsHelpView { get; set; }

        public string Cache { get; set; }

        public string ApplicationCache { get; set; }

        public string BrowserCache { get; set; }

        public string WindowsCache { get; set; }

        public string LogFiles { get; set; }

        public string UserLogs { get; set; }

        public string SysLogs { get; set; }

        public string UnusedPrograms { get; set; }

        public string Gadgets { get; set; }

        public string Plugins { get; set; }

        public string ThereIsNothing { get; set; }

        #endregion

        #region HelpFiles

        public string HelpFiles { get; set; }

        public string HelpFilesDescription { get; set; }

        public string HelpFilesHelpView { get; set; }

        #endregion

        #region Languages

        public string Languages { get; set; }

        public string LanguagesDescription { get; set; }

        public string LanguagesHelpView { get; set; }

        #endregion

        #region SystemJunk

        public string SystemJunk { get; set; }

        public string SystemJunkDescription { get; set; }

        public string SystemJunkHelpView { get; set; }

        public string SystemRestoreData { get; set; }

        public string RestorePoints { get; set; }

        public string ProgramFiles { get; set; }

        #endregion

        #region Home

        /// <summary>
        /// Digits are part of the name, so the indexer key needs them too: "you can clean 500"
        /// becomes youcanclean500 and matches. "YOU CAN CLEAN 500" equals its own upper-case form
        /// and returns the text upper-cased.
        /// </summary>
        public string YouCanClean500 { get; set; }

        #endregion

        public string Found { get; set; }

        public string Selected { get; set; }

        public string Ignoring { get; set; }

        #region Common info

        public string Zero { get; set; }

        public string Of { get; set; }

        public string Off { get; set; }

        public string B { get; set; }

        public string Kb { get; set; }

        public string Mb { get; set; }

        public string Gb { get; set; }

        public string BFull { get; set; }

        public string KbFull { get; set; }

        public string MbFull { get; set; }

        public string GbFull { get; set; }

        public string Error { get; set; }

        public string Errors { get; set; }

        #endregion

        public string UnknownLanguage { get; set; }

        public string Close { get; set; }

        public string LoadingControlErrorText { get; set; }

        #region  Bug report

        /// <summary>
        /// Inside Locale, the simple name System binds to this property rather than the namespace,
        /// and Exception below binds to its property rather than the type. That is why Load spells
        /// out global::System.IO.File and global::System.Exception.
        /// </summary>
        public string System { get; set; }

        public string Exception { get; set; }

        public string Comments { get; set; }

        public string CommentsDescription { get; set; }

        public string Logs { get; set; }

        public string EmailAdress { get; set; }

        public string EmailAdressDescription { get; set; }

        public string ReportDetails { get; set; }

        public string ReportDetailsDescription { get; set; }

        public string CrashReportFirstWord { get; set; }

        public string CrashReportSecondWord { get; set; }

        public string Send { get; set; }

        public string SendNRestart { get; set; }

        public string Sending { get; set; }

        public string InvalidEmail { get; set; }

        public string PleaseEnterEmail { get; set; }

        public string InvalidName { get; set; }

        public string RegError { get; set; }

        public string RegErrors { get; set; }

        #endregion

        #region Activation

        /// <summary>
        /// A list text is read from an element named TimeLeftStrings whose children are string
        /// elements, one per list item, in order. When the element is absent, the serializer leaves
        /// the list null and Load keeps Current's previous list; when it is present, Current gets
        /// fileLocale's list object itself. The indexer never returns a list, so a key naming one
        /// comes back unchanged.
        /// </summary>
        [XmlArray("TimeLeftStrings")]
        public List<string> TimeLeftStrings { get; set; }

        #region Activation Errors

        /// <summary>
        /// Not connected in code to ActivationError1 through ActivationError5 below. Filling the
        /// list does not fill those five texts, nor the reverse, so a file must give each form it
        /// needs.
        /// </summary>
        [XmlArray("ActivationErrors")]
        public List<string> ActivationErrors { get; set; }

        public string ActivationError1 { get; set; }

        public string ActivationError2 { get; set; }

        public string ActivationError3 { get; set; }

        public string ActivationError4 { get; set; }

        public string ActivationError5 { get; set; }
        #endregion

        public string Checking { get; set; }

        #endregion

        public string ScanningInProgress { get; set; }

        public string CleaningInProgress { get; set; }

        public string PleaseWait { get; set; }

        public string ScanningPaused { get; set; }

        public string CleaningPaused { get; set; }

        public string ScanningComplete { get; set; }

        public string CleaningComplete { get; set; }

        #region Dashboard

        public string YouCanStillClean { get; set; }

        public string AfterYouActivate { get; set; }

        public string DashboardDescription { get; set; }

        public string WelcomeTo { get; set; }

        public string WelcomeWithExclamation { get; set; }

        public string WelcomeSliderDescription { get; set; }

        public string ScanCompleteSliderText { get; set; }

        public string CleanCompleteSliderText { get; set; }

        public string TotalSpaceRecovered { get; set; }

        public string DoneWithExclamation { get; set; }

        public string HelpBuildThePurityOfThisPC { get; set; }

        public string LastScanDate { get; set; }

        public string LastTimeCleaned { get; set; }

        public string TotalCleaned { get; set; }

        public string RegistredSince { get; set; }

        public string LastUpdated { get; set; }

        public string DashboardScanningStateTitle { get; set; }

        public string DashboardCleaningStateTitle { get; set; }

        public string YouHaveAlreadyCleanedFree { get; set; }

        public string ActivateYourVersionToCleanMore { get; set; }

        #endregion

        #region Activation wizard

        public string Activation { get; set; }

        public string ActivationTitle { get; set; }

        /// <summary>
        /// A name that mixes digits and an underscore must appear whole in an indexer key, as in
        /// "AW act img text1_p1". Removing the spaces leaves AWactImgText1_p1, which matches once
        /// case is ignored.
        /// </summary>
        public string AWactImgText1_p1 { get; set; }

        public string AWactImgText1_p2 { get; set; }

        public string AWactImgText2_p1 { get; set; }

        public string AWactImgText2_p2 { get; set; }

        public string AWactImgText3_p1 { get; set; }

        public string AWactImgText3_p2 { get; set; }

        public string AWactImgText4_p1 { get; set; }

        public string AWactImgText4_p2 { get; set; }

        public string ThanksForActivation { get; set; }

        public string AWSuccessfull_p1 { get; set; }

        public string AWSuccessfull_p2 { get; set; }

        public string Activate { get; set; }

        public string Activating { get; set; }

        public string BuyLicense { get; set; }

        public string TryAgain { get; set; }

        public string AWActivationNumber { get; set; }

        public string AWEnterRegCode { get; set; }

        public string AWEnterRegCodeText { get; set; }

        public string AWDoNotHaveLicenseLey { get; set; }

        public string AWDoGetOneInStore { get; set; }

        public string AWCongratulations { get; set; }

        public string ErrorSerialNumber { get; set; }

        public string RegisteredVersion { get; set; }

        public string RegisteredTrialVersion { get; set; }

        public string UnregisteredVersion { get; set; }

        #endregion

        #region Header

        public string NotRegistered { get; set; }

        #endregion

        #region HelpPopup

        public string ToActivateViaPhone { get; set; }

        public string ConfirmationNumber { get; set; }

        public string FName { get; set; }

        public string OfflineActLabel { get; set; }

        public string HWMiddleSectionTitle { get; set; }

        public string HWBottomSectionTitle { get; set; }

        public string HWLicenseKey { get; set; }

        public string HWUserIsNotActivated { get; set; }

        public string HWContactUs { get; set; }

        public string HWSupportCenter { get; set; }

        public string HWSendReport { get; set; }

        public string HWVersion { get; set; }

        public string HWDBVersion { get; set; }

        public string HWTabHeaderAbout { get; set; }

        public string HWTabHeaderLicenseAgreement { get; set; }

        public string ExpireTomorrow { get; set; }

        public string ExpireOn { get; set; }

        public string HWTabLicenseAgreementTopText { get; set; }

        public string HWTabLicenseAgreementText { get; set; }

        public string PWTabHeaderGeneral { get; set; }

        public string PWTabHeaderLanguages { get; set; }

        public string PWTabHeaderPrivacyAndUpdates { get; set; }

        public string PWTabHeaderAppearance { get; set; }

        public string PWTabHeaderReminders { get; set; }

        public string PWTabLanguagesTitle { get; set; }

        public string PWTabGeneralInterfaceLang { get; set; }

        public string PWTabGeneralChB1 { get; set; }

        public string PWTabGeneralChB2 { get; set; }

        public string PWTabGeneralChB3 { get; set; }

        public string PWTabGeneralChB4 { get; set; }

        public string PWTabGeneralText1 { get; set; }

        public string PWTabGeneralText2 { get; set; }

        public string PWTabGeneralText3 { get; set; }

        public string PWTabGeneralText4 { get; set; }

        public string PWTabManageBlackList { get; set; }

        public string PWTabResetGrayList { get; set; }

        public string PWTabPrivacyAndUpdatesTitle1 { get; set; }

        public string PWTabPrivacyAndUpdatesTitle2 { get; set; }

        public string PWTabPrivacyAndUpdatesChB1 { get; set; }

        public string PWTabPrivacyAndUpdatesChB2 { get; set; }

        public string PWTabPrivacyAndUpdatesText { get; set; }

        public string PWTabPrivacyAndUpdatesLastCheckDate { get; set; }

        public string PWTabPrivacyAndUpdatesCheckNow { get; set; }

        public string PWTabRemindersTitle { get; set; }

        public string PWTabRemindersFilesDeleted { get; set; }

        public string PWTabRemindersRegistryDirty { get; set; }

        public string PWTabRemindersLinkDeleted { get; set; }

        public string PWTabRemindersBrowserClosed { get; set; }

        public string PWTabRemindersRegularClean { get; set; }

        public string PWTabRemindersAutorunAdded { get; set; }
        #endregion

        #region UpdateWindow

        public string UpdateCaption { get; set; }

        /// <summary>
        /// The capital S is part of the element name a translation file must use. The indexer
        /// ignores case, so "is available" finds this text.
        /// </summary>
        public string ISAvailable { get; set; }

        public string ReleaseNotes { get; set; }

        public string SkipThisVersion { get; set; }

        public string RemindMeLater { get; set; }

        /// <summary>
        /// The whole-name match separates RemindMeIn from RemindMeIn1 through RemindMeIn4: "remind
        /// me in" returns this text, and "remind me in 4" returns the last numbered one.
        /// </summary>
        public string RemindMeIn { get; set; }

        public string RemindMeIn1 { get; set; }

        public string RemindMeIn2 { get; set; }

        public string RemindMeIn3 { get; set; }

        public string RemindMeIn4 { get; set; }

        public string InstallUpdate { get; set; }

        public string Downloading { get; set; }

        public string Verifying { get; set; }

        public string ReadyToInstall { get; set; }

        public string InstallAndRelaunch { get; set; }

        public string Install { get; set; }

        #endregion

        #region Blacklist

        public string BlackList { get; set; }

        public string BlackListDescription { get; set; }

        public string BlackListYouCanAddApp { get; set; }

        public string BlackListSelectApp { get; set; }

        public string BlackListSelectAppChB { get; set; }

        public string BlackListSelectFilesType { get; set; }

        public string BlackListSelectFilesTypeChB { get; set; }

        #endregion

        #region Buying

        public string Purchase { get; set; }

        public string PurchaseNow { get; set; }

        public string UseDemo { get; set; }

        public string PurchaseNewLicense { get; set; }

        public string GetNewLicense { get; set; }

        public string ShowMessageForIgnoreList { get; set; }

        public string LoadSettings { get; set; }

        public string PleaseSelectCheckbox { get; set; }

        public string ReallyWantStop { get; set; }

        public string ReallyWantAddToBlackList { get; set; }

        public string NoItemsInBlackList { get; set; }

        public string RemoveFromBlackList { get; set; }

        public string ReallyResetGrayList { get; set; }

        public string GrayListAlreadyIsEmpty { get; set; }

        public string GrayListHasBeenSuccessfullyCleaned { get; set; }

        public string SomeItemsWasNotDeleted { get; set; }

        public string SomeItemsWasNotDeletedDueToTheLimitation { get; set; }

        public string PermanentItemsWouldNotBeProcessed { get; set; }

        public string UnableToUninstall { get; set; }
        #endregion

        #region Updates

        public string UpdateErrorVerifyFailed { get; set; }

        public string DowngradeIsNotAllowed { get; set; }

        public string ProgramWasUpdated { get; set; }

        public string DBWasUpdated { get; set; }

        public string YouAreUsingThelastVersion { get; set; }

        public string UpdateErrorCouldNotReplaceFile { get; set; }

        #endregion

        #region Toasters

        public string AutomaticDeviceCleanup { get; set; }

        public string AutomaticTrashCleanup { get; set; }

        public string ThereIsNoInternet { get; set; }

        /// <summary>
        /// The third property with a HardLocales code: when it is still null after Load, it takes
        /// the English entry's ProgramSettingsCorrupted text. Load reads no other entry of
        /// HardLocales, so a non-English file that omits this text still gets the English one.
        /// </summary>
        public string ProgramSettingsCorrupted { get; set; }

        public string ProgramBaseOrListsCorrupted { get; set; }

        public string YouDontSeemToHaveAnAppropriateProgram { get; set; }

        public string SomeExtensionsNeedRebooting { get; set; }

        public string ScanningOrCleaningInProgressWhenClosing { get; set; }

        public string YouCannotDelete { get; set; }

        public string YouCannotDeleteAccessDenied { get; set; }

        public string ItemsWillBeErasedWithoutMaximalSecurity { get; set; }

        public string TerminatedAbnormalReportIssue { get; set; }
        public string CannotLaunchStandardUninstaller { get; set; }

        public string UncheckSystemLanguage { get; set; }

        public string CrashReportUpdateExists { get; set; }

        public string DefaultBrowserIsNotSet { get; set; }

        public string CantUpdateNoInternet { get; set; }

        public string CantUpdateNoConnectionToServer { get; set; }

        public string CantUpdateCantParseResponse { get; set; }

        public string CouldNotEnableHibernation { get; set; }

        #endregion

        #region ToolTips

        public string ToolTipRefresh { get; set; }

        public string ToolTipHelpView { get; set; }

        #endregion

        #region Check updates page

        public string CUATitle { get; set; }

        public string CUADescription { get; set; }

        public string CUAIncludeAnonymous { get; set; }

        public string CUAAnonymousDescription { get; set; }

        public string CUAAnonymousInfoTitle { get; set; }

        public string CUADontCheck { get; set; }

        public string CUACheckAutomatically { get; set; }

        public string FQTitle { get; set; }

        public string FQDescription { get; set; }

        public string FQForceAll { get; set; }
        #endregion

        public string WelcomeScreenTitle { get; set; }

        public string LabelScanPc { get; set; }

        public string LabelCleanPc { get; set; }

        public string FoundZeroKb { get; set; }

        public string FoundZeroErrors { get; set; }

        public string FoundZeroApps { get; set; }

        public string Applications { get; set; }

        public string Scan { get; set; }

        public string Registry { get; set; }

        public string Cleaners { get; set; }

        public string Yesterday { get; set; }

        public string TwoDaysAgo { get; set; }

        [XmlArray("NumberDaysAgo")]
        public List<string> NumberDaysAgo { get; set; }

        public string WeekAgo { get; set; }

        /// <summary>
        /// The XmlArray name equals the property name, so the element is NumberWeeksAgo either way.
        /// Changing the attribute's name would change the element a file must use without renaming
        /// the property.
        /// </summary>
        [XmlArray("NumberWeeksAgo")]
        public List<string> NumberWeeksAgo { get; set; }

        public string OneMonthAgo { get; set; }

        public string MoreThenOneMonthAgo { get; set; }

        [XmlArray("MoreThenNumberMonthsAgo")]
        public List<string> MoreThenNumberMonthsAgo { get; set; }

        public string MoreThenYearAgo { get; set; }

        /// <summary>
        /// this["hours"] finds Hours, and this["hour"] finds Hour. GetProperty needs the whole name
        /// to match, so neither key falls through to the other.
        /// </summary>
        public string Hours { get; set; }

        public string Hour { get; set; }

        public string Day { get; set; }

        public string Days { get; set; }

        public string Month { get; set; }

        public string Months { get; set; }

        public string Year { get; set; }

        public string One { get; set; }

        public string Exclude { get; set; }

        public string AvailableAfterActivation { get; set; }

        public string InstantActivation { get; set; }

        #region Question Popup

        public string HpopupQuestion { get; set; }

        /// <summary>
        /// Only the numbers declared here exist: there are HpopupText4 and HpopupText5 but no
        /// HpopupText1. this["hpopup text 1"] therefore matches nothing and returns the key as
        /// given.
        /// </summary>
        public string HpopupText4 { get; set; }

        public string HpopupText5 { get; set; }

        public string PGpopupQuestion { get; set; }

        public string PGpopupText4 { get; set; }

        public string PGpopupText5 { get; set; }

        public string PGpopupText6 { get; set; }

        public string SEpopupQuestion { get; set; }

        public string SEpopupText4 { get; set; }

        public string SEpopupText5 { get; set; }

        public string SEpopupText6 { get; set; }

        public string CUpopupQuestion { get; set; }

        public string CUpopupText1 { get; set; }

        public string CUpopupText4 { get; set; }

        public string CUpopupText5 { get; set; }

        public string RCpopupQuestion { get; set; }

        public string RCpopupText1 { get; set; }

        public string RCpopupText4 { get; set; }

        public string RCpopupText5 { get; set; }

        public string ApopupQuestion { get; set; }

        public string ApopupText1 { get; set; }

        public string ApopupText2 { get; set; }

        public string ApopupText4 { get; set; }

        public string GMpopupQuestion { get; set; }

        public string GMpopupText4 { get; set; }

        public string GMpopupText5 { get; set; }

        #endregion

        #region RegTry

        public string CleanIssuesForFree { get; set; }

        public string EraseNow { get; set; }

        #endregion

        #region Drag and drop

        public string DropFilesHere { get; set; }

        public string AnalyzingItems { get; set; }

        #endregion
        #region Feedback

        /// <summary>
        /// This setter is internal, and XmlSerializer maps only properties with a public getter and
        /// a public setter. So the serializer neither reads nor writes this text; Load reads it
        /// from the translation file's element of the same name. The same holds for every
        /// internal-set property from here through ThirdPartyLibrary.
        /// </summary>
        public string FeedBackTitle { get; internal set; }

        public string FeedBackTitleDescription { get; internal set; }

        public string CrashTitle { get; internal set; }

        public string CrashTitleDescription { get; internal set; }

        public string FeedBackDescriptionTitle { get; internal set; }

        public string CrashDescriptionTitle { get; internal set; }

        #endregion

        #region TrialActivation

        /// <summary>
        /// The setter is internal, so Load reads this text from the translation file itself, not
        /// through XmlSerializer.
        /// </summary>
        public string StartUsing { get; internal set; }
        #endregion

        #region UpdateFail

        /// <summary>
        /// The setter is internal, so Load reads this text from the translation file itself, not
        /// through XmlSerializer.
        /// </summary>
        public string ErrorOffline { get; internal set; }

        #endregion

        /// <summary>
        /// Internal-set texts receive the element's Value even when it is empty, so an empty
        /// element sets an empty string, not null. An absent element leaves the text as an earlier
        /// Load left it, and HardLocales never fills these texts.
        /// </summary>
        public string ExpiresDeactivate { get; internal set; }

        public string UserNameDeactivate { get; internal set; }

        public string DeactivateLicense { get; internal set; }

        public string LicenseNever { get; internal set; }

        public string YouLogged { get; internal set; }

        public string Copyright { get; internal set; }

        public string CopyrightShot { get; internal set; }

        #region Share

        /// <summary>
        /// The Share texts have internal setters, so XmlSerializer neither reads nor writes them;
        /// Load reads them from the file itself.
        /// </summary>
        public string Tweet { get; internal set; }

        public string FollowTweet { get; internal set; }

        public string Share { get; internal set; }

        public string Like { get; internal set; }
        #endregion

        #region Try Window

        /// <summary>
        /// The Try Window texts have internal setters, so Load reads them from the translation
        /// file itself.
        /// </summary>
        public string TryCleanMyPc { get; internal set; }
        /// <summary>
        /// TryFreeText, TryFreeTextAfter and TryFreeTextSecond are three independent elements. The
        /// indexer needs "try free text after" for the second one, since "try free text" resolves
        /// to TryFreeText alone.
        /// </summary>
        public string TryFreeText { get; internal set; }
        public string TryFreeTextAfter { get; internal set; }
        public string TryFreeTextSecond { get; internal set; }

        public string CleanJunk { get; internal set; }
        public string FixYourRegistry { get; internal set; }
        public string CompletelyUninstallApps { get; internal set; }
        #endregion
        #region Info page

        /// <summary>
        /// The setters of these two texts are internal, so Load reads them from the translation
        /// file itself.
        /// </summary>
        public string IhaveaLicence { get; internal set; }
        /// <summary>
        /// The last internal-set text. From TabViewItemLabel_System on, the setters are public
        /// again, so XmlSerializer reads those texts directly in the first step of Load.
        /// </summary>
        public string ThirdPartyLibrary { get; internal set; }

        /// <summary>
        /// Distinct from the System property: the indexer key must be "tab view item label_system"
        /// to reach it, while "system" alone returns the System text.
        /// </summary>
        public string TabViewItemLabel_System { get; set; }
        public string TabViewItemLabel_Console { get; set; }
        public string TabViewItemLabel_Preferences { get; set; }
        public string TabViewItemLabel_Exception { get; set; }
        /// <summary>
        /// Raises the change under "Willreboot", with the same lowercase r as the property, and a
        /// file's element must also be named Willreboot. The indexer accepts "will reboot" because
        /// it ignores case.
        /// </summary>
        public string Willreboot
        {
            get
            {
                return _willreboot;
            }
            set
            {
                _willreboot = value;
                RaisePropertyChanged("Willreboot");
            }
        }

        /// <summary>
        /// The last list text, read from an ItemsRemoved element that holds string children. Load's
        /// null test skips it when the element is missing, and the indexer gives back any key
        /// naming it.
        /// </summary>
        [XmlArray("ItemsRemoved")]
        public List<string> ItemsRemoved { get; set; }

        /// <summary>
        /// Last of the notifying texts. Load's first pass sets it like the others, so its change is
        /// raised on Current each time a file provides it.
        /// </summary>
        public string SecondUninstallStepTextForWinStore
        {
            get
            {
                return _secondUninstallStepTextForWinStore;
            }
            set
            {
                _secondUninstallStepTextForWinStore = value;
                RaisePropertyChanged("SecondUninstallStepTextForWinStore");
            }
        }

        public string UsedCharacters { get; set; }

        public string ButtonTitle_SendSystemProfile { get; set; }
        public string ButtonTitle_SendSystemProfile_CrashReport { get; set; }
        public string ButtonTitle_SendFeedback { get; set; }
        public string ButtonTitle_SendRequest { get; set; }
        public string ButtonTitle_SendReport { get; set; }
        public string ButtonTitle_Sending { get; set; }
        public string ButtonTitle_SendInBackground { get; set; }
        public string ButtonTitle_AttachFile { get; set; }
        public string ButtonTitle_TryAgain { get; set; }
        public string ButtonTitle_DiscardAndClose { get; set; }
        public string ButtonTitle_SaveAndClose { get; set; }
        /// <summary>
        /// Separate from Ok: HardLocales fills only Ok, so this text stays null after a file that
        /// lacks it, and this["button title_ok"] then returns the key itself. Once a text is
        /// loaded, "BUTTON TITLE_OK" returns it upper-cased.
        /// </summary>
        public string ButtonTitle_OK { get; set; }
        public string ButtonTitle_Cancel { get; set; }
        public string ButtonTitle_Continue { get; set; }
        public string ButtonTitle_Discard { get; set; }
        public string ButtonTitle_Stop { get; set; }

        public string YourName { get; set; }
        public string FeedbackType { get; set; }

        public string TextFieldPlaceholder_DefaultEmail { get; set; }
        public string TextFieldPlaceholder_DefaultUserName { get; set; }
        public string TextViewPlaceholderString_Feedback { get; set; }
        public string TextViewPlaceholderString_CrashReport { get; set; }

        public string TextFieldStringValue_RateApp { get; set; }
        public string WindowTitleStringValue_Feedback { get; set; }
        public string WindowTitleStringValue_CrashReport { get; set; }
        public string TextViewStringValue_FeedbackForm { get; set; }
        public string TextViewStringValue_CrashReportForm { get; set; }
        public string TextFieldStringValue_FeedbackDescription { get; set; }
        public string TextFieldStringValue_CrashReportDescription { get; set; }
        public string TextFieldStringValue_ExceptionDescription { get; set; }

        /// <summary>
        /// There are two underscores in the name, and the indexer keeps both. "error_file
        /// issue_large" finds this text, but "error file issue large" does not.
        /// </summary>
        public string Error_FileIssue_Large { get; set; }
        public string Error_FileIssue_Deleted { get; set; }

        public string Error_Internet { get; set; }

        public string Error_InternetYesNo { get; set; }

        public string Error_Restored { get; set; }
        #endregion

        #region Update dialog

        public string WindowTitle_Updates { get; set; }
        public string ButtonTitle_Close { get; set; }
        public string ButtonTitle_SkipThisVersion { get; set; }
        public string ButtonTitle_RemindMeLater { get; set; }
        public string ButtonTitle_InstallUpdate { get; set; }
        public string ButtonTitle_MoreInfo { get; set; }

        public string LatestVersionState_YouHaveLateste { get; set; }

        public string CheckUpdates_MainText { get; set; }
        public string ReleaseNotes_NewVersion { get; set; }
        public string ReleaseNotes_Description { get; set; }
        public string ReleaseNotes_Label { get; set; }
        public string ReleaseNotes_Downloading { get; set; }
        public string ReleaseNotes_AutoCheck { get; set; }

        /// <summary>
        /// The Errors_ texts are separate from the Errors text in the common-info region;
        /// this["errors"] returns only that one.
        /// </summary>
        public string Errors_DownloadError { get; set; }
        public string Errors_DownloadValidationError { get; set; }
        public string Errors_CheckError { get; set; }
        public string Errors_NoInternetConnectionError { get; set; }
        public string Errors_GuestPermissions { get; set; }
        /// <summary>
        /// The last text of the class. Load and the indexer find properties through reflection, so
        /// a property added here or anywhere else is picked up without further changes if it is a
        /// public instance string with a public or internal setter.
        /// </summary>
        public string Errors_CouldNotRunUpdate { get; set; }

        #endregion

        #endregion
    }
}
