/*
 * Declares the full set of user-facing texts for one interface language as read-write properties:
 * single strings, lists that hold several texts under one name, and one nested dictionary of texts
 * per locale. Code that holds an ILanguage reads whichever property it needs, and whatever builds
 * an implementation assigns every setter. Changing language means handing out a different instance
 * or reassigning its properties. The interface declares no methods and no change notification, so
 * it fixes no order of calls and gives readers no signal when a value changes. Adding a member
 * here forces every implementing class to add it as well.
 */
using System.Collections.Generic;

namespace Alvario.Infrastructure.Language 
{
    /// <summary>
    /// Every member has both get and set, so an implementing class must expose a public getter and
    /// a public setter for each one. A get-only implementation does not compile against this
    /// interface. The group comments inside the body only arrange the members visually; the
    /// compiler ignores them, and members can be reordered without effect.
    /// </summary>
    public interface ILanguage
    {
        /// <summary>
        /// Lookup takes two steps: a string key selects an inner dictionary, then a LocaleCodeEnum
        /// value selects the text. With the Dictionary indexer, a missing key at either step throws
        /// KeyNotFoundException, so code that cannot be sure both keys exist should call
        /// TryGetValue at each level. Because the setter takes a whole dictionary, assigning it
        /// replaces every key at once rather than merging with what was there.
        /// </summary>
        Dictionary<string, Dictionary<LocaleCodeEnum, string>> HardLocales { get; set; } 
        //Shell window
        string WindowTitle { get; set; }
        /// <summary>
        /// Each shell-window text is its own property, and nothing links them. Setting Ok does not
        /// change ButtonTitle_OK further down, so an implementation that leaves one of the pair
        /// unset shows a different value wherever the other is read.
        /// </summary>
        string Preferences { get; set; }
        string Help { get; set; }
        string HelpTitle { get; set; }
        string Ok { get; set; }
        string Cancel { get; set; }
        string Yes { get; set; }
        string No { get; set; }
        string Continue { get; set; }
        string Skip { get; set; }
        string Success { get; set; }
        string Never { get; set; }
        string Empty { get; set; }
        string TweetResult { get; set; }

        //Tab bar menu
        string ShellMenuCU { get; set; }
        /// <summary>
        /// The tab bar has three entries here, one property per tab. A new tab needs a new member,
        /// and therefore a change to every implementing class.
        /// </summary>
        string ShellMenuQE { get; set; }
        string ShellMenuRecycle { get; set; }

        //Cleaner CU
        string CleanerNotYetScanned { get; set; }
        string CleanerClickRefreshToScan { get; set; }
        string CleanerAllFilesAreUpToDate { get; set; }
        string CleanerThereIsNothingToClean { get; set; }
        /// <summary>
        /// Keep the member names exactly as spelled, here and elsewhere in the interface. Renaming
        /// one is a breaking change for every implementing class and every caller that reads it.
        /// </summary>
        string CleanerStopedReviewedFilesAreUpToDate { get; set; }
        string CleanerToFinishContinue { get; set; }
        string CleanerScanText { get; set; }
        string CleanerCleanText { get; set; }
        string Utilities { get; set; }
        string ShowDetails { get; set; }

        //Cleaner QE
        string QuickErase { get; set; }
        string QuickEraseDescription { get; set; }
        string QuickEraseHelpView { get; set; }
        string QuickEraseLevel { get; set; }
        /// <summary>
        /// The erase levels are three fixed properties, not a list. Supporting a fourth level means
        /// adding QuickEraseLevel4 to the interface and to every implementation, and callers must
        /// pick the property themselves.
        /// </summary>
        string QuickEraseLevel1 { get; set; }
        string QuickEraseLevel2 { get; set; }
        string QuickEraseLevel3 { get; set; }
        string QuickEraseClearList { get; set; }
        string QuickEraseAddFile { get; set; }
        string QuickEraseAddFolder { get; set; }
        string QuickEraseOr { get; set; }
        string QuickEraseDashLabel1 { get; set; }
        string QuickEraseDashLink { get; set; }
        string QuickEraseContextWindowText { get; set; }
        string EmptyRecycleBin { get; set; }
        string QuickEraseTrashContextWindowText { get; set; }
        /// <summary>
        /// The HV members are separate strings for one view. Their order in the interface has no
        /// effect on how they are displayed.
        /// </summary>
        string QuickEraseHVTitle { get; set; }
        string QuickEraseHVSelectFiles { get; set; }
        string QuickEraseHVRightClick { get; set; }
        string QuickEraseHVSelectFilesDrag { get; set; }
        string FullUninstall { get; set; }
        string FullUninstallDescription { get; set; }
        string FullUninstallHelpView { get; set; }
        string FullUninstallPrivateUIElementText { get; set; }
        string FullUninstallBeginType { get; set; }
        string RegistryClean { get; set; }
        string RegistryCleanup { get; set; }
        string RegistryCleaned { get; set; }
        string RegistryIsClean { get; set; }
        string RegistryCleanDescription { get; set; }
        string RegistryCleanHelpView { get; set; }
        string RegistryCleanWhy { get; set; }
        string RegistryCleanNoErrors { get; set; }
        string RegistryCleanErrorsFixed { get; set; }
        string RegistryCleanTotalErrorsFixed { get; set; }
        string RegistryCleanScannesRuned { get; set; }
        string StartNewScanRegistry { get; set; }
        /// <summary>
        /// RegistryHaveBeenFixed and RegistryHasBeenFixed are independent properties. The interface
        /// does not choose between them, so the calling code decides which one to read, and both
        /// need a value.
        /// </summary>
        string RegistryHaveBeenFixed { get; set; }
        string RegistryHasBeenFixed { get; set; }
        string RegistryFirstRun { get; set; }
        string AutorunServices { get; set; }
        string AutorunServicesDescription { get; set; }
        string AutorunServicesHelpView { get; set; }
        string AutorunServicesPrivateUIElementText { get; set; }
        string ExtensionManager { get; set; }
        string ExtensionManagerDescription { get; set; }
        string ExtensionManagerHelpView { get; set; }
        string ExtensionManagerPrivateUIElementText { get; set; }
        string Secure { get; set; }
        string Wise { get; set; }
        string WiseUninstaller { get; set; }
        string CacheDescription { get; set; }
        string ApplicationCacheDescription { get; set; }
        string BrowserCacheDescription { get; set; }
        string WindowsCacheDescription { get; set; }
        /// <summary>
        /// The description texts come in pairs with the title properties declared further down,
        /// such as LogFiles and UserLogs. The interface does not pair them, so a new category needs
        /// both members added on its own.
        /// </summary>
        string LogFilesDescription { get; set; }
        string SysLogsDescription { get; set; }
        string UserLogsDescription { get; set; }
        string SystemRestoreDataDescription { get; set; }
        string RecycleDescription { get; set; }
        string PluginsDescription { get; set; }
        string GadgetsDescription { get; set; }
        string UnusedProgramsDescription { get; set; }
        string Automatic { get; set; }
        string DeviceCleanup { get; set; }
        string RecycleCleanup { get; set; }
        string AutomaticCleanup { get; set; }
        string YourRecycleIsClean { get; set; }
        string CleanMyPCHasCleanedPleaseObtainLicense { get; set; }
        string CouldNotCleanSizeExceedsDemo { get; set; }
        string YourDeviceIsClean { get; set; }
        string YourDeviceIsCleanItems { get; set; }
        string WiseUninstallerDescription { get; set; }
        string FirstYouRun { get; set; }
        string SecondWiseUninstallerFinds { get; set; }
        string WUWaitingForProcess { get; set; }
        string ToRunStandard { get; set; }
        string WasRemoved { get; set; }
        /// <summary>
        /// WasRemoved and WereRemoved are independent, and the interface does not say when each
        /// applies. Any selection between them happens in the callers.
        /// </summary>
        string WereRemoved { get; set; }
        string AppUninstalled { get; set; }
        string StartScan { get; set; }
        string StartScanNow { get; set; }
        string StartNewScan { get; set; }
        string PauseScan { get; set; }
        string ResumeScan { get; set; }
        string ContinueScan { get; set; }
        string StopScan { get; set; }
        /// <summary>
        /// Stop and StopScan are distinct members, as are StopClean and ButtonTitle_Stop lower
        /// down. Each must be set separately, because an implementation gets no fallback from one
        /// to another.
        /// </summary>
        string Stop { get; set; }
        string Clean { get; set; }
        string Erase { get; set; }
        string StopClean { get; set; }

        //Status balloon
        string SpecialOfferTitle { get; set; }
        string SpecialOfferText1 { get; set; }
        string SpecialOfferDiscount { get; set; }
        string SpecialOfferText2 { get; set; }

        // LikeThankYouSlider
        string TweetsByOurCustomers { get; set; }
        string TweetsSaid { get; set; }
        string SafeToClean { get; set; }
        string PersonalDataNeverDeleted { get; set; }

        /// <summary>
        /// These two registry texts sit outside any commented group. StartNewScanRegistry and
        /// RegistryCleanup, declared earlier, are separate members and are not tied to these.
        /// </summary>
        string StartScanRegistry { get; set; }
        string CleanRegistry { get; set; }

        //Baloon
        string Finish { get; set; }
        string Data { get; set; }

        //Dialog Success
        string Print { get; set; }
        string Icon { get; set; }
        string Name { get; set; }
        string Count { get; set; }
        /// <summary>
        /// Count and CountReal are two separate strings. The interface gives no rule linking them,
        /// so which one is shown is decided by the code that reads them.
        /// </summary>
        string CountReal { get; set; }
        string Size { get; set; }
        string Items { get; set; }
        string ItemsCount { get; set; }
        string Min { get; set; }
        string Max { get; set; }
        string Enable { get; set; }
        string Disable { get; set; }
        /// <summary>
        /// The verb forms (Enable, Disable) and the state forms (Enabled, Disabled) are four
        /// separate members. Setting one does not fill in another.
        /// </summary>
        string Enabled { get; set; }
        string Disabled { get; set; }

        //Extensions labales
        string ProgramName { get; set; }
        string PathToProgram { get; set; }
        string Manufacturer { get; set; }
        /// <summary>
        /// ManufacturerUnknown and UnknownFemale are distinct properties. The caller picks which
        /// one to show when a value is absent.
        /// </summary>
        string ManufacturerUnknown { get; set; }
        string Publisher { get; set; }
        string Version { get; set; }
        string UnknownFemale { get; set; }
        string Uninstall { get; set; }
        string CleanLeftovers { get; set; }
        string Uninstalled { get; set; }
        string UninstallDisabled { get; set; }
        string AutorunChangingDisabled { get; set; }
        string InstallDate { get; set; }
        string Path { get; set; }
        string Check { get; set; }
        string Uncheck { get; set; }
        string CheckAll { get; set; }
        string UncheckAll { get; set; }
        string Add { get; set; }
        string Run { get; set; }
        string Remove { get; set; }
        string RemoveFromList { get; set; }
        string RemoveItemFromBlackList { get; set; }
        string AddToBlackList { get; set; }
        string Erasing { get; set; }
        string MyComputer { get; set; }

        string CacheLogs { get; set; }
        string CacheLogsDescription { get; set; }
        string CacheLogsHelpView { get; set; }
        string Cache { get; set; }
        string ApplicationCache { get; set; }
        string BrowserCache { get; set; }
        string WindowsCache { get; set; }
        string LogFiles { get; set; }
        string UserLogs { get; set; }
        string SysLogs { get; set; }
        string UnusedPrograms { get; set; }
        string Gadgets { get; set; }
        string Plugins { get; set; }
        string ThereIsNothing { get; set; }
        string HelpFiles { get; set; }
        string HelpFilesDescription { get; set; }
        string HelpFilesHelpView { get; set; }
        string Languages { get; set; }
        string LanguagesDescription { get; set; }
        string LanguagesHelpView { get; set; }
        string SystemJunk { get; set; }
        string SystemJunkDescription { get; set; }
        string SystemJunkHelpView { get; set; }
        string SystemRestoreData { get; set; }
        string RestorePoints { get; set; }
        string ProgramFiles { get; set; }

        // Activation popup
        string YouCanClean500 { get; set; }
        string Found { get; set; }
        string Selected { get; set; }
        string Ignoring { get; set; }
        /// <summary>
        /// Zero, Of and Off are short fragments. Any text built from them is assembled by the
        /// caller, so their spacing and punctuation depend on how the caller joins them.
        /// </summary>
        string Zero { get; set; }
        string Of { get; set; }
        string Off { get; set; }
        
        // ByteConverter
        string B { get; set; }
        /// <summary>
        /// The units come in two forms, short (B, Kb, Mb, Gb) and full (BFull to GbFull), eight
        /// properties for four units. There is no member for any unit above Gb, so a larger unit
        /// needs a new pair of properties.
        /// </summary>
        string Kb { get; set; }
        string Mb { get; set; }
        string Gb { get; set; }
        string BFull { get; set; }
        string KbFull { get; set; }
        string MbFull { get; set; }
        string GbFull { get; set; }

        // error control
        string Error { get; set; }
        string Errors { get; set; }
        /// <summary>
        /// UnknownLanguage is an ordinary string member like the rest. Reading it still requires an
        /// ILanguage instance, so a caller with no language loaded has nothing to read it from.
        /// </summary>
        string UnknownLanguage { get; set; }
        string Close { get; set; }
        string LoadingControlErrorText { get; set; }
        string System { get; set; }
        string Exception { get; set; }
        string Comments { get; set; }
        string CommentsDescription { get; set; }
        string Logs { get; set; }
        string EmailAdress { get; set; }
        string EmailAdressDescription { get; set; }
        string ReportDetails { get; set; }
        string ReportDetailsDescription { get; set; }
        string CrashReportFirstWord { get; set; }
        string CrashReportSecondWord { get; set; }
        string Send { get; set; }
        string SendNRestart { get; set; }
        string Sending { get; set; }
        string InvalidEmail { get; set; }
        string PleaseEnterEmail { get; set; }
        string InvalidName { get; set; }

        // Registraction
        string RegError { get; set; }
        string RegErrors { get; set; }
        /// <summary>
        /// These are List&lt;string&gt; properties, so the interface allows assigning an empty list
        /// or null. Indexing a List past its count throws ArgumentOutOfRangeException, so callers
        /// should check Count before reading by position.
        /// </summary>
        List<string> TimeLeftStrings { get; set; } 
        List<string> ActivationErrors { get; set; }
        /// <summary>
        /// ActivationError1 to ActivationError5 are declared independently of the ActivationErrors
        /// list above. Assigning the list does not set these five, and setting them does not fill
        /// the list.
        /// </summary>
        string ActivationError1 { get; set; }
        string ActivationError2 { get; set; }
        string ActivationError3 { get; set; }
        string ActivationError4 { get; set; }
        string ActivationError5 { get; set; }

        // Scanning State
        string Checking { get; set; }
        string ScanningInProgress { get; set; }
        string CleaningInProgress { get; set; }
        string PleaseWait { get; set; }
        string ScanningPaused { get; set; }
        string CleaningPaused { get; set; }
        string ScanningComplete { get; set; }
        string CleaningComplete { get; set; }
        string YouCanStillClean { get; set; }
        string AfterYouActivate { get; set; }

        // Dashboard
        string DashboardDescription { get; set; }
        string WelcomeTo { get; set; }
        string WelcomeWithExclamation { get; set; }
        string WelcomeSliderDescription { get; set; }
        string ScanCompleteSliderText { get; set; }
        string CleanCompleteSliderText { get; set; }
        string TotalSpaceRecovered { get; set; }
        string DoneWithExclamation { get; set; }
        string HelpBuildThePurityOfThisPC { get; set; }
        string LastScanDate { get; set; }
        string LastTimeCleaned { get; set; }
        string TotalCleaned { get; set; }
        string RegistredSince { get; set; }
        string LastUpdated { get; set; }
        string DashboardScanningStateTitle { get; set; }
        string DashboardCleaningStateTitle { get; set; }
        string BaloonText { get; set; }
        string BaloonTitle { get; set; }
        string StartFullScan { get; set; }

        // Status bar panel
        string YouHaveAlreadyCleanedFree { get; set; }
        string ActivateYourVersionToCleanMore { get; set; }

        // RegistraionInfo
        string Activation { get; set; }
        string ActivationTitle { get; set; }
        /// <summary>
        /// Each of the four activation image texts is split into a _p1 and a _p2 property. A caller
        /// that shows a whole text must read both parts and join them itself.
        /// </summary>
        string AWactImgText1_p1 { get; set; }
        string AWactImgText1_p2 { get; set; }
        string AWactImgText2_p1 { get; set; }
        string AWactImgText2_p2 { get; set; }
        string AWactImgText3_p1 { get; set; }
        string AWactImgText3_p2 { get; set; }
        string AWactImgText4_p1 { get; set; }
        string AWactImgText4_p2 { get; set; }
        string ThanksForActivation { get; set; }
        string AWSuccessfull_p1 { get; set; }
        string AWSuccessfull_p2 { get; set; }
        string Activate { get; set; }
        string Activating { get; set; }
        string BuyLicense { get; set; }
        string TryAgain { get; set; }
        string AWActivationNumber { get; set; }
        string AWEnterRegCode { get; set; }
        string AWEnterRegCodeText { get; set; }
        string AWDoNotHaveLicenseLey { get; set; }
        string AWDoGetOneInStore { get; set; }
        string AWCongratulations { get; set; }
        string ErrorSerialNumber { get; set; }

        /// <summary>
        /// The three version states are three separate strings. Choosing among them is left to the
        /// caller, because the interface holds no registration state.
        /// </summary>
        string RegisteredVersion { get; set; }
        string RegisteredTrialVersion { get; set; }
        string UnregisteredVersion { get; set; }
        string NotRegistered { get; set; }
        string ToActivateViaPhone { get; set; }
        string ConfirmationNumber { get; set; }
        string FName { get; set; }

        string OfflineActLabel { get; set; }

        // HelpWindow
        string HWMiddleSectionTitle { get; set; }
        string HWBottomSectionTitle { get; set; }
        string HWLicenseKey { get; set; }
        string HWUserIsNotActivated { get; set; }
        string HWContactUs { get; set; }
        string HWSupportCenter { get; set; }
        string HWSendReport{get;set;}
        string HWVersion { get; set; }
        string HWDBVersion { get; set; }
        string HWTabHeaderAbout { get; set; }
        string HWTabHeaderLicenseAgreement { get; set; }

        string ExpireTomorrow { get; set; }
        string ExpireOn { get; set; }

        /// <summary>
        /// The expiry texts for months, days and hours are lists, not single strings. Which entry a
        /// caller reads is decided outside this interface, and an empty list makes any index read
        /// throw.
        /// </summary>
        List<string> ExpireMonths { get;  set; }
        List<string> ExpireDays { get;  set; }
        List<string> ExpireHours { get;  set; }

        /// <summary>
        /// The license periods are eight fixed properties, numbered 1 to 8. A ninth needs a new
        /// member, and callers that pick among them by number must be extended to match.
        /// </summary>
        string HWTabLicensePeriod1 { get; set; }
        string HWTabLicensePeriod2 { get; set; }
        string HWTabLicensePeriod3 { get; set; }
        string HWTabLicensePeriod4 { get; set; }
        string HWTabLicensePeriod5 { get; set; }
        string HWTabLicensePeriod6 { get; set; }
        string HWTabLicensePeriod7 { get; set; }
        string HWTabLicensePeriod8 { get; set; }

        string HWTabLicenseAgreementTopText { get; set; }
        string HWTabLicenseAgreementText { get; set; }
        
        // PreferencesWindow
        string PWTabHeaderGeneral { get; set; }
        string PWTabHeaderLanguages { get; set; }
        string PWTabHeaderPrivacyAndUpdates { get; set; }
        string PWTabHeaderAppearance { get; set; }
        string PWTabHeaderReminders { get; set; }
        string PWTabLanguagesTitle { get; set; }
        string PWTabGeneralInterfaceLang { get; set; }
        /// <summary>
        /// The General tab has four checkbox captions (ChB1 to ChB4) and four texts (Text1 to
        /// Text4). The interface does not pair a caption with a text, so that pairing lives in the
        /// code that reads them.
        /// </summary>
        string PWTabGeneralChB1 { get; set; }
        string PWTabGeneralChB2 { get; set; }
        string PWTabGeneralChB3 { get; set; }
        string PWTabGeneralChB4 { get; set; }
        string PWTabGeneralText1 { get; set; }
        string PWTabGeneralText2 { get; set; }
        string PWTabGeneralText3 { get; set; }
        string PWTabGeneralText4 { get; set; }
        string PWTabManageBlackList { get; set; }
        string PWTabResetGrayList { get; set; }
        string PWTabPrivacyAndUpdatesTitle1 { get; set; }
        string PWTabPrivacyAndUpdatesTitle2 { get; set; }
        string PWTabPrivacyAndUpdatesChB1 { get; set; }
        string PWTabPrivacyAndUpdatesChB2 { get; set; }
        string PWTabPrivacyAndUpdatesText { get; set; }
        string PWTabPrivacyAndUpdatesLastCheckDate { get; set; }
        string PWTabPrivacyAndUpdatesCheckNow { get; set; }
        string PWTabRemindersTitle { get; set; }
        string PWTabRemindersFilesDeleted { get; set; }
        string PWTabRemindersRegistryDirty { get; set; }
        string PWTabRemindersLinkDeleted { get; set; }
        string PWTabRemindersBrowserClosed { get; set; }
        string PWTabRemindersRegularClean { get; set; }
        string PWTabRemindersAutorunAdded { get; set; }

        // UpdateWindow
        string UpdateCaption { get; set; }
        /// <summary>
        /// UpdateCaption here and WindowTitle_Updates further down are different members. Each
        /// update-related screen reads its own property, so both need values.
        /// </summary>
        string ISAvailable { get; set; }
        string ReleaseNotes { get; set; }
        string SkipThisVersion { get; set; }
        string RemindMeLater { get; set; }
        string RemindMeIn { get; set; }
        /// <summary>
        /// RemindMeIn1 to RemindMeIn4 are four fixed choices. RemindMeIn and RemindMeLater are
        /// separate from them, so adding a fifth choice means adding a member here.
        /// </summary>
        string RemindMeIn1 { get; set; }
        string RemindMeIn2 { get; set; }
        string RemindMeIn3 { get; set; }
        string RemindMeIn4 { get; set; }
        string InstallUpdate { get; set; }
        string Downloading { get; set; }
        string Verifying { get; set; }
        string ReadyToInstall { get; set; }
        string InstallAndRelaunch { get; set; }
        string Install { get; set; }

        // BlackListWindow
        string BlackList { get; set; }
        string BlackListDescription { get; set; }
        string BlackListYouCanAddApp { get; set; }
        string BlackListSelectApp { get; set; }
        string BlackListSelectAppChB { get; set; }
        /// <summary>
        /// The black-list window has two select captions and their checkbox captions, declared as
        /// four independent strings.
        /// </summary>
        string BlackListSelectFilesType { get; set; }
        string BlackListSelectFilesTypeChB { get; set; }

        // RegCodeInputBox
        string Purchase { get; set; }
        string PurchaseNow { get; set; }
        string UseDemo { get; set; }

        // ResultsControl
        string PurchaseNewLicense { get; set; }
        string GetNewLicense { get; set; }
        string ShowMessageForIgnoreList { get; set; }

        //FullUninstall
        string YouCanFix { get; set; }

        // AlertPopups
        string InDemoVersionOfCleanMyPC { get; set; }
        /// <summary>
        /// The alert texts in this group are plain strings. Any values shown inside them are
        /// inserted by the callers, not by the interface.
        /// </summary>
        string CopyIsNotRegistered { get; set; }
        string IsNotYetRegistered { get; set; }
        string FeatureIsNotAvailable { get; set; }

        // OpenFolderDialog
        string AreYouShure { get; set; }
        string PleaseUncheckBeforeClean { get; set; }
        string PleaseUncheckBeforeFix { get; set; }
        string DemoVersionLimitIsOver { get; set; }
        /// <summary>
        /// The three demo-limit texts are separate properties. A caller picks one depending on what
        /// ran out; the interface itself holds no limit.
        /// </summary>
        string DemoVersionLimitIsOverMB { get; set; }
        string DemoVersionLimitIsOverErrors { get; set; }
        string PleaseSelectCheckbox { get; set; }
        string ReallyWantStop { get; set; }
        string ReallyWantAddToBlackList { get; set; }
        string NoItemsInBlackList { get; set; }
        string RemoveFromBlackList { get; set; }
        string ReallyResetGrayList { get; set; }
        string GrayListAlreadyIsEmpty { get; set; }
        string GrayListHasBeenSuccessfullyCleaned { get; set; }
        string SomeItemsWasNotDeleted { get; set; }
        string SomeItemsWasNotDeletedDueToTheLimitation { get; set; }
        string PermanentItemsWouldNotBeProcessed { get; set; }
        string UnableToUninstall { get; set; }
        string UpdateErrorVerifyFailed { get; set; }
        string DowngradeIsNotAllowed { get; set; }
        string ProgramWasUpdated { get; set; }
        string DBWasUpdated { get; set; }
        string YouAreUsingThelastVersion { get; set; }
        string UpdateErrorCouldNotReplaceFile { get; set; }
        string AutomaticDeviceCleanup { get; set; }
        string AutomaticTrashCleanup { get; set; }
        string ThereIsNoInternet { get; set; }
        string ProgramSettingsCorrupted { get; set; }
        string ProgramBaseOrListsCorrupted { get; set; }
        string YouDontSeemToHaveAnAppropriateProgram { get; set; }
        string SomeExtensionsNeedRebooting { get; set; }
        /// <summary>
        /// Every text in this long group is read and written on its own. Leaving one unset in an
        /// implementation affects only the places that read that member.
        /// </summary>
        string ScanningOrCleaningInProgressWhenClosing { get; set; }
        string YouCannotDelete { get; set; }
        string YouCannotDeleteAccessDenied { get; set; }
        string ItemsWillBeErasedWithoutMaximalSecurity { get; set; }
        string TerminatedAbnormalReportIssue { get; set; }
        string CannotLaunchStandardUninstaller { get; set; }
        string UncheckSystemLanguage { get; set; }
        string CrashReportUpdateExists { get; set; }
        string DefaultBrowserIsNotSet { get; set; }
        string CantUpdateNoInternet { get; set; }
        string CantUpdateNoConnectionToServer { get; set; }
        string CantUpdateCantParseResponse { get; set; }
       
        string CouldNotEnableHibernation { get; set; }

        //NavigateButtons
        string ToolTipRefresh { get; set; }
        /// <summary>
        /// The two tooltip texts are independent of the HelpView and refresh captions declared
        /// elsewhere, such as QuickEraseHelpView.
        /// </summary>
        string ToolTipHelpView { get; set; }

        // AboutUs
        string AboutUs { get; set; }

        //CU
        string CUATitle { get; set; }
        string CUADescription { get; set; }
        string CUAIncludeAnonymous { get; set; }
        string CUAAnonymousDescription { get; set; }
        string CUAAnonymousInfoTitle { get; set; }
        string CUADontCheck { get; set; }
        string CUACheckAutomatically { get; set; }
        //QE
        string FQTitle { get; set; }
        /// <summary>
        /// FQTitle, FQDescription and FQForceAll form one small group. Like the other
        /// short-prefixed groups, the prefix is kept exactly as written.
        /// </summary>
        string FQDescription { get; set; }
        string FQForceAll { get; set; }

        string WelcomeScreenTitle { get; set; }
        string LabelWelcomeTitle { get; set; }
        string LabelWelcomeSteps { get; set; }
        string LabelScanPc { get; set; }
        string LabelScanPcFirstText { get; set; }
        string LabelCleanPc { get; set; }
        string LabelCleanPcFirstText { get; set; }
        string LabelShareExperience { get; set; }
        string TextShareExperienceFirst { get; set; }
        string CheckBoxShowStartupTitle { get; set; }
        string CheckBoxShowWelcomeScreenStartupTitle { get; set; }
        string ColoredButtonGetStarted { get; set; }

        string WelcomeTo2 { get; set; }
        /// <summary>
        /// Text1 to Text3 are generically named fixed members. Their meaning comes only from where
        /// callers read them.
        /// </summary>
        string Text1 { get; set; }
        string Text2 { get; set; }
        string Text3 { get; set; }

        string WSAppDescription { get; set; }
        string WSTextAfterCleanedMbsCount { get; set; }
        string WSFullFreeTrial { get; set; }
        string WSGetFreeTrialTitle { get; set; }
        string WSStartFreeTrial { get; set; }
        string WSAlternativesSeparator { get; set; }
        string WSPurchaseTitle { get; set; }
        string WSThankYouForActivatingTrial { get; set; }
        string WSCanUseNoLimitsForSevenDays { get; set; }
        /// <summary>
        /// WSActivationErrors is a list of its own, separate from ActivationErrors and from
        /// ActivationError1 to ActivationError5. Filling one of these does not fill the others.
        /// </summary>
        List<string> WSActivationErrors { get; set; }
        string BottomText { get; set; }
        string ActivateRightAway { get;  set; }
        string SkipThisStep { get;  set; }
        string StartYourFirstScan { get; set; }
        string FoundZeroKb { get; set; }
        string FoundZeroErrors { get; set; }
        string FoundZeroApps { get; set; }
        string Applications { get; set; }
        string Scan { get; set; }
        string Registry { get; set; }
        string Cleaners { get; set; }
        string Yesterday { get; set; }
        string TwoDaysAgo { get; set; }
        /// <summary>
        /// Yesterday, TwoDaysAgo, WeekAgo and OneMonthAgo are single strings, while NumberDaysAgo,
        /// NumberWeeksAgo and MoreThenNumberMonthsAgo are lists. Callers reading the lists must
        /// pick an entry and guard against an empty list.
        /// </summary>
        List<string> NumberDaysAgo { get; set; }
        string WeekAgo { get; set; }
        List<string> NumberWeeksAgo { get; set; }
        string OneMonthAgo { get; set; }
        string MoreThenOneMonthAgo { get; set; }
        List<string> MoreThenNumberMonthsAgo { get; set; }
        string MoreThenYearAgo { get; set; }
        /// <summary>
        /// Singular and plural unit words are separate members, such as Hour and Hours or Day and
        /// Days. The caller chooses which to read for a given count.
        /// </summary>
        string Hours { get; set; }
        string Hour { get; set; }
        string Day { get; set; }
        string Days { get; set; }
        string Month { get; set; }
        string Months { get; set; }
        string Year { get; set; }
        string One { get; set; }
        string Exclude { get; set; }
        string AvailableAfterActivation { get; set; }

        string InstantActivation { get; set; }
        /// <summary>
        /// There are seven popup groups (H, PG, SE, CU, RC, A, GM), each with one question and
        /// three texts, 28 members in all. A new popup needs all four of its members added to every
        /// implementation.
        /// </summary>
        string HpopupQuestion { get; set; }
        string HpopupText1 { get; set; }
        string HpopupText2 { get; set; }
        string HpopupText3 { get; set; }
        string PGpopupQuestion { get; set; }
        string PGpopupText1 { get; set; }
        string PGpopupText2 { get; set; }
        string PGpopupText3 { get; set; }
        string SEpopupQuestion { get; set; }
        string SEpopupText1 { get; set; }
        string SEpopupText2 { get; set; }
        string SEpopupText3 { get; set; }
        string CUpopupQuestion { get; set; }
        string CUpopupText1 { get; set; }
        string CUpopupText2 { get; set; }
        string CUpopupText3 { get; set; }
        string RCpopupQuestion { get; set; }
        string RCpopupText1 { get; set; }
        string RCpopupText2 { get; set; }
        string RCpopupText3 { get; set; }
        string ApopupQuestion { get; set; }
        string ApopupText1 { get; set; }
        string ApopupText2 { get; set; }
        string ApopupText3 { get; set; }
        string GMpopupQuestion { get; set; }
        string GMpopupText1 { get; set; }
        string GMpopupText2 { get; set; }
        string GMpopupText3 { get; set; }

        string CleanIssuesForFree { get; set; }
        string EraseNow { get; set; }
        string DropFilesHere { get; set; }
        string AnalyzingItems { get; set; }

        //HibernationControl
        string Hibernation { get; set; }
        /// <summary>
        /// The hibernation texts are independent of CouldNotEnableHibernation declared earlier.
        /// Each screen reads its own member.
        /// </summary>
        string HibernationDescription { get; set; }
        string HibernationHelpView { get; set; }
        string HibernationFileSize { get; set; }
        string HibernationDisabled { get; set; }
        string HibernationEnabledText { get; set; }
        string HibernationDisabledText { get; set; }
        string HibernationReclaim { get; set; }
        string HibernationDisableFile { get; set; }
        string HibernationEnableFile { get; set; }
        string HibernationHelpLink { get; set; }

        //DataPrivacyGuard
        string PrivacyGuard { get; set; }
        string PrivacyGuardDescription { get; set; }
        string PrivacyGuardHelpView { get; set; }
        string PrivacyDataHeader { get; set; }
        string PrivacySafetyHeader { get; set; }
        /// <summary>
        /// The four privacy levels are fixed properties, from PrivacyPBInactive to PrivacyPBSafe. A
        /// caller maps its own level to one of them, so a fifth level needs a new member.
        /// </summary>
        string PrivacyPBInactive { get; set; }
        string PrivacyPBLow { get; set; }
        string PrivacyPBAverage { get; set; }
        string PrivacyPBSafe { get; set; }
        string PrivacyHistory { get; set; }
        string PrivacyCache { get; set; }
        string PrivacyAuthorization { get; set; }
        string PrivacyCookies { get; set; }
        string TWTitle { get; set; }
        string TWAreYouSure { get; set; }
        string TWContinueTrial { get; set; }
        string TWContinueTrialLimitations { get; set; }
        string TWTrialIsOver { get; set; }
        string TWPleaseConsider { get; set; }
        /// <summary>
        /// TWYouCanUse and TWDaysLeft are lists while the other TW members are single strings. A
        /// caller must choose an entry and should check Count first, since indexing an empty list
        /// throws.
        /// </summary>
        List<string> TWYouCanUse { get; set; }
        List<string> TWDaysLeft { get; set; }
        string TWAlreadyPurchase { get; set; }

        string ActivexComObjects { get; set; }
        string ApplicationInfo { get; set; }
        string ApplicationPaths { get; set; }
        string ApplicationSettings { get; set; }
        string SharedDLLs { get; set; }
        string StartupFiles { get; set; }
        string SystemDrivers { get; set; }
        string UserMRULists { get; set; }
        string WindowsFonts { get; set; }
        string WindowsHelpFiles { get; set; }
        string WindowsSounds { get; set; }

        string LimitWindowRedLabel { get; set; }
        string LimitWindowGreenLabel { get; set; }
        string LimitWindowActivateAndClean { get; set; }
        string LimitWindowSeeMore { get; set; }
        string LimitWindowMP3 { get; set; }
        /// <summary>
        /// LimitWindowTitleText1 to LimitWindowTitleText5 are five fixed fragments. Any joining of
        /// them into one title happens in the code that reads them.
        /// </summary>
        string LimitWindowTitleText1 { get; set; }
        string LimitWindowTitleText2 { get; set; }
        string LimitWindowTitleText3 { get; set; }
        string LimitWindowTitleText4 { get; set; }
        string LimitWindowTitleText5 { get; set; }

        string LimitWindowLikeTitle { get; set; }
        string LimitWindowLikeYouCanActivate { get; set; }
        string LimitWindowLikeForever { get; set; }
        string LimitWindowLikeHowIt { get; set; }
        string LimitWindowLikeDescription { get; set; }
        string LimitWindowLikeButtonContent { get; set; }
        string LimitWindowLikeBottomText { get; set; }

        // Feedback
        string BugReport_FeedbackTypes { get; set; }
        /// <summary>
        /// The five feedback type names are separate strings. The interface does not tie them to
        /// any type list, so a new feedback type needs its own member.
        /// </summary>
        string CrashReport_FeedbackTypes { get; set; }
        string Exception_FeedbackTypes { get;  set; }
        string Feedback_FeedbackTypes { get; set; }
        string SupportRequest_FeedbackTypes { get; set; }

        /// <summary>
        /// There are four tab labels here, independent of the PW tab headers above.
        /// </summary>
        string TabViewItemLabel_System { get; set; }
        string TabViewItemLabel_Console { get; set; }
        string TabViewItemLabel_Preferences { get; set; }
        string TabViewItemLabel_Exception { get; set; }

        // clean windows c#
        string UsedCharacters { get; set; }
        string ButtonTitle_SendSystemProfile { get; set; }
        string ButtonTitle_SendSystemProfile_CrashReport { get; set; }
        string ButtonTitle_SendFeedback { get; set; }
        string ButtonTitle_SendRequest { get; set; }
        string ButtonTitle_SendReport { get; set; }
        string ButtonTitle_Sending { get; set; }
        string ButtonTitle_SendInBackground { get; set; }
        string ButtonTitle_AttachFile { get; set; }
        string ButtonTitle_TryAgain { get; set; }
        string ButtonTitle_DiscardAndClose { get; set; }
        string ButtonTitle_SaveAndClose { get; set; }
        /// <summary>
        /// ButtonTitle_OK, ButtonTitle_Cancel and ButtonTitle_Continue are separate from Ok, Cancel
        /// and Continue near the top. An implementation must set both sets.
        /// </summary>
        string ButtonTitle_OK { get; set; }
        string ButtonTitle_Cancel { get; set; }
        string ButtonTitle_Continue { get; set; }
        string ButtonTitle_Discard { get; set; }
        string ButtonTitle_Stop { get; set; }
        string YourName { get; set; }
        string FeedbackType { get; set; }
        string TextFieldPlaceholder_DefaultEmail { get; set; }
        string TextFieldPlaceholder_DefaultUserName { get; set; }
        string TextViewPlaceholderString_Feedback { get; set; }
        string TextViewPlaceholderString_CrashReport { get; set; }
        string TextFieldStringValue_RateApp { get; set; }
        string WindowTitleStringValue_Feedback { get; set; }
        string WindowTitleStringValue_CrashReport { get; set; }
        string TextViewStringValue_FeedbackForm { get; set; }
        string TextViewStringValue_CrashReportForm { get; set; }
        string TextFieldStringValue_FeedbackDescription { get; set; }
        string TextFieldStringValue_CrashReportDescription { get; set; }
        string TextFieldStringValue_ExceptionDescription { get; set; }
        string Error_FileIssue_Large { get; set; }
        string Error_FileIssue_Deleted { get; set; }
        /// <summary>
        /// Error_Internet and Error_InternetYesNo are separate texts. A caller that shows a yes/no
        /// prompt reads the second one.
        /// </summary>
        string Error_Internet { get; set; }
        string Error_InternetYesNo { get; set; }
        string Error_Restored { get; set; }
        string WindowTitle_Updates { get; set; }
        string ButtonTitle_Close { get; set; }
        string ButtonTitle_SkipThisVersion { get; set; }
        string ButtonTitle_RemindMeLater { get; set; }
        string ButtonTitle_InstallUpdate { get; set; }
        string ButtonTitle_MoreInfo { get; set; }
        string LatestVersionState_YouHaveLateste { get; set; }
        string CheckUpdates_MainText { get; set; }
        string ReleaseNotes_NewVersion { get; set; }
        string ReleaseNotes_Description { get; set; }
        string ReleaseNotes_Label { get; set; }
        string ReleaseNotes_Downloading { get; set; }
        string ReleaseNotes_AutoCheck { get; set; }
        /// <summary>
        /// The Errors_ members are separate from the Error_ members just above, and from
        /// ThereIsNoInternet and CantUpdateNoInternet. Each caller reads only the member it names.
        /// </summary>
        string Errors_DownloadError { get; set; }
        string Errors_DownloadValidationError { get; set; }
        string Errors_CheckError { get; set; }
        string Errors_NoInternetConnectionError { get; set; }
        string Errors_GuestPermissions { get; set; }
        string Errors_CouldNotRunUpdate { get; set; }
        string FeedBackTitle { get; set; }
        string FeedBackTitleDescription { get; set; }
        string CrashTitle { get; set; }
        string CrashTitleDescription { get; set; }
        string FeedBackDescriptionTitle { get; set; }
        string CrashDescriptionTitle { get; set; }

        string StartUsing { get; set; }
        string ErrorOffline { get; set; }
        string ExpiresDeactivate { get; set; }
        string UserNameDeactivate { get; set; }
        /// <summary>
        /// DeactivateLicense and LicenseNever are separate from Never and ExpireOn. Each license
        /// text needs its own value.
        /// </summary>
        string DeactivateLicense { get;  set; }
        string LicenseNever { get;  set; }
        string YouLogged { get; set; }
        string Copyright { get; set; }
        string Tweet { get; set; }
        string FollowTweet { get; set; }
        string Share { get; set; }
        /// <summary>
        /// Like, the last member, follows the same read-write rule as all the others, so an
        /// implementation missing it will not compile.
        /// </summary>
        string Like { get; set; }
    }
}
