/*
 * Holds the interface text for one language as public string and string-list properties, shaped
 * for System.Xml.Serialization so that each public read/write property maps to an XML element of
 * the same name. The constructor builds HardLocales, an in-code table of text for eleven keys in
 * six locales, which the serializer skips. It does not touch any other property, so those stay
 * null until code assigns them or XML supplies them. Only WindowTitle's setter calls
 * RaisePropertyChanged; no other setter here makes such a call.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Alvario.Infrastructure.Language;
using Alvario.Infrastructure;

namespace Alvario.Modules.Language.ViewModel
{
    /// <summary>
    /// RaisePropertyChanged is inherited from ViewModelBase and is used here only by WindowTitle.
    /// C# satisfies interface members implicitly only with public members of matching name and
    /// type, so renaming, removing or narrowing a property that ILanguage declares breaks the
    /// build. XmlSerializer also needs the class to stay public and to keep the parameterless
    /// constructor below.
    /// </summary>
    public class LanguageViewModel : ViewModelBase, ILanguage
    {
        /// <summary>
        /// Backing store for WindowTitle. XmlSerializer reads and writes public members only, so a
        /// value loaded from XML reaches this field through the property setter. It is null until
        /// the first assignment, because it has no initializer.
        /// </summary>
        private string _windowTitle;

        /// <summary>
        /// XmlSerializer cannot handle a member whose type implements IDictionary, and it throws
        /// when building the serializer for a class that exposes one. This attribute keeps
        /// HardLocales out of the XML shape. As a result the table never comes from a file: its
        /// content comes from the constructor, or from code that assigns the property afterwards.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, Dictionary<LocaleCodeEnum, string>> HardLocales { get; set; }

        /// <summary>
        /// XmlSerializer creates each instance through this parameterless constructor before
        /// copying element values in, so a deserialized object gets the same HardLocales table as
        /// one made with new. Multi-part entries are joined with + into one string per locale. The
        /// Fr text of HibernationHelpView is the only entry carrying \n line breaks. Nothing here
        /// assigns the localizable properties, including those whose names match table keys.
        /// </summary>
        public LanguageViewModel()
        {
            #region FILL HARD LOCALES
            
            // Each outer key equals the name of a string property declared further down, from
            // CleanIssuesForFree to PrivacyDataHeader, eleven keys in all. Each inner map holds
            // exactly En, Fr, It, De, Es and Ru. Reading any other LocaleCodeEnum value through
            // the indexer throws KeyNotFoundException, while TryGetValue returns false. Collection
            // initializers call Add, so a repeated outer or inner key makes this constructor throw
            // ArgumentException and no instance is created. For example,
            // HardLocales["EraseNow"][LocaleCodeEnum.De] returns the German entry of the EraseNow
            // block.
            HardLocales = new Dictionary<string, Dictionary<LocaleCodeEnum, string>>()
                          {
                              {
                                  "CleanIssuesForFree",
                                  new Dictionary<LocaleCodeEnum, string>()
                                  {
                                      {LocaleCodeEnum.En, "Permanently Clean Issues For"},
                                      {LocaleCodeEnum.Fr, "Supprimer ces Problèmes Pour"},
                                      {LocaleCodeEnum.It, "Rimuovi Permanentemente Questi Errori Per"},
                                      {LocaleCodeEnum.De, "Beheben ott"},
                                      {LocaleCodeEnum.Es, "Eliminar los Archivos Permanentemente Por"},
                                      {LocaleCodeEnum.Ru, "Очистить все вышеуказанные проблемы и"}
                                  }
                              },
                              {
                                  "EraseNow",
                                  new Dictionary<LocaleCodeEnum, string>()
                                  {
                                      {LocaleCodeEnum.En, "Erase now"},
                                      {LocaleCodeEnum.Fr, "Effacer maintenant"},
                                      {LocaleCodeEnum.It, "Cancella adesso"},
                                      {LocaleCodeEnum.De, "Jetzt löschen"},
                                      {LocaleCodeEnum.Es, "Borrar Ahora"},
                                      {LocaleCodeEnum.Ru, "Удалить все выбранные"}
                                  }
                              },
                              {
                                  "DropFilesHere",
                                  new Dictionary<LocaleCodeEnum, string>()
                                  {
                                      {LocaleCodeEnum.En, "Drop Files Here For Erasing"},
                                      {LocaleCodeEnum.Fr, "Poser les Fichiers dans cette Zone Afin de les Effacer"},
                                      {LocaleCodeEnum.It, "Posa I File Qui Per La Cancellazione"},
                                      {LocaleCodeEnum.De, "Lege die Dateien hier ab, um sie zu löschen"},
                                      {LocaleCodeEnum.Es, "Dejar aquí los Archivos a Borrar"},
                                      {LocaleCodeEnum.Ru, "Перетяните файлы сюди для удаления"}
                                  }
                              },
                              {
                                  "AnalyzingItems",
                                  new Dictionary<LocaleCodeEnum, string>()
                                  {
                                      {LocaleCodeEnum.En, "Analyzing Items"},
                                      {LocaleCodeEnum.Fr, "Analyse des Elements"},
                                      {LocaleCodeEnum.It, "Analizzando Gli Oggetti"},
                                      {LocaleCodeEnum.De, "Überprüfe Gegenstände"},
                                      {LocaleCodeEnum.Es, "Analisando Archivos"},
                                      {LocaleCodeEnum.Ru, "Анализ случаев"}
                                  }
                              },
                              {
                                  "Hibernation",
                                  new Dictionary<LocaleCodeEnum, string>()
                                  {
                                      {LocaleCodeEnum.En, "Hibernation"},
                                      {LocaleCodeEnum.Fr, "Hibernation"},
                                      {LocaleCodeEnum.It, "Ibernazione"},
                                      {LocaleCodeEnum.De, "Ruhezustand"},
                                      {LocaleCodeEnum.Es, "Hibernación"},
                                      {LocaleCodeEnum.Ru, "Сон"}
                                  }
                              },
                              {
                                  "HibernationDescription",
                                  new Dictionary<LocaleCodeEnum, string>()
                                  {
                                      {LocaleCodeEnum.En, "Reclaim hard drive space used by the hibernation"},
                                      {LocaleCodeEnum.Fr, "Récupérer l’espace disque dur utilisé par le mode Hibernation"},
                                      {LocaleCodeEnum.It, "Recupera spazio utilizzato dal disco rigido in ibernazione"},
                                      {LocaleCodeEnum.De, "Erhalten Sie den Speicherplatz der Festplatte frei, welcher in den Ruhezustand ver- wendet wird."},
                                      {LocaleCodeEnum.Es, "Recuperar el espacio en el disco duro utilizado por la hibernación"},
                                      {LocaleCodeEnum.Ru, "Удалить файл 'hiberfil.sys' во время сна экономит пространство на жестком диске"}
                                  }
                              },
                              {
                                  "HibernationHelpView",
                                  new Dictionary<LocaleCodeEnum, string>()
                                  {
                                      {LocaleCodeEnum.En, "The hibernation files contain a copy of software or data called the hiberfil.sys file, for Hiber-file System, which allows your computer to power off while still retaining its current state. When your computer comes back on, the file is read and your computer returns exactly to the state it was in before you powered down or went on idle. The file is hard drive space and the call is to the user based upon their needs. Some users may want to reclaim the space, where others they can afford to; shut off the feature."},
                                      {LocaleCodeEnum.Fr, "Les fichiers d’hibernation contiennent une copie du logiciel ou des données  appelée le fichier hiberfil.sys, pour Hiber-file System." +
                                                          "\nCela permet à votre ordinateur de se mettre hors tension tout en préservant son état actuel."+
                                                          "\nQuand votre ordinateur revient à la vie, le fichier est lu et votre ordinateur se trouve exactement dans l’état où il était avant de passer en mode  d’hibernation ou de fonctionner au ralenti. Ce fichier occupe de l’espace sur le disque dur. " +
                                                          "\nL’appel d’un fichier d’hibernation se fait en fonction des besoins de l’utilisateur. Certains pourront vouloir récupérer  cet espace disque tandis que d’autres peuvent se le permettre : ils n’ont dans ce cas pas besoin d’ajouter une fonction à leur ordinateur."},
                                      {LocaleCodeEnum.It, "Alcuni dei file di ibernazione contengono una copia di un software o di dati detti hiberfil.sys, per Sistema di File di Ibernazione. Questo permette al vostro computer di spegnersi  mantenendo uno stato corrente."+
                                                          "La prossima volta che si accende il vostro computer il file viene letto e questo ritorna ad uno stato identico a quello che aveva prima di spegnersi o di andare tutto ad un tratto in ibernazione." +
                                                          "Il file occupa spazio nell'hard disk e la chiamata all’utente è basata sulle sue esigenze. Alcuni utenti potrebbero avere necessità di recuperare spazio su disco, mentre altri potrebbero permettersi di lasciare disattivata la funzione."},
                                      {LocaleCodeEnum.De, "Die Ruhezustandsdateien enthalten eine Kopie der Software- oder Dateninformationen sogenannte (hiberfi.sys), für das Hiber-File-System." +
                                                          "so kann der Computer bei Nichtbenutzung heruntergefahren werden und behält alle Daten auf der Festplatte zum zurückholen." +
                                                          "Beim starten des Computers werden die Daten ausgelesen und der gleiche Zustand wie vor dem herunterfahren wird wiederhergestellt." +
                                                          "Die Datei nimmt einen bestimmten Teil der Festplatte in Anspruch, das liegt in der Entscheidung des Benutzers, ob die Datei beizubehalten ist oder nicht." +
                                                          "Jeder Benutzer möchte Freiraum auf der Festplatte haben, man kann aber auch den Ruhezustand ganz ausschalten und gewinnt mehr Zeit beim Hochfahren des Computers."},
                                      {LocaleCodeEnum.Es, "Los archivos de hibernación contienen una copia de software o de datos llamado el high-file system, para permitir en Windows que el computador se apague manteniendo su estado actual." +
                                                          "Cuando su computador vuelve a estar encendido, el archivo se lee y su computador regresa exactamente al estado en el que estaba antes de apagarse¿ o ir en modo ocioso." +
                                                          "El archivo es espacio de disco duro y es usado bajo la solicitud del usuario en función de sus necesidades. Algunos usuarios tienen la necesidad de " +
                                                          "recuperar el espacio en el disco, mientras que otros pueden desactivar la función."},
                                      {LocaleCodeEnum.Ru, "Удалить файл 'hiberfil.sys' во время сна экономит пространство на жестком диске."+
                                                            "Днем ​​файлу, который хранится на жестком диске компьютера, требуется 75% от количества оперативной памяти в вашей системе." +
                                                            "Например, если ваш компьютер упал, файл больше не будет хранить вашу текущую установку, и ваш компьютер выключится, когда вы прибавите." +
                                                            "Для освобождения пространства на жестком диске, отключите эту функцию."}
                                  }
                              },
                              {
                                  "PrivacyGuard",
                                  new Dictionary<LocaleCodeEnum, string>()
                                  {
                                      {LocaleCodeEnum.En, "Privacy Guard"},
                                      {LocaleCodeEnum.Fr, "Sureté de Vie Privée"},
                                      {LocaleCodeEnum.It, "Proteggi Privacy"},
                                      {LocaleCodeEnum.De, "Internet Datenschutz"},
                                      {LocaleCodeEnum.Es, "Seguridad de Privacidad"},
                                      {LocaleCodeEnum.Ru, "Сохраните Свою конфиденциальность"}
                                  }
                              },
                              {
                                  "PrivacyGuardDescription",
                                  new Dictionary<LocaleCodeEnum, string>()
                                  {
                                      {LocaleCodeEnum.En, "Protect your online activities and data records"},
                                      {LocaleCodeEnum.Fr, "Protéger vos activités en ligne et enregistrement des données"},
                                      {LocaleCodeEnum.It, "Proteggi le tue attività online e il tuoi dati registrati"},
                                      {LocaleCodeEnum.De, "Schützen Sie Ihre Online-Aktivitäten und Datenbewegungen "},
                                      {LocaleCodeEnum.Es, "Proteja sus actividades en línea y registros de datos"},
                                      {LocaleCodeEnum.Ru, "Защитить ваш онлайн деятельности и ваших активных данных"}
                                  }
                              },
                              {
                                  "PrivacyGuardHelpView",
                                  new Dictionary<LocaleCodeEnum, string>()
                                  {
                                      {LocaleCodeEnum.En, "Your everyday computer activities can reveal more about you than you might  imagine. The web sites you visit and programs you run can store sensitive  information like the software you use, your connection settings, your  login details and your personal preferences." +
                                                          "Protecting your privacy - both online and on your computer - is a  critical step in keeping your identity secure. You can analyze the  current state of your PC and its level of privacy protection with  Clean My Privacy Guard."},
                                      {LocaleCodeEnum.Fr, "Vos activités informatiques quotidiennes peuvent révéler beaucoup  sur vous-même que ce vous pensez. Les sites web que vous visitez et les  programmes que vous utilisez peuvent stocker des informations sensibles  telles que les logiciels que vous utilisez, vos paramètres de  connexions, vos identifiants des mots de passe vos préférences  personnelles."+
                                                          "Protéger votre vie privée signifie protéger en ligne mais aussi sur votre ordinateur."+
                                                          "Vérifier le niveau actuel de sécurité sur votre PC et Clean My Privacy Guard."},
                                      {LocaleCodeEnum.It, "Le vostre attività informatiche quotidiane possono rivelare molto più  di voi stessi di quanto possiate pensare. I siti su internet che visitate e i  programmi che usate possono memorizzare informazioni sensibili quali i  software che usate, le impostazioni di connessioni, il vostro login e le  vostre preferenze personali."+
                                                          " Proteggere la vostra privacy - sia online che sul vostro computer - è una fase critica nel mantenere la vostra identità al sicuro. Potete analizzare lo stato attuale del vostro PC e il suo livello di protezione della privacy con Clean My Privacy Guard."},
                                      {LocaleCodeEnum.De, "Online-Tätigkeiten: Sie surfen im Internet und laden die neueste Software runter, welche Einstellungen " +
                                                          "haben Sie verwendet, was für Vorgaben haben Sie eingegeben? Einige Informationen (Browser-Einstellungen " +
                                                          "Login-Passwörtern, Cookies) müssen geschützt werden. Sie können erfahren, wie das geht, indem Sie Ihr PC mit " +
                                                          "Clean MyPC scannen lassen und dabei den Schutz Ihrer Privatsphäre hinzufügen."},
                                      {LocaleCodeEnum.Es, "Su uso cotidiano del computador puede revelar más acerca de usted que lo que usted se puede imaginar." +
                                                          "Los sitios web que usted visita y los programas que ejecuta por lo general almacenan información sensible como los programas que usted utiliza, ajustes de conexión," +
                                                          "información de conexión y preferencias personales. La protección de su privacidad -en línea y en su computador- es una medida crítica a tomar en el camino de mantener su identidad segura.Usted puede analizar el actual estado de su PC y su nivel de protección de privacidad con  Clean My Privacy Guard."},
                                      {LocaleCodeEnum.Ru, "Все действия, которые вы делаете в компьютере, могут показать личную информацию и больше, чем вы можете себе представить."+
                                                            "Любой веб-сайт запоминает предыдущие посещения, программы сохраняют настройки, даты о последних действиях." +
                                                            "Помимо этого хранятся важные файлы cookie."+
                                                            "Защита информации как в сети, так и на вашем компьютере, является критически важным шагом в обеспечении безопасности вашего компьютера."+
                                                            "Просканируйте свой компьютер с Hijack This для анализа текущего состояния и уровня конфиденциальности защиты."}
                                  }
                              },
                              {
                                  "PrivacyDataHeader",
                                  new Dictionary<LocaleCodeEnum, string>()
                                  {
                                      {LocaleCodeEnum.En, "Data"},
                                      {LocaleCodeEnum.Fr, "Data"},
                                      {LocaleCodeEnum.It, "Data"},
                                      {LocaleCodeEnum.De, "Data"},
                                      {LocaleCodeEnum.Es, "Data"},
                                      {LocaleCodeEnum.Ru, "Data"}
                                  }
                              }
                          };
            #endregion
        }
        
        #region Localizable Strings

        /// <summary>
        /// This is the only localizable property backed by a field and a notifying setter. A title
        /// changed after binding can therefore reach the view, while the auto-properties below rely
        /// on being set before they are read. When XmlSerializer reads a WindowTitle element it
        /// goes through this setter, so loading XML also raises the notification.
        /// </summary>
        public string WindowTitle
        {
            // Returns whatever the last set stored, which is null if nothing has been assigned and
            // no WindowTitle element was loaded.
            get { return _windowTitle; }
            set
            {
                // The field is written before RaisePropertyChanged so that a handler reading
                // WindowTitle sees the new value. The literal must match the property name
                // exactly; if the property is renamed and the literal is not, the notification
                // names a property nothing binds to. There is no equality check, so assigning the
                // same value again still notifies.
                _windowTitle = value;RaisePropertyChanged("WindowTitle");
            }
        }
        
        //Shell Window
        public string Preferences { get; set; }
        /// <summary>
        /// Like every public get/set string below, this maps to an XML element with the same
        /// case-sensitive name. After a rename, files written under the old name no longer match.
        /// XmlSerializer skips unknown elements by default instead of failing, so the renamed
        /// property silently stays null. A property left null is omitted when written, and a round
        /// trip keeps it null.
        /// </summary>
        public string Help { get; set; }
        public string HelpTitle { get; set; }
        public string Ok { get; set; }
        public string Cancel { get; set; }
        public string Yes { get; set; }
        public string No { get; set; }
        public string Continue { get; set; }
        public string Skip { get; set; }
        public string Success { get; set; }
        public string Never { get; set; }
        public string Empty { get; set; }
        public string TweetResult { get; set; }
        public string ShellMenuCU { get; set; }
        public string ShellMenuQE { get; set; }
        public string ShellMenuRecycle { get; set; }

        //Universal
        public string CleanerNotYetScanned { get; set; }
        /// <summary>
        /// The Cleaner-prefixed strings are plain auto-properties. Nothing in this class announces
        /// a change to them, so a value replaced after a view has read it is not pushed out by this
        /// class.
        /// </summary>
        public string CleanerClickRefreshToScan { get; set; }
        public string CleanerAllFilesAreUpToDate { get; set; }
        public string CleanerThereIsNothingToClean { get; set; }
        public string CleanerStopedReviewedFilesAreUpToDate { get; set; }
        public string CleanerToFinishContinue { get; set; }
        public string CleanerScanText { get; set; }
        public string CleanerCleanText { get; set; }
        public string Utilities { get; set; }
        public string ShowDetails { get; set; }
        
        /// <summary>
        /// QuickEraseLevel1, QuickEraseLevel2 and QuickEraseLevel3 are three separate scalar
        /// properties rather than a list, so each has its own XML element. A fourth level needs a
        /// new property and a new element, unlike the List&lt;string&gt; members further down,
        /// which grow by adding child items in the file.
        /// </summary>
        public string QuickErase { get; set; }
        public string QuickEraseDescription { get; set; }
        public string QuickEraseHelpView { get; set; }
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

        /// <summary>
        /// FullUninstall and several groups after it follow a pattern of name, Description and
        /// HelpView strings. The pattern exists only in the names: nothing in this class links the
        /// three, and each can be present or missing in the XML on its own.
        /// </summary>
        public string FullUninstall { get; set; }
        public string FullUninstallDescription { get; set; }
        public string FullUninstallHelpView { get; set; }
        public string FullUninstallPrivateUIElementText { get; set; }
        public string FullUninstallBeginType { get; set; }

        /// <summary>
        /// RegistryHaveBeenFixed and RegistryHasBeenFixed are two independent strings, as are
        /// RegistryClean and RegistryCleanup. Nothing here selects between them by a count or
        /// state; each is just stored.
        /// </summary>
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

        public string AutorunServices { get; set; }
        public string AutorunServicesDescription { get; set; }
        public string AutorunServicesHelpView { get; set; }
        /// <summary>
        /// The PrivateUIElementText strings in this group and the ones beside it are ordinary
        /// string elements; the suffix has no effect on serialization.
        /// </summary>
        public string AutorunServicesPrivateUIElementText { get; set; }

        public string ExtensionManager { get; set; }
        public string ExtensionManagerDescription { get; set; }
        public string ExtensionManagerHelpView { get; set; }
        public string ExtensionManagerPrivateUIElementText { get; set; }

        public string Secure { get; set; }

        public string Wise { get; set; }
        public string WiseUninstaller { get; set; }

        /// <summary>
        /// Most of these description strings have a short-label partner declared later, such as
        /// CacheDescription with Cache, or ApplicationCacheDescription with ApplicationCache. Each
        /// member of a pair is stored and serialized separately, so filling one in the XML leaves
        /// its partner null.
        /// </summary>
        public string CacheDescription { get; set; }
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

        public string Automatic { get; set; }

        //Device
        public string DeviceCleanup { get; set; }

        //Trash
        public string RecycleCleanup { get; set; }

        /// <summary>
        /// AutomaticCleanup here and AutomaticDeviceCleanup and AutomaticTrashCleanup further down
        /// are distinct elements. Supplying one in the XML leaves the others null.
        /// </summary>
        public string AutomaticCleanup { get; set; }
        public string YourRecycleIsClean { get; set; }

        public string CleanMyPCHasCleanedPleaseObtainLicense { get; set; }
        public string CouldNotCleanSizeExceedsDemo { get; set; }
        public string YourDeviceIsClean { get; set; }
        public string YourDeviceIsCleanItems { get; set; }

        //WizeUninstaller
        public string WiseUninstallerDescription { get; set; }
        public string FirstYouRun { get; set; }
        public string SecondWiseUninstallerFinds { get; set; }
        public string WUWaitingForProcess { get; set; }
        public string ToRunStandard { get; set; }
        public string WasRemoved { get; set; }
        public string WereRemoved { get; set; }
        public string AppUninstalled { get; set; }

        /// <summary>
        /// StartScan, StartScanNow, StartNewScan, StartNewScanRegistry and StartScanRegistry share
        /// wording but are unrelated fields. Changing the text of one does not affect the rest.
        /// </summary>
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

        //added for dashboard
        public string SpecialOfferTitle { get; set; }
        /// <summary>
        /// SpecialOfferText1, SpecialOfferDiscount and SpecialOfferText2 are kept as three pieces.
        /// This class does not join them into one sentence, so their order in any display is
        /// decided wherever they are read.
        /// </summary>
        public string SpecialOfferText1 { get; set; }
        public string SpecialOfferDiscount { get; set; }
        public string SpecialOfferText2 { get; set; }
        public string TweetsByOurCustomers { get; set; }
        public string TweetsSaid { get; set; }
        public string SafeToClean { get; set; }
        public string PersonalDataNeverDeleted { get; set; }
        public string StartScanRegistry { get; set; }
        public string CleanRegistry { get; set; }
        public string Finish { get; set; }

        /// <summary>
        /// Data is a plain string with no tie to the HardLocales entry keyed PrivacyDataHeader. In
        /// that entry all six locales map to the same word, Data.
        /// </summary>
        public string Data { get; set; }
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

        /// <summary>
        /// Enable, Disable, Enabled and Disabled are four independent strings. This class holds no
        /// on/off state that would pick one of them.
        /// </summary>
        public string Enable { get; set; }
        public string Disable { get; set; }
        public string Enabled { get; set; }
        public string Disabled { get; set; }
        public string ProgramName { get; set; }
        public string PathToProgram { get; set; }
        public string Manufacturer { get; set; }
        public string ManufacturerUnknown { get; set; }
        public string Publisher { get; set; }
        public string Version { get; set; }
        public string UnknownFemale { get; set; }
        public string Uninstall { get; set; }
        public string CleanLeftovers { get; set; }
        public string Uninstalled { get; set; }
        public string UninstallDisabled { get; set; }
        public string AutorunChangingDisabled { get; set; }
        public string InstallDate { get; set; }
        /// <summary>
        /// Inside this class the simple name Path in an expression resolves to this string
        /// property. Code added here that needs a static type named Path must use its full
        /// qualified name, and even then System itself is shadowed; see the System property below.
        /// </summary>
        public string Path { get; set; }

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
        /// <summary>
        /// Erase, Erasing and EraseNow are separate fields; only EraseNow also has a HardLocales
        /// entry.
        /// </summary>
        public string Erasing { get; set; }

        public string MyComputer { get; set; }

        //CAHCE AND LOGS
        public string CacheLogs { get; set; }
        public string CacheLogsDescription { get; set; }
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
        /// <summary>
        /// ThereIsNothing and CleanerThereIsNothingToClean above are distinct elements with no
        /// shared value.
        /// </summary>
        public string ThereIsNothing { get; set; }
        public string HelpFiles { get; set; }
        public string HelpFilesDescription { get; set; }
        public string HelpFilesHelpView { get; set; }
        public string Languages { get; set; }
        public string LanguagesDescription { get; set; }
        public string LanguagesHelpView { get; set; }

        public string SystemJunk { get; set; }
        public string SystemJunkDescription { get; set; }
        public string SystemJunkHelpView { get; set; }
        public string SystemRestoreData { get; set; }
        public string RestorePoints { get; set; }
        public string ProgramFiles { get; set; }

        public string YouCanClean500 { get; set; }

        public string Found { get; set; }
        public string Selected { get; set; }
        public string Ignoring { get; set; }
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

        /// <summary>
        /// Error and Errors are a singular and plural pair stored separately. RegError and
        /// RegErrors below form another pair. No code here chooses a form from a number.
        /// </summary>
        public string Error { get; set; }
        public string Errors { get; set; }

        //Users control
        public string UnknownLanguage { get; set; }
        public string Close { get; set; }

        //Crash Report
        public string LoadingControlErrorText { get; set; }
        
        /// <summary>
        /// Inside this class the simple name System in an expression binds to this string property,
        /// not to the namespace. A call written as System.X(...) in code added here fails to
        /// compile and needs global::System. Type positions are unaffected, because name lookup for
        /// a type skips properties, and the using directives above sit outside the class.
        /// </summary>
        public string System { get; set; }
        /// <summary>
        /// In a type position such as catch (Exception) the name still means System.Exception,
        /// because type lookup ignores properties. In an expression inside this class, Exception
        /// refers to this string.
        /// </summary>
        public string Exception { get; set; }
        public string Comments { get; set; }
        public string CommentsDescription { get; set; }
        public string Logs { get; set; }
        /// <summary>
        /// EmailAdress and EmailAdressDescription keep their spelling as the XML element names, so
        /// files must use the same spelling for the values to load.
        /// </summary>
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
        
        /// <summary>
        /// XmlArray names the wrapping element, and each item is written as a string child, the
        /// serializer's default item name for string. Items are read back in document order. There
        /// is no initializer, so the list is null when the wrapping element is missing. Code that
        /// indexes the list gets ArgumentOutOfRangeException if the file supplies fewer items than
        /// it expects.
        /// </summary>
        [XmlArray("TimeLeftStrings")]
        public List<string> TimeLeftStrings { get; set; }

        /// <summary>
        /// The XmlArray name equals the property name and so matches the default. It still pins the
        /// element name if the property is renamed, keeping existing files readable.
        /// </summary>
        [XmlArray("ActivationErrors")]
        public List<string> ActivationErrors { get; set; }
        
        //New
        public string ActivationError1 { get; set; }
        /// <summary>
        /// ActivationError1 to ActivationError5 are five scalars held apart from the
        /// ActivationErrors list above. The list and the five strings are filled independently, so
        /// loading only one form leaves the other null.
        /// </summary>
        public string ActivationError2 { get; set; }
        public string ActivationError3 { get; set; }
        public string ActivationError4 { get; set; }
        public string ActivationError5 { get; set; }
        //controls
        public string Checking { get; set; }
        /// <summary>
        /// Each scanning string here has a cleaning counterpart: InProgress, Paused and Complete.
        /// That makes six separate fields, and this class keeps no current-state value that chooses
        /// among them.
        /// </summary>
        public string ScanningInProgress { get; set; }
        public string CleaningInProgress { get; set; }
        public string PleaseWait { get; set; }
        public string ScanningPaused { get; set; }
        public string CleaningPaused { get; set; }
        public string ScanningComplete { get; set; }
        public string CleaningComplete { get; set; }
        public string YouCanStillClean { get; set; }
        public string AfterYouActivate { get; set; }
        //Dashboard
        public string DashboardDescription { get; set; }

        //Slider
        public string WelcomeTo { get; set; }
        public string WelcomeWithExclamation { get; set; }
        public string WelcomeSliderDescription { get; set; }
        /// <summary>
        /// ScanCompleteSliderText and CleanCompleteSliderText are stored whole. Any figure shown
        /// with them, such as space recovered, is not held in this class.
        /// </summary>
        public string ScanCompleteSliderText { get; set; }
        public string CleanCompleteSliderText { get; set; }
        public string TotalSpaceRecovered { get; set; }
        public string DoneWithExclamation { get; set; }

        public string HelpBuildThePurityOfThisPC { get; set; }
        /// <summary>
        /// LastScanDate, LastTimeCleaned, RegistredSince and LastUpdated are strings, not DateTime
        /// values. No date is stored or formatted in this class.
        /// </summary>
        public string LastScanDate { get; set; }
        public string LastTimeCleaned { get; set; }
        public string TotalCleaned { get; set; }
        public string RegistredSince { get; set; }
        public string LastUpdated { get; set; }
        public string DashboardScanningStateTitle { get; set; }
        public string DashboardCleaningStateTitle { get; set; }

        /// <summary>
        /// BaloonText and BaloonTitle keep this spelling as XML element names.
        /// </summary>
        public string BaloonText { get; set; }
        public string BaloonTitle { get; set; }
        public string StartFullScan { get; set; }

        public string YouHaveAlreadyCleanedFree { get; set; }
        public string ActivateYourVersionToCleanMore { get; set; }
        //Activation Window

        //Top
        public string Activation { get; set; }
        public string ActivationTitle { get; set; }

        //img1
        public string AWactImgText1_p1 { get; set; }
        /// <summary>
        /// Each image caption is split into _p1 and _p2 halves, four pairs numbered 1 to 4, so the
        /// XML carries eight elements for them. AWSuccessfull_p1 and AWSuccessfull_p2 below follow
        /// the same split.
        /// </summary>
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

        /// <summary>
        /// Activate and Activating are separate strings; no activation state is kept here that
        /// would switch between them.
        /// </summary>
        public string Activate { get; set; }
        public string Activating { get; set; }
        public string BuyLicense { get; set; }
        public string TryAgain { get; set; }

        public string AWActivationNumber { get; set; }
        public string AWEnterRegCode { get; set; }
        public string AWEnterRegCodeText { get; set; }
        /// <summary>
        /// AWDoNotHaveLicenseLey keeps this spelling as its XML element name.
        /// </summary>
        public string AWDoNotHaveLicenseLey { get; set; }
        public string AWDoGetOneInStore { get; set; }
        public string AWCongratulations { get; set; }
        public string ErrorSerialNumber { get; set; }
        public string RegisteredVersion { get; set; }
        public string RegisteredTrialVersion { get; set; }
        public string UnregisteredVersion { get; set; }
        public string NotRegistered { get; set; }
        public string ToActivateViaPhone { get; set; }
        public string ConfirmationNumber { get; set; }
        public string FName { get; set; }
        //Info About Window
        public string OfflineActLabel { get; set; }

        public string HWMiddleSectionTitle { get; set; }
        public string HWBottomSectionTitle { get; set; }
        public string HWLicenseKey { get; set; }
        public string HWUserIsNotActivated { get; set; }
        //right top section
        public string HWContactUs { get; set; }
        public string HWSupportCenter { get; set; }
        public string HWSendReport { get; set; }
        public string HWVersion { get; set; }
        public string HWDBVersion { get; set; }

        //tabs
        public string HWTabHeaderAbout { get; set; }
        public string HWTabHeaderLicenseAgreement { get; set; }

        /// <summary>
        /// ExpireTomorrow and ExpireOn are single strings. This class stores no expiry date to go
        /// with them.
        /// </summary>
        public string ExpireTomorrow { get; set; }
        public string ExpireOn { get; set; }
        /// <summary>
        /// ExpireMonths, ExpireDays and ExpireHours are three independent lists. Nothing here
        /// requires them to have the same length or any set count, and each is null when its
        /// element is absent.
        /// </summary>
        [XmlArray("ExpireMonths")]
        public List<string> ExpireMonths { get; set; }

        [XmlArray("ExpireDays")]
        public List<string> ExpireDays { get; set; }

        [XmlArray("ExpireHours")]
        public List<string> ExpireHours { get; set; }

        /// <summary>
        /// The license-period texts are eight numbered scalars, 1 to 8, unlike the list-valued
        /// Expire members above. A ninth period needs a new property and element.
        /// </summary>
        public string HWTabLicensePeriod1 { get; set; }
        public string HWTabLicensePeriod2 { get; set; }
        public string HWTabLicensePeriod3 { get; set; }
        public string HWTabLicensePeriod4 { get; set; }
        public string HWTabLicensePeriod5 { get; set; }
        public string HWTabLicensePeriod6 { get; set; }
        public string HWTabLicensePeriod7 { get; set; }
        public string HWTabLicensePeriod8 { get; set; }
        public string HWTabLicenseAgreementTopText { get; set; }
        /// <summary>
        /// Long text such as the agreement body is still a single string element. XmlSerializer
        /// escapes characters like &lt; and &amp; when writing and restores them when reading.
        /// </summary>
        public string HWTabLicenseAgreementText { get; set; }
        //Prefs
        public string PWTabHeaderGeneral { get; set; }
        public string PWTabHeaderLanguages { get; set; }
        public string PWTabHeaderPrivacyAndUpdates { get; set; }
        public string PWTabHeaderAppearance { get; set; }
        public string PWTabHeaderReminders { get; set; }
        public string PWTabLanguagesTitle { get; set; }
        public string PWTabGeneralInterfaceLang { get; set; }
        /// <summary>
        /// PWTabGeneralChB1 to PWTabGeneralChB4 and PWTabGeneralText1 to PWTabGeneralText4 are
        /// numbered in parallel. Nothing in this class pairs ChB n with Text n; each is its own
        /// element.
        /// </summary>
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

        public string UpdateCaption { get; set; }
        public string ISAvailable { get; set; }
        public string ReleaseNotes { get; set; }
        public string SkipThisVersion { get; set; }
        public string RemindMeLater { get; set; }
        /// <summary>
        /// RemindMeIn and RemindMeIn1 to RemindMeIn4 are five scalars, not a list. Their order is
        /// carried only by the numbers in their names.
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

        /// <summary>
        /// The BlackList strings are labels only. The black list and the gray list named in other
        /// properties are not stored here.
        /// </summary>
        public string BlackList { get; set; }
        public string BlackListDescription { get; set; }
        public string BlackListYouCanAddApp { get; set; }
        public string BlackListSelectApp { get; set; }
        public string BlackListSelectAppChB { get; set; }
        public string BlackListSelectFilesType { get; set; }
        public string BlackListSelectFilesTypeChB { get; set; }

        public string Purchase { get; set; }
        public string PurchaseNow { get; set; }
        public string UseDemo { get; set; }
        //end New
        public string PurchaseNewLicense { get; set; }
        public string GetNewLicense { get; set; }

        //messages
        public string ShowMessageForIgnoreList { get; set; }
        // you can fix etc
        public string YouCanFix { get; set; }
        public string InDemoVersionOfCleanMyPC { get; set; }
        public string CopyIsNotRegistered { get; set; }
        public string IsNotYetRegistered { get; set; }
        public string FeatureIsNotAvailable { get; set; }
        public string AreYouShure { get; set; }
        public string PleaseUncheckBeforeClean { get; set; }
        public string PleaseUncheckBeforeFix { get; set; }
        public string DemoVersionLimitIsOver { get; set; }
        /// <summary>
        /// DemoVersionLimitIsOver, DemoVersionLimitIsOverMB and DemoVersionLimitIsOverErrors are
        /// three variants stored separately. Nothing here picks one by what was limited.
        /// </summary>
        public string DemoVersionLimitIsOverMB { get; set; }
        public string DemoVersionLimitIsOverErrors { get; set; }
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
        //Updater fails
        public string UpdateErrorVerifyFailed { get; set; }
        /// <summary>
        /// These updater messages are separate from the Errors_ strings in the Updater region
        /// further down. Both sets load independently, so a text changed in one set does not change
        /// the other.
        /// </summary>
        public string DowngradeIsNotAllowed { get; set; }
        public string ProgramWasUpdated { get; set; }
        public string DBWasUpdated { get; set; }
        public string YouAreUsingThelastVersion { get; set; }
        public string UpdateErrorCouldNotReplaceFile { get; set; }

        //Trash Cleanup
        public string AutomaticDeviceCleanup { get; set; }
        public string AutomaticTrashCleanup { get; set; }
        //fails
        public string ThereIsNoInternet { get; set; }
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
        /// <summary>
        /// CantUpdateNoInternet, ThereIsNoInternet, Error_Internet and
        /// Errors_NoInternetConnectionError are all separate no-connection strings. Editing one
        /// leaves the others as they were in the file.
        /// </summary>
        public string CantUpdateNoInternet { get; set; }
        public string CantUpdateNoConnectionToServer { get; set; }
        public string CantUpdateCantParseResponse { get; set; }

        public string CouldNotEnableHibernation { get; set; }

        //tooltips
        public string ToolTipRefresh { get; set; }
        public string ToolTipHelpView { get; set; }

        //CleanUpAssist
        public string AboutUs { get; set; }
        public string CUATitle { get; set; }
        public string CUADescription { get; set; }
        /// <summary>
        /// CUAIncludeAnonymous and CUAAnonymousDescription are label texts only; no setting for the
        /// option is stored in this class.
        /// </summary>
        public string CUAIncludeAnonymous { get; set; }
        public string CUAAnonymousDescription { get; set; }
        public string CUAAnonymousInfoTitle { get; set; }
        public string CUADontCheck { get; set; }
        public string CUACheckAutomatically { get; set; }

        //ForceQuit
        public string FQTitle { get; set; }
        public string FQDescription { get; set; }
        public string FQForceAll { get; set; }

        //Startup Window
        public string WelcomeScreenTitle { get; set; }
        public string LabelWelcomeTitle { get; set; }
        public string LabelWelcomeSteps { get; set; }
        public string LabelScanPc { get; set; }
        public string LabelScanPcFirstText { get; set; }
        public string LabelCleanPc { get; set; }
        public string LabelCleanPcFirstText { get; set; }
        public string LabelShareExperience { get; set; }
        public string TextShareExperienceFirst { get; set; }
        public string CheckBoxShowStartupTitle { get; set; }
        /// <summary>
        /// CheckBoxShowStartupTitle and CheckBoxShowWelcomeScreenStartupTitle are two separate
        /// labels. Neither holds the checkbox state.
        /// </summary>
        public string CheckBoxShowWelcomeScreenStartupTitle { get; set; }
        public string ColoredButtonGetStarted { get; set; }
        public string WelcomeTo2 { get; set; }
        /// <summary>
        /// Text1 to Text3 carry no section in their names. Their XML elements are simply Text1,
        /// Text2 and Text3, so their place after the startup strings is the only grouping.
        /// </summary>
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }

        public string WSAppDescription { get; set; }
        public string WSTextAfterCleanedMbsCount { get; set; }
        public string WSFullFreeTrial { get; set; }
        public string WSGetFreeTrialTitle { get; set; }
        public string WSStartFreeTrial { get; set; }
        public string WSAlternativesSeparator { get; set; }
        public string WSPurchaseTitle { get; set; }
        public string WSThankYouForActivatingTrial { get; set; }
        public string WSCanUseNoLimitsForSevenDays { get; set; }
        /// <summary>
        /// WSActivationErrors is a third error collection alongside ActivationErrors and
        /// ActivationError1 to ActivationError5. Each is filled from its own element.
        /// </summary>
        [XmlArray("WSActivationErrors")]
        public List<string> WSActivationErrors { get; set; }
        public string BottomText { get; set; }
        public string ActivateRightAway { get; set; }
        public string SkipThisStep { get; set; }
        public string StartYourFirstScan { get; set; }
        public string FoundZeroKb { get; set; }
        public string FoundZeroErrors { get; set; }
        public string FoundZeroApps { get; set; }

        public string Applications { get; set; }
        public string Scan { get; set; }
        public string Registry { get; set; }
        public string Cleaners { get; set; }

        //LAST SCAN STRINGS
        public string Yesterday { get; set; }
        /// <summary>
        /// The fixed phrases Yesterday, TwoDaysAgo, WeekAgo, OneMonthAgo, MoreThenOneMonthAgo and
        /// MoreThenYearAgo are scalars, while the three numbered forms are lists. Nothing here
        /// picks an entry from an elapsed time.
        /// </summary>
        public string TwoDaysAgo { get; set; }
        /// <summary>
        /// Item order is document order, so any code indexing this list depends on the XML listing
        /// its forms in a fixed sequence. If the file holds three string children, indices 0 to 2
        /// exist and index 3 throws ArgumentOutOfRangeException. Reordering the children changes
        /// which text each index returns.
        /// </summary>
        [XmlArray("NumberDaysAgo")]
        public List<string> NumberDaysAgo { get; set; }
        public string WeekAgo { get; set; }
        [XmlArray("NumberWeeksAgo")]
        public List<string> NumberWeeksAgo { get; set; }
        public string OneMonthAgo { get; set; }
        public string MoreThenOneMonthAgo { get; set; }
        /// <summary>
        /// MoreThenNumberMonthsAgo, like NumberWeeksAgo above, keeps its spelling in the XmlArray
        /// name, so files must match it exactly.
        /// </summary>
        [XmlArray("MoreThenNumberMonthsAgo")]
        public List<string> MoreThenNumberMonthsAgo { get; set; }
        public string MoreThenYearAgo { get; set; }
        /// <summary>
        /// Hours, Hour, Day, Days, Month, Months, Year and One are unit words stored as separate
        /// scalars. No pluralisation happens in this class.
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

        /// <summary>
        /// Seven popups share one shape, a question and three texts, written out as 28 separate
        /// properties. Adding a popup means adding four properties and four XML elements.
        /// </summary>
        public string HpopupQuestion { get; set; }
        public string HpopupText1 { get; set; }
        public string HpopupText2 { get; set; }
        public string HpopupText3 { get; set; }

        public string PGpopupQuestion { get; set; }
        public string PGpopupText1 { get; set; }
        public string PGpopupText2 { get; set; }
        public string PGpopupText3 { get; set; }

        public string SEpopupQuestion { get; set; }
        public string SEpopupText1 { get; set; }
        public string SEpopupText2 { get; set; }
        public string SEpopupText3 { get; set; }

        public string CUpopupQuestion { get; set; }
        public string CUpopupText1 { get; set; }
        public string CUpopupText2 { get; set; }
        public string CUpopupText3 { get; set; }

        public string RCpopupQuestion { get; set; }
        public string RCpopupText1 { get; set; }
        public string RCpopupText2 { get; set; }
        public string RCpopupText3 { get; set; }
 
        public string ApopupQuestion { get; set; }
        public string ApopupText1 { get; set; }
        public string ApopupText2 { get; set; }
        public string ApopupText3 { get; set; }

        public string GMpopupQuestion { get; set; }
        public string GMpopupText1 { get; set; }
        public string GMpopupText2 { get; set; }
        public string GMpopupText3 { get; set; }

        //Hibernation new
        public string CleanIssuesForFree { get; set; }
        /// <summary>
        /// CleanIssuesForFree, EraseNow, DropFilesHere and AnalyzingItems share their names with
        /// HardLocales keys. The constructor never copies table entries into them, so each stays
        /// null until set, whatever the table holds.
        /// </summary>
        public string EraseNow { get; set; }
        public string DropFilesHere { get; set; }
        public string AnalyzingItems { get; set; }

        //Hibernation
        public string Hibernation { get; set; }
        /// <summary>
        /// Hibernation, HibernationDescription and HibernationHelpView also have HardLocales
        /// entries. HibernationFileSize and the properties after it have none, so their only source
        /// is assignment or XML.
        /// </summary>
        public string HibernationDescription { get; set; }
        public string HibernationHelpView { get; set; }
        public string HibernationFileSize { get; set; }
        public string HibernationDisabled { get; set; }
        public string HibernationEnabledText { get; set; }
        public string HibernationDisabledText { get; set; }
        public string HibernationReclaim { get; set; }
        public string HibernationDisableFile { get; set; }
        public string HibernationEnableFile { get; set; }
        public string HibernationHelpLink { get; set; }

        //Priacy_Guard
        public string PrivacyGuard { get; set; }
        /// <summary>
        /// PrivacyGuard, PrivacyGuardDescription and PrivacyGuardHelpView match HardLocales keys by
        /// name but receive nothing from the table here.
        /// </summary>
        public string PrivacyGuardDescription { get; set; }
        public string PrivacyGuardHelpView { get; set; }

        /// <summary>
        /// PrivacyDataHeader is the last name with a HardLocales entry. PrivacySafetyHeader and the
        /// properties after it have no in-code fallback.
        /// </summary>
        public string PrivacyDataHeader { get; set; }
        public string PrivacySafetyHeader { get; set; }
        /// <summary>
        /// PrivacyPBInactive, PrivacyPBLow, PrivacyPBAverage and PrivacyPBSafe are four separate
        /// level labels. No level value is stored here.
        /// </summary>
        public string PrivacyPBInactive { get; set; }
        public string PrivacyPBLow { get; set; }
        public string PrivacyPBAverage { get; set; }
        public string PrivacyPBSafe { get; set; }
        public string PrivacyHistory { get; set; }
        public string PrivacyCache { get; set; }
        public string PrivacyAuthorization { get; set; }
        public string PrivacyCookies { get; set; }

        //Thanks Popup
        public string TWTitle { get; set; }
        public string TWAreYouSure { get; set; }
        public string TWContinueTrial { get; set; }
        public string TWContinueTrialLimitations { get; set; }
        public string TWTrialIsOver { get; set; }
        public string TWPleaseConsider { get; set; }
        /// <summary>
        /// TWYouCanUse and TWDaysLeft are lists read in document order and are null when their
        /// elements are absent. Nothing here ties their lengths together.
        /// </summary>
        [XmlArray("TWYouCanUse")]
        public List<string> TWYouCanUse { get; set; }

        [XmlArray("TWDaysLeft")]
        public List<string> TWDaysLeft { get; set; }

        public string TWAlreadyPurchase { get; set; }

        //Startup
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

        //LImit Window
        //Window
        public string LimitWindowRedLabel { get; set; }
        public string LimitWindowGreenLabel { get; set; }
        public string LimitWindowActivateAndClean { get; set; }
        public string LimitWindowSeeMore { get; set; }
        public string LimitWindowMP3 { get; set; }

        /// <summary>
        /// LimitWindowTitleText1 to LimitWindowTitleText5 are five numbered scalars, not a list;
        /// each is its own element.
        /// </summary>
        public string LimitWindowTitleText1 { get; set; }
        public string LimitWindowTitleText2 { get; set; }
        public string LimitWindowTitleText3 { get; set; }
        public string LimitWindowTitleText4 { get; set; }
        public string LimitWindowTitleText5 { get; set; }

        //Like
        public string LimitWindowLikeTitle { get; set; }
        public string LimitWindowLikeYouCanActivate { get; set; }
        public string LimitWindowLikeForever { get; set; }
        public string LimitWindowLikeHowIt { get; set; }
        public string LimitWindowLikeDescription { get; set; }
        public string LimitWindowLikeButtonContent { get; set; }
        public string LimitWindowLikeBottomText { get; set; }

        #region Feedback report
        /// <summary>
        /// The _FeedbackTypes suffix groups five type labels as separate strings. No enum or
        /// mapping connects them in this class.
        /// </summary>
        public string BugReport_FeedbackTypes { get; set; }
        public string CrashReport_FeedbackTypes { get; set; }
        public string Exception_FeedbackTypes { get; set; }
        public string Feedback_FeedbackTypes { get; set; }
        public string SupportRequest_FeedbackTypes { get; set; }

        /// <summary>
        /// TabViewItemLabel_Preferences and TabViewItemLabel_Exception are distinct from the
        /// Preferences and Exception properties above, and each has its own element.
        /// </summary>
        public string TabViewItemLabel_System { get; set; }
        public string TabViewItemLabel_Console { get; set; }
        public string TabViewItemLabel_Preferences { get; set; }
        public string TabViewItemLabel_Exception { get; set; }

        /// <summary>
        /// ButtonTitle_OK, ButtonTitle_Cancel, ButtonTitle_Continue and ButtonTitle_TryAgain repeat
        /// the wording of Ok, Cancel, Continue and TryAgain but are separate properties.
        /// Translating one leaves the other untouched.
        /// </summary>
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

        public string Error_FileIssue_Large { get; set; }
        public string Error_FileIssue_Deleted { get; set; }
        public string Error_Internet { get; set; }
        public string Error_InternetYesNo { get; set; }
        public string Error_Restored { get; set; }
        #endregion

        #region Updater

        /// <summary>
        /// WindowTitle_Updates is a plain auto-property. Unlike WindowTitle, its setter raises no
        /// change notification.
        /// </summary>
        public string WindowTitle_Updates { get; set; }

        public string ButtonTitle_Close { get; set; }
        public string ButtonTitle_SkipThisVersion { get; set; }
        public string ButtonTitle_RemindMeLater { get; set; }
        public string ButtonTitle_InstallUpdate { get; set; }
        public string ButtonTitle_MoreInfo { get; set; }

        /// <summary>
        /// LatestVersionState_YouHaveLateste keeps this spelling as its XML element name.
        /// </summary>
        public string LatestVersionState_YouHaveLateste { get; set; }
        public string CheckUpdates_MainText { get; set; }

        public string ReleaseNotes_NewVersion { get; set; }
        public string ReleaseNotes_Description { get; set; }
        public string ReleaseNotes_Label { get; set; }
        public string ReleaseNotes_Downloading { get; set; }
        public string ReleaseNotes_AutoCheck { get; set; }
        public string Errors_DownloadError { get; set; }
        public string Errors_DownloadValidationError { get; set; }
        public string Errors_CheckError { get; set; }
        public string Errors_NoInternetConnectionError { get; set; }
        public string Errors_GuestPermissions { get; set; }
        public string Errors_CouldNotRunUpdate { get; set; }

        #endregion

        #region Forse logout
        /// <summary>
        /// The labels of #region blocks are ignored by the build and add no grouping to the XML.
        /// These titles serialize as top-level elements like the rest.
        /// </summary>
        public string FeedBackTitle { get; set; }
        public string FeedBackTitleDescription { get; set; }
        public string CrashTitle { get; set; }
        public string CrashTitleDescription { get; set; }
        public string FeedBackDescriptionTitle { get; set; }
        public string CrashDescriptionTitle { get; set; }
        #endregion

        //Menu Controls
        public string StartUsing { get; set; }
        public string ErrorOffline { get; set; }
        public string ExpiresDeactivate { get; set; }
        public string UserNameDeactivate { get; set; }
        public string DeactivateLicense { get; set; }
        /// <summary>
        /// LicenseNever and Never are separate strings, and so are ExpiresDeactivate and the Expire
        /// strings above.
        /// </summary>
        public string LicenseNever { get; set; }
        public string YouLogged { get; set; } 
        
        //Social btn
        public string Copyright { get; set; }
        /// <summary>
        /// Tweet, FollowTweet and TweetResult are three independent elements with no shared value.
        /// </summary>
        public string Tweet { get; set; }
        public string FollowTweet { get; set; }
        public string Share { get; set; }
        public string Like { get; set; }

        #endregion
    }
}
