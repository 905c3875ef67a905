/*
 * Models one node of a tree of scan results, such as a folder, a file or a named group, for WPF
 * binding. Each node tracks its item count, byte size, a three-state Delete check and the checked
 * byte total. Every node subscribes to its own Size, Count and SelectedSize events and writes
 * re-summed totals into its Parent, so a change climbs to the root. Delete changes are pushed down
 * to descendants and re-derived for ancestors. Per-node flags stop the writes made by those walks
 * from starting new walks of their own. Adding or removing children adjusts the totals through the
 * child list's CollectionChanged handler. Clean walks the tree depth-first on a worker thread,
 * reading dependency properties through the application dispatcher, and removes cleaned nodes on
 * the UI thread.
 */
using System;
using System.Collections;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Globalization;
using Common.Converters;
using Alvario.Common.Helper;
using Alvario.Modules.Logging;

namespace Common
{
    public class ResultInfo : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// When true and Delete is true, the Size setter copies the new size straight into
        /// SelectedSize instead of re-summing checked children. The add branch of the collection
        /// handler and RebuildTree set it to true; the remove branch sets it to false.
        /// </summary>
        private bool isNewOrAdded = true;
        /// <summary>
        /// When false, removing a child still subtracts its Size and Count but skips re-deriving
        /// the three-state Delete of this node and its ancestors. ClearChildren and Clean lower it
        /// around bulk removals.
        /// </summary>
        private bool needToRecalcDelete = true;
        /// <summary>
        /// Clean deletes a checked item only while this is true. MarkToClean clears it on items
        /// outside the chosen size window, and Clean sets it back to true after visiting each node.
        /// </summary>
        public bool MarkedToClean = true;
        /// <summary>
        /// When true, OnDeleteChanged does nothing for this node: no propagation to children or
        /// ancestors and no SelectedSize update.
        /// </summary>
        public bool ignoreDeleteChanged;
        /// <summary>
        /// Per-node guard read by OnDeleteChanged. The recursive walks clear it on the nodes they
        /// are about to write, so those writes only refresh that node's SelectedSize instead of
        /// walking the tree again. OnDeleteChanged resets it to true after every handled change.
        /// </summary>
        private bool _changeParentAndChildDeleteOnThisDeleteChanged = true;

        public static string k15;

        /// <summary>
        /// Lower-case base names of the compiled resources whose key contains "icons". The static
        /// constructor fills it once for all instances.
        /// </summary>
        private static List<string> SoftIcons = new List<string>();

        /// <summary>
        /// Loads the icon assembly from the working directory and enumerates its compiled ".g"
        /// resource set for the current culture. Any failure, such as the assembly being absent, is
        /// swallowed and leaves SoftIcons empty.
        /// </summary>
        static ResultInfo()
        {
            try
            {
                Assembly assembly = Assembly.LoadFrom("Icons.dll");
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                ResourceManager resourceManager = new ResourceManager(assembly.GetName().Name + ".g", assembly);
                foreach (DictionaryEntry entry in resourceManager.GetResourceSet(culture, true, true))
                {
                    // IndexOf matches "icons" anywhere in the lower-cased key, not only as a
                    // leading folder name.
                    if (entry.Key.ToString().ToLower().IndexOf("icons") >= 0)
                    {
                        string iconName = entry.Key.ToString().ToLower();
                        // Keeps the text after the last slash and drops ".png". For example,
                        // "icons/trash.png" becomes "trash". With no slash, LastIndexOf gives -1,
                        // so +1 keeps the whole key.
                        iconName = iconName.Substring(iconName.LastIndexOf("/") + 1).Replace(".png", string.Empty);
                        SoftIcons.Add(iconName);
                    }
                }
                // Only the name strings are kept, so the resource set can be released here.
                resourceManager.ReleaseAllResources();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Delegates to the string constructor with an empty name, giving a parentless node whose
        /// Delete is true.
        /// </summary>
        public ResultInfo() : this("")
        {
        }

        #region ## Конструкторы ##
        /// <summary>
        /// Конструктор с установкой родителя
        /// </summary>
        /// <param name="name">Имя папки или файла</param>
        /// <param name="parent">Родительская папка</param>
        private ResultInfo(string name, ResultInfo parent)
        {
            Count = 0;
            Size = 0;
            // An indeterminate (null) parent check becomes true for the new child. Because
            // parent.Delete is read here, a null parent argument cannot be passed to this
            // constructor.
            Delete = parent.Delete ?? true;
            Parent = parent;
            Show = true;
            Name = name;
            PathToFolder = name;

            // Every constructor wires these same four handlers. The node listening to its own
            // Size, Count and SelectedSize events is what pushes a change on any node into its
            // Parent's totals.
            Child.CollectionChanged += Child_CollectionChanged;
            SizeChanged += ResultInfo_SizeChanged;
            CountChanged += ResultInfo_CountChanged;
            SelectedSizeChanged += ResultInfo_DeleteSizeChanged;
        }
        /// <summary>
        /// Конструктор, когда не нужно устанавливать родителя
        /// </summary>
        /// <param name="name">Имя папки или файла</param>
        public ResultInfo(string name)
        {
            // Count and Size are written before the handlers are attached, so these initial writes
            // raise no self-notifications and change no parent.
            Count = 0;
            Size = 0;
            Delete = true;
            Parent = null;

            PathToFolder = name;
            Show = true;
            Name = name;

            Child.CollectionChanged += Child_CollectionChanged;
            SizeChanged += ResultInfo_SizeChanged;
            CountChanged += ResultInfo_CountChanged;
            SelectedSizeChanged += ResultInfo_DeleteSizeChanged;
        }

        /// <summary>
        /// Конструктор, когда не нужно устанавливать родителя
        /// </summary>
        /// <param name="name">Имя папки или файла</param>
        /// <param name="count">Количество всех дочерних папок и файлов</param>
        /// <param name="size">Размер в байтах, занимаемый всеми дочерними папками и файлами</param>
        public ResultInfo(string name, int count, long size)
        {
            // SelectedSizeChanged is hooked first, so the Size write below takes the new-or-added
            // path. Delete already holds its default true, so SelectedSize becomes the size. For
            // example, new ResultInfo("x", 3, 500) starts with SelectedSize 500. The parent
            // recalculation it triggers stops at once, because Parent is still null.
            SelectedSizeChanged += ResultInfo_DeleteSizeChanged;

            Count = count;
            Size = size;
            // Delete already has the registered default true, so this write does not change the
            // value and WPF does not call OnDeleteChanged.
            Delete = true;
            Parent = null;

            PathToFolder = name;
            Name = name;

            Child.CollectionChanged += Child_CollectionChanged;
            SizeChanged += ResultInfo_SizeChanged;
            CountChanged += ResultInfo_CountChanged;
        }

        /// <summary>
        /// Конструктор, когда не нужно устанавливать родителя
        /// </summary>
        /// <param name="name">Имя папки или файла</param>
        /// <param name="count">Количество всех дочерних папок и файлов</param>
        /// <param name="size">Размер в байтах, занимаемый всеми дочерними папками и файлами</param>
        /// <param name="toShow">Показывать</param>
        public ResultInfo(string name, int count, long size, bool toShow)
        {
            SelectedSizeChanged += ResultInfo_DeleteSizeChanged;
            Count = count;
            Size = size;
            Delete = true;
            Parent = null;

            // Unlike the name-only constructors, which always show the node, visibility here comes
            // from toShow. A hidden node is left out of its parent's VisualChild.
            Show = toShow;


            PathToFolder = name;

            Name = name;

            Child.CollectionChanged += Child_CollectionChanged;
            SizeChanged += ResultInfo_SizeChanged;
            CountChanged += ResultInfo_CountChanged;
        }

        public ResultInfo(string name, int count, long size, bool toShow, DateTime installdate)
        {
            SelectedSizeChanged += ResultInfo_DeleteSizeChanged;
            Count = count;
            Size = size;
            Delete = true;
            Parent = null;

            Show = toShow;

            PathToFolder = name;

            Name = name;

            Child.CollectionChanged += Child_CollectionChanged;
            SizeChanged += ResultInfo_SizeChanged;
            CountChanged += ResultInfo_CountChanged;

            // InstallationDate is a plain auto property with no notification; only this
            // constructor sets it.
            InstallationDate = installdate;
        }

        #endregion


        #region // ##### ПОЛЕЙ ######
        /// <summary>
        /// Raises a change notification only when the value actually changes, under the name
        /// "NeedToRecalculateVisualChild" rather than this property's own name. Bindings must use
        /// that name to be notified.
        /// </summary>
        public bool ShowVisualChildren
        {
            get { return showVisualChildren; }
            set
            {
                if (showVisualChildren != value)
                {
                    showVisualChildren = value;
                    RaisePropertyChanged("NeedToRecalculateVisualChild");
                }
            }
        }

        public event EventHandler SizeChanged;
        /// <summary>
        /// Declared without an access modifier, so it is private. Only this node's own handler,
        /// which re-sums the parent's Count, listens to it.
        /// </summary>
        event EventHandler CountChanged;
        public event EventHandler SelectedSizeChanged;

        #endregion
        #region ## ПО УМОЛЧАНИЮ Properties ##
        /// <summary>
        /// Backing these values with dependency properties gives WPF binding, but ties reads and
        /// writes to the thread that created the object. For that reason, Clean and
        /// ReportCleanProgress fetch them through the application dispatcher.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(ResultInfo), new UIPropertyMetadata(""));
        public static readonly DependencyProperty CountProperty = DependencyProperty.Register("Count", typeof(int), typeof(ResultInfo), new UIPropertyMetadata(0));
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(long), typeof(ResultInfo), new UIPropertyMetadata(0L));
        /// <summary>
        /// Three-state check: true means checked, false means unchecked and null means partly
        /// checked. The default is true, and OnDeleteChanged runs only when the effective value
        /// changes.
        /// </summary>
        public static readonly DependencyProperty DeleteProperty = DependencyProperty.Register("Delete", typeof(bool?), typeof(ResultInfo),
            new FrameworkPropertyMetadata((bool?)true, OnDeleteChanged));
        public static readonly DependencyProperty ParentProperty = DependencyProperty.Register("Parent", typeof(ResultInfo), typeof(ResultInfo), new UIPropertyMetadata(null));

        public static readonly DependencyProperty PathToFolderProperty = DependencyProperty.Register("PathToFolder", typeof(string), typeof(ResultInfo), new UIPropertyMetadata("", PathToFolderChanged));

        private static void PathToFolderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(ResultInfo), new UIPropertyMetadata(""));
        /// <summary>
        /// Bytes that would be removed under the current checks. Parents hold the sum over their
        /// children that are checked or partly checked.
        /// </summary>
        public static readonly DependencyProperty SelectedSizeProperty = DependencyProperty.Register("SelectedSize", typeof(long), typeof(ResultInfo), new UIPropertyMetadata(0L));

        public static readonly DependencyProperty ShowProperty = DependencyProperty.Register("Show", typeof(bool), typeof(ResultInfo), new UIPropertyMetadata(true));

        /// <summary>
        /// The state of the cleaner that scans this tree (its CleanerState); the cleaner's buttons
        /// and menu label bind to it.
        /// </summary>
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(object), typeof(ResultInfo), new UIPropertyMetadata(null));

        /// <summary>
        /// Registered without metadata, so these three start as false.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(ResultInfo));
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(ResultInfo));
        public static readonly DependencyProperty IsMultiSelectedProperty = DependencyProperty.Register("IsMultiSelected", typeof(bool), typeof(ResultInfo));

        #endregion

        /// <summary>
        /// _child holds every child; _visualChild holds the shown subset, brought in line with
        /// _child each time VisualChild is read.
        /// </summary>
        private ObservableList<ResultInfo> _child = new ObservableList<ResultInfo>();
        private ObservableCollection<ResultInfo> _visualChild = new ObservableCollection<ResultInfo>();

        private string _localizedName;

        private Alvario.Infrastructure.Interfaces.Extension.IExtension _extensionItem;

        #region ## SET - GET properties ##

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the same extension is assigned
        /// again.
        /// </summary>
        public Alvario.Infrastructure.Interfaces.Extension.IExtension ExtensionItem
        {
            get
            {
                return _extensionItem;
            }
            set
            {
                _extensionItem = value;
                RaisePropertyChanged("ExtensionItem");
            }
        }
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }


        /// <summary>
        /// Always raises CountChanged, even for an unchanged value. The self-handler then sets
        /// Parent.Count to the sum of all siblings' Counts, and that setter repeats the step one
        /// level up. For example, siblings with counts 2 and 5 give the parent 7.
        /// </summary>
        public int Count
        {
            get { return (int)GetValue(CountProperty); }
            set
            {
                SetValue(CountProperty, value);
                OnCountChanged(EventArgs.Empty);
                RaisePropertyChanged("Count");
            }
        }
        /// <summary>
        /// After storing the value, a new or just-added node that is checked mirrors Size into
        /// SelectedSize. Otherwise, SelectedSize is re-summed from the children that are not
        /// unchecked. SizeChanged then writes the sibling total into Parent.Size.
        /// </summary>
        public long Size
        {
            get { return (long)GetValue(SizeProperty); }
            set
            {
                SetValue(SizeProperty, value);
                // The ?? false makes a partly checked (null) node take the re-sum path, just like
                // an unchecked one.
                if (isNewOrAdded && (Delete?? false))
                    SelectedSize = value;
                else
                    RecalculateCheckedSize();
                OnSizeChanged(EventArgs.Empty);
            }
        }

        public DateTime InstallationDate { get; set; }

        /// <summary>
        /// Always raises SelectedSizeChanged. The self-handler sets the parent's SelectedSize to
        /// the sum over its children whose Delete is not false, climbing to the root.
        /// </summary>
        public long SelectedSize
        {
            get { return (long)GetValue(SelectedSizeProperty); }
            set
            {
                SetValue(SelectedSizeProperty, value);
                OnSelectedSizeChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The setter only stores the value. Propagation happens in OnDeleteChanged, which WPF
        /// calls only when the value differs from the current one.
        /// </summary>
        public bool? Delete
        {
            get { return (bool?)GetValue(DeleteProperty); }
            set
            {
                SetValue(DeleteProperty, value);
            }
        }
        public ResultInfo Parent
        {
            get { return (ResultInfo)GetValue(ParentProperty); }
            set { SetValue(ParentProperty, value); }
        }

        /// <summary>
        /// Raises both the dependency-property change and an INotifyPropertyChanged notification.
        /// GetTreePath, icon lookup, Clean and the language code all read this value as the item's
        /// path.
        /// </summary>
        public string PathToFolder
        {
            get { return (string)GetValue(PathToFolderProperty); }
            set
            {
                SetValue(PathToFolderProperty, value);
                RaisePropertyChanged("PathToFolder");
            }
        }


        private string _currentCleanType = string.Empty;
        /// <summary>
        /// A plain field with no notification. Clean copies it into the clean controller just
        /// before deleting this item.
        /// </summary>
        public string CurrentCleanType
        {
            get
            {
                return _currentCleanType;
            }
            set
            {
                _currentCleanType = value;
            }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set
            {
                SetValue(DescriptionProperty, value);
                RaisePropertyChanged("Description");
            }
        }

        /// <summary>
        /// Set by the Add methods from GetTreePath at the moment a child is attached; nothing here
        /// recomputes it later.
        /// </summary>
        public string TreePath { get; set; }

        public bool Show
        {
            get { return (bool)GetValue(ShowProperty); }
            set { SetValue(ShowProperty, value); }
        }

        /// <summary>
        /// Список всех дочерних папок
        /// </summary>
        public ObservableList<ResultInfo> Child => _child ?? (_child = new ObservableList<ResultInfo>());

        public object AssociatedObject { get; set; }


        public object State
        {
            get { return GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        public bool IsMultiSelected
        {
            get { return (bool)GetValue(IsMultiSelectedProperty); }
            set { SetValue(IsMultiSelectedProperty, value); }
        }
        protected bool showVisualChildren;

        /// <summary>
        /// Adds every shown child that is not yet present, appending at the end, so the order can
        /// differ from Child. It then walks backwards, removing entries that are hidden or no
        /// longer in Child; walking backwards keeps RemoveAt from shifting unvisited indices. For
        /// example, Child [a shown, b hidden, c shown] with _visualChild [b] gives [b,a,c] and then
        /// [a,c].
        /// </summary>
        public ObservableCollection<ResultInfo> VisualChild
        {
            get
            {
                showVisualChildren = true;
                if (showVisualChildren)
                {
                    foreach (ResultInfo ri in Child)
                    {
                        if(ri.Show)
                            if(!_visualChild.Contains(ri))
                                _visualChild.Add(ri);
                    }
                    // Both Contains calls scan a list, so a sync costs time proportional to the
                    // product of the two list sizes.
                    for (int i = _visualChild.Count - 1; i >= 0; i--)
                    {
                        if(Child.Contains(_visualChild[i]))
                            if(_visualChild[i].Show)
                                continue;
                        _visualChild.RemoveAt(i);
                    }
                }
                else if (_visualChild.Count > 0)
                {
                    _visualChild.Clear();
                }

                return _visualChild;
            }
        }
        /// <summary>
        /// Returns the same collection as VisualChild without re-syncing it against Child.
        /// </summary>
        public ObservableCollection<ResultInfo> VisualChildNotUpdates => _visualChild;

        public string LocalizedName
        {
            // Falls back to Name when no localized name is set or when it is empty.
            get { return string.IsNullOrEmpty(_localizedName) ? Name : _localizedName; }
            set
            {
                _localizedName = value;
                RaisePropertyChanged("LocalizedName");
            }
        }

        private ImageSource iconImage;
        /// <summary>
        /// Tries GetIconImage twice, then falls back to whatever is cached in iconImage. Exceptions
        /// from missing resources, bad URIs or converters never reach the binding. The retry starts
        /// from whatever the first attempt managed to cache.
        /// </summary>
        public ImageSource IconImage
        {
            get
            {
                try
                {
                    return GetIconImage();
                }
                catch
                {
                    try
                    {
                        return GetIconImage();
                    }
                    catch
                    {
                        return iconImage;
                    }
                }
            }
            set
            {
                // Only stores the image. The next read freezes it when possible and returns it
                // without any lookup.
                iconImage = value;
            }
        }

        /// <summary>
        /// Lookup order: cached image, the Icon object, a language flag chosen from the name, a
        /// flag found from the path's last segment, IconFileUrl, and finally the shell icon for the
        /// path. Each result is cached and frozen when possible, so later reads skip the lookups,
        /// and a frozen image may be used from other threads.
        /// </summary>
        ImageSource GetIconImage()
        {
            ImageSource fileIconUrl = null;
            if (iconImage != null)
            {
                if (iconImage.CanFreeze)
                    iconImage.Freeze();
                return iconImage;
            }
            if (Icon != null)
            {
                // The Icon from System.Drawing is converted into a WPF ImageSource by the shared
                // converter.
                iconImage = IconToBitmapSourceConverter.Instance.Convert(Icon, null) as ImageSource;
                if (iconImage.CanFreeze)
                    iconImage.Freeze();
                return iconImage;
            }
            string flagName = null;
            // For example, the name "de.lproj" gives "de". The result is null only when Name is
            // null, and then the name-based flag check is skipped.
            var nameWithoutExtension = Path.GetFileNameWithoutExtension(Name);
            if (nameWithoutExtension != null)
            {
                if(LanguagesHelper.CheckPossibleLanguageFlagNames(nameWithoutExtension, out flagName))
                {
                    try
                    {
                        iconImage =
                                new BitmapImage(new Uri(@"FileTypes\Flags\" + flagName + ".png", UriKind.RelativeOrAbsolute));
                    }
                    catch (Exception exc)
                    {
                        Console.WriteLine(exc);
                    }
                }
            }

            if (iconImage != null)
            {
                if (iconImage.CanFreeze)
                    iconImage.Freeze();
                return iconImage;
            }
            string folderFlagName = null;
            // For a path ending in "\fr", this gives "fr", which is then looked up directly as a
            // key of PossibleLanguageFlagNames.
            var folderName = Path.GetFileNameWithoutExtension(PathToFolder);
            if (folderName != null)
            {
                if (LanguagesHelper.PossibleLanguageFlagNames.TryGetValue(folderName, out folderFlagName))
                {
                    try
                    {
                        iconImage = new BitmapImage(new Uri(@"FileTypes\Flags\" + folderFlagName + ".png", UriKind.RelativeOrAbsolute));
                    }
                    catch (Exception exc)
                    {
                        Console.WriteLine(exc);
                    }
                }
            }

            if (iconImage != null)
            {
                if (iconImage.CanFreeze)
                    iconImage.Freeze();
                return iconImage;
            }

            // Assigns and tests in one step. IconFileUrl builds a new image on every read, so its
            // result is cached here.
            if ((fileIconUrl = IconFileUrl) != null)
            {
                iconImage = fileIconUrl;
                if (iconImage.CanFreeze)
                    iconImage.Freeze();
                return iconImage;
            }

            // Last resort: the small closed-folder shell icon for PathToFolder, converted to an
            // ImageSource.
            iconImage = IconToBitmapSourceConverter.Instance.Convert(
                 IconHelper.GetIcon(PathToFolder, true, IconSize.Small, FolderType.Closed), null) as ImageSource;
            if (iconImage.CanFreeze)
                iconImage.Freeze();
            return iconImage;
        }

        /// <summary>
        /// When set, this takes priority over every lookup except an already cached image.
        /// </summary>
        public Icon Icon { get; set; }

        public string IconFile
        {
            get
            {
                return GetValue(IconFileProperty) as string;
            }
            set { SetValue(IconFileProperty, value); }
        }


        /// <summary>
        /// An explicit image URI. IconFileUrl returns it before consulting the dictionary.
        /// </summary>
        public static readonly DependencyProperty IconFileProperty =
       DependencyProperty.Register("IconFile", typeof(string), typeof(ResultInfo));

        /// <summary>
        /// Public, static and shared by every node. It maps lower-case keys such as "name.png" to
        /// base64-encoded image data that IconFileUrl decodes.
        /// </summary>
        public static Dictionary<string, string> FoundIconFileDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Returns, in order: the IconFile URI; the exact dictionary entry for the name; a fuzzy
        /// key match when the path is neither an existing file nor an existing folder, or when the
        /// parent is permanent; for items whose Name equals the path or contains ".exe", the folder
        /// entry, the exact entry and packed application resources; and the folder entry for
        /// permanent parents or existing folders. It returns null when nothing matches.
        /// </summary>
        public ImageSource IconFileUrl
        {
            get
            {
                Dictionary<string, string>.KeyCollection keys = FoundIconFileDictionary.Keys;
                byte[] base64decoded = new byte[] { };

                if (!string.IsNullOrEmpty(IconFile))
                {
                    return new BitmapImage(new Uri(IconFile, UriKind.RelativeOrAbsolute));
                }

                // The Replace is case-sensitive and runs before lower-casing. "Setup.exe" becomes
                // "setup.png", but "SETUP.EXE" becomes "setup.exe.png".
                var fileName = Name.Replace(".exe", string.Empty).ToLower() + ".png";
                try
                {
                    // The dictionary indexer throws when the key is missing. Only
                    // ArgumentNullException is handled inside, so a missing key or malformed
                    // base64 falls through to the outer catch and its fuzzy search.
                    var base64value = FoundIconFileDictionary[fileName];
                    try
                    {
                        base64decoded = Convert.FromBase64String(base64value);
                        using (MemoryStream MemStream = new MemoryStream(base64decoded))
                        {
                            // BitmapCacheOption.OnLoad decodes the whole image during Create, so
                            // the memory stream can be disposed by the using block as the method
                            // returns.
                            return BitmapFrame.Create(MemStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                        }
                    }
                    catch (ArgumentNullException)
                    {
                        // Value is null 
                    }
                }
                catch
                {
                    // This test reads Parent.IsPermanent, so it relies on the node having a
                    // parent.
                    if (!File.Exists(PathToFolder) || Parent.IsPermanent)
                    {
                        if (!Directory.Exists(PathToFolder) || Parent.IsPermanent)
                        {
                            #region ## Либо файла нет, либо он постоянен ##
                            foreach (string key in keys)
                            {
                                string keyName = string.Empty;
                                try
                                {
                                    // A key without ".png" makes LastIndexOf return -1 and
                                    // Substring throw. The catch leaves keyName empty, so that key
                                    // is skipped.
                                    keyName = key.Substring(0, key.LastIndexOf(".png"));
                                }
                                catch (Exception)
                                {
                                }

                                if (!string.IsNullOrEmpty(keyName))
                                {
                                    // The first key, in the dictionary's enumeration order, whose
                                    // stem occurs anywhere in the lower-cased name wins. For
                                    // example, the stem "note" matches the name "notepad.exe".
                                    if ((Name.Replace(".exe", string.Empty).ToLower()).IndexOf(keyName) >= 0)
                                    {
                                        try
                                        {
                                            base64decoded = Convert.FromBase64String(FoundIconFileDictionary[key]);

                                            using (MemoryStream MemStream = new MemoryStream(base64decoded))
                                            {
                                                return BitmapFrame.Create(MemStream, BitmapCreateOptions.None,
                                                    BitmapCacheOption.OnLoad);
                                            }
                                        }
                                        catch (ArgumentNullException)
                                        {
                                            // Value is null 
                                        }
                                    }
                                }
                            }

                            #endregion
                        }
                    }
                }

                // This branch covers nodes still named by their full path, and executables. It
                // always returns, ending with null when no candidate is found.
                if (Name == PathToFolder || Name.ToLower().IndexOf(".exe") >= 0)
                {
                    #region ## File name found by Path ##
                    if (Directory.Exists(PathToFolder))
                    {
                        try
                        {
                            // Existing directories take the image stored under the "folder.exe"
                            // key.
                            base64decoded = Convert.FromBase64String(FoundIconFileDictionary["folder.exe"]);

                            using (MemoryStream MemStream = new MemoryStream(base64decoded))
                            {
                                return BitmapFrame.Create(MemStream, BitmapCreateOptions.None,
                                    BitmapCacheOption.OnLoad);
                            }
                        }
                        catch (ArgumentNullException)
                        {
                            // Value is null 
                        }
                    }

                    try
                    {
                        fileName = Name.Replace(".exe", string.Empty).ToLower() + ".png";
                        var base64value = FoundIconFileDictionary[fileName];
                        try
                        {
                            base64decoded = Convert.FromBase64String(base64value);
                            using (MemoryStream MemStream = new MemoryStream(base64decoded))
                            {
                                return BitmapFrame.Create(MemStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                            }
                        }
                        catch (ArgumentNullException)
                        {
                            // Value is null 
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // Packed application resources are tried under Folders first, then under
                    // Files. A missing resource surfaces as an exception, which is swallowed and
                    // moves the lookup on to the next candidate.
                    fileName = "pack://application:,,,/FileTypes/Folders/" + Name.Replace(".exe", string.Empty).ToLower() + ".png";
                    try
                    {
                        if (Application.GetResourceStream(new Uri(fileName)) != null)
                        {
                            return new BitmapImage(new Uri(fileName, UriKind.RelativeOrAbsolute));
                        }
                    }
                    catch
                    {
                    }

                    fileName = "pack://application:,,,/FileTypes/Files/" + Name.Replace(".exe", string.Empty).ToLower() + ".png";
                    try
                    {
                        if (Application.GetResourceStream(new Uri(fileName)) != null)
                        {
                            return new BitmapImage(new Uri(fileName, UriKind.RelativeOrAbsolute));
                        }
                    }
                    catch
                    {
                    }

                    return null;
                    #endregion
                }

                // Items whose parent is a permanent group node get the "folder.exe" image even
                // when no folder exists at their path.
                if (Parent.IsPermanent)
                {
                    #region ## If file is permanent ##
                    try
                    {
                        base64decoded = Convert.FromBase64String(FoundIconFileDictionary["folder.exe"]);

                        using (MemoryStream MemStream = new MemoryStream(base64decoded))
                        {
                            return BitmapFrame.Create(MemStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                        }
                    }
                    catch (ArgumentNullException)
                    {
                        // Value is null 
                    }
                    #endregion
                }

                // An existing directory that did not match any earlier branch also gets the
                // "folder.exe" image.
                if (Directory.Exists(PathToFolder))
                {
                    #region ## Когда это папка я поставил открытую папку ##
                    try
                    {
                        base64decoded = Convert.FromBase64String(FoundIconFileDictionary["folder.exe"]);

                        using (MemoryStream MemStream = new MemoryStream(base64decoded))
                        {
                            return BitmapFrame.Create(MemStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                        }
                    }
                    catch (ArgumentNullException)
                    {
                        // Value is null 
                    }
                    #endregion
                }

                return null;
            }
        }

        /// <summary>
        /// Permanent nodes are the group nodes that FindOrCreate builds from PermanentItems.
        /// ClearChildren keeps them and recurses into them, RebuildTree never collapses them, and
        /// adding children to them turns on ShowVisualChildren.
        /// </summary>
        bool _isPermanent;
        public bool IsPermanent
        {
            get { return _isPermanent; }
            set { _isPermanent = value; }
        }
        #endregion
        #region ##### СОБЫТИЯ #####
        protected virtual void OnSizeChanged(EventArgs e)
        {
            if (SizeChanged != null)
                SizeChanged(this, e);
        }
        protected virtual void OnSelectedSizeChanged(EventArgs e)
        {
            if (SelectedSizeChanged != null)
                SelectedSizeChanged(this, e);
        }
        /// <summary>
        /// Raises the same SelectedSizeChanged event as OnSelectedSizeChanged.
        /// </summary>
        protected virtual void OnDeleteSizeChanged(EventArgs e)
        {
            if (SelectedSizeChanged != null)
                SelectedSizeChanged(this, e);
        }

        /// <summary>
        /// Unless ignoreDeleteChanged is set, and only while the guard flag is set, this pushes the
        /// new value down to every descendant and re-derives every ancestor. It then sets
        /// SelectedSize to the bytes of checked leaves and re-arms the flag. For example, checking
        /// an unchecked folder that holds files of 10 and 20 bytes checks both files, updates the
        /// ancestors and gives the folder a SelectedSize of 30.
        /// </summary>
        private static void OnDeleteChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ResultInfo _ri = d as ResultInfo;
            if (!_ri.ignoreDeleteChanged)
            {
                if (_ri._changeParentAndChildDeleteOnThisDeleteChanged)
                {
                    _ri.RecalculateChildDelete();
                    _ri.RecalculateParentDelete();
                }
                // Descendants written by RecalculateChildDelete still reach this line with their
                // flag cleared, so each of them refreshes its own SelectedSize.
                _ri.SelectedSize = _ri.GetSize();
                _ri._changeParentAndChildDeleteOnThisDeleteChanged = true;
            }
        }
        /// <summary>
        /// Вызывается при изменении значения свойства Count
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCountChanged(EventArgs e)
        {
            if (CountChanged != null)
                CountChanged(this, e);
        }

        /// <summary>
        /// Handles this node's own Count change by re-summing its parent's Count.
        /// </summary>
        private void ResultInfo_CountChanged(object sender, EventArgs e)
        {
            RecalculateParentCount();
        }
        /// <summary>
        /// Вызывается при изменении значения свойства Size
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResultInfo_SizeChanged(object sender, EventArgs e)
        {
            RecalculateParentSize();
        }

        private void ResultInfo_DeleteSizeChanged(object sender, EventArgs e)
        {
            RecalculateParentCheckedSize();
        }

        #endregion

        #region ### methods ###
        /// <summary>
        /// Parent is set before insertion, so both TreePath and the CollectionChanged handler see
        /// the final parent. The insertion adds the child's Size and Count to this node's totals
        /// and re-derives this node's Delete from its children.
        /// </summary>
        public void Add(ResultInfo ri_child)
        {
            ri_child.Parent = this;
            ri_child.TreePath = ri_child.GetTreePath();
            Child.Add(ri_child);
        }


        /// <summary>
        /// A child counts as existing only when both Name and PathToFolder are equal, with
        /// case-sensitive comparison.
        /// </summary>
        public void AddIfNotExists(ResultInfo child)
        {
            if (!Child.Exists(ri => ri.Name == child.Name && ri.PathToFolder == child.PathToFolder))
            {
                Add(child);
            }
        }

        /// <summary>
        /// Show is assigned after insertion, so the VisualChild sync inside the add handler runs
        /// with the child's previous visibility. Show has no change callback; the next read of
        /// VisualChild picks up the new value.
        /// </summary>
        public void Add(ResultInfo ri_child, bool show)
        {

            ri_child.Parent = this;
            ri_child.TreePath = ri_child.GetTreePath();

            Child.Add(ri_child);
            ri_child.Show = show;
        }

        /// <summary>
        /// Every parent link and tree path is set first, and all the children are then inserted in
        /// one AddRange. The add handler sums every item it receives in NewItems.
        /// </summary>
        public void AddRange(IEnumerable<ResultInfo> ri_children)
        {
            foreach (ResultInfo ri in ri_children)
            {
                ri.Parent = this;
                ri.TreePath = ri.GetTreePath();
            }
            Child.AddRange(ri_children);
        }

        public void InitAsChild(IEnumerable<ResultInfo> ri_children, bool show)
        {
            foreach (ResultInfo ri in ri_children)
            {
                ri.Parent = this;
                ri.TreePath = ri.GetTreePath();
                ri.Show = show;
            }
            Child.AddRange(ri_children);
        }

        /// <summary>
        /// Concatenates from this node upward, so the leaf comes first. For example, "a.log" under
        /// "Logs" under "Root" gives "a.log\Logs\Root", the reverse of a file-system path.
        /// </summary>
        string GetTreePath()
        {
            ResultInfo ri;
            string res = (ri = this).PathToFolder;
            while (ri.Parent != null)
            {
                ri = ri.Parent;
                res = res + @"\" + ri.PathToFolder;
            }
            return res;
        }

        /// <summary>
        /// Same walk as GetTreePath, but over LocalizedName, which falls back to Name.
        /// </summary>
        public string GetDisplayTreePath()
        {
            ResultInfo ri;
            string res = (ri = this).LocalizedName;

            while (ri.Parent != null)
            {
                ri = ri.Parent;
                res = res + @"\" + ri.LocalizedName;
            }
            return res;
        }


        /// <summary>
        /// A static event shared by all instances. It is raised for every permanent group node that
        /// FindOrCreate creates.
        /// </summary>
        public static event Action<ResultInfo> PermanentItemAdded;
        protected void RaisePermanentItemAdded(ResultInfo resultInfo)
        {
            var h = PermanentItemAdded;
            if (h != null) h(resultInfo);
        }

        /// <summary>
        /// Splits on "|" and drops empty segments, so "a||b" walks a and then b. It descends by
        /// exact child Name and creates missing nodes, attaching each before going deeper. It
        /// returns the deepest node, or this node when there are no segments.
        /// </summary>
        public ResultInfo FindOrCreate(string childNames)
        {
            var names = childNames.Split(new [] { "|"}, StringSplitOptions.RemoveEmptyEntries);
            ResultInfo parent = this;
            for (int i = 0; i < names.Length; i++)
            {
                var currentResultInfo = parent._findChildByName(names[i]);
                if (currentResultInfo == null)
                {
                    

                    // A name listed in PermanentItems.NameList becomes a permanent group node,
                    // configured from its list entry and announced through PermanentItemAdded.
                    // Other names become plain nodes.
                    if (PermanentItems.NameList.ContainsKey(names[i]))
                    {
                        currentResultInfo = new ResultInfo(names[i])
                        {
                            IsPermanent = true
                        };
                        // ShowPath clears IsPermanent, but whenever the entry is non-null, the
                        // assignment from the entry's IsPermanent a few lines below decides the
                        // final value.
                        if (PermanentItems.NameList[names[i]] != null)
                            if (PermanentItems.NameList[names[i]].ShowPath)
                                currentResultInfo.IsPermanent = false;
                        if (PermanentItems.NameList[names[i]] != null)
                        {
                            currentResultInfo.Delete = PermanentItems.NameList[names[i]].Delete;
                            currentResultInfo.IconFile = PermanentItems.NameList[names[i]].IconFile;
                            currentResultInfo.IsPermanent = PermanentItems.NameList[names[i]].IsPermanent;
                        }

                        currentResultInfo.showVisualChildren = true;
                        RaisePermanentItemAdded(currentResultInfo);
                    }
                    else
                    {
                        currentResultInfo = new ResultInfo(names[i]);
                    }
                    // The node is attached before the walk descends, so later children are added
                    // beneath a node whose parent chain is already in place.
                    parent.Add(currentResultInfo);
                }
                parent = currentResultInfo;
            }
            return parent;
        }
        /// <summary>
        /// Unlike FindOrCreate, this keeps empty segments (StringSplitOptions.None), so "a||b"
        /// looks for a child named "" between a and b. It returns null at the first segment that
        /// has no matching child.
        /// </summary>
        public ResultInfo Find(string childNames)
        {
            var names = childNames.Split(new[] { "|" }, StringSplitOptions.None);
            ResultInfo parent = this;

            foreach (string t in names)
            {
                parent = parent._findChildByName(t);
                if (parent == null)
                    return null;
            }

            return parent;
        }

        /// <summary>
        /// Метод для поиска необходимой папки/файла среди уже созданных
        /// </summary>
        /// <param name="name">Имя папки или файла, которое необходимо найти</param>
        /// <returns>Папку или null, если ничего не нашлось</returns>
        private ResultInfo _findChildByName(string name)
        {
            // The first child whose Name equals the argument exactly, compared case-sensitively,
            // is returned. Later children with the same name cannot be reached.
            foreach (ResultInfo ri in Child)
            {
                if (ri.Name == name)
                    return ri;
            }

            return null;
        }

        #region ## Все нижние подсчет Count, Size, Delete, визуализации ##
        /// <summary>
        /// Если у папки количество подпапок или файлов изменилсь (добавилось или удалилось),
        /// то все родительские папки должны поменять свои значения на правильные
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="NotifyCollectionChangedEventArgs"/> that contains the event data.</param>
        private void Child_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // On Add, the added items' Count and Size are summed and added to this node. Each
            // setter then climbs to the ancestors through the self-handlers. For example, a node
            // of 100 bytes that receives children of 30 and 20 bytes becomes 150.
            if (e.Action == NotifyCollectionChangedAction.Add &&
                e.NewItems != null && e.NewItems.Count > 0)//Добавляем 
            {
                #region Recalculating
                // With this set, the Size write below mirrors SelectedSize when the node is
                // checked.
                isNewOrAdded = true;
                if (IsPermanent)
                    ShowVisualChildren = true;
                int count = 0;
                long size = 0;
                var enumerator = e.NewItems.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ResultInfo ri = ((ResultInfo)enumerator.Current);
                        count += ri.Count;
                        size += ri.Size;
                    }
                }
                finally
                {
                    var disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                // Size is written before Count, so the checked-size update inside the Size setter
                // has already climbed the tree when Count changes.
                Size += size;

                Count += count;

                // The guard flags on this node and its ancestors are cleared first, so re-deriving
                // Delete from the children does not push the result back down into them.
                _setFlagToParentsAndThis(false);
                RecalculateParentAndThisDelete();

                #endregion
                // Reading VisualChild syncs _visualChild with Child; the string itself is
                // discarded.
                var a = VisualChild.ToString();
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Only the first removed item's Size and Count are subtracted.
                if (e.OldItems == null || e.OldItems.Count == 0) return;
                // Cleared so the Size setter re-sums SelectedSize from checked children instead of
                // mirroring Size.
                isNewOrAdded = false;
                Size -= ((ResultInfo)e.OldItems[0]).Size;
                Count -= ((ResultInfo)e.OldItems[0]).Count;
                if (needToRecalcDelete)
                {
                    _setFlagToParentsAndThis(false);
                    RecalculateParentAndThisDelete();
                }
                var a = VisualChild.ToString();
                // AfterClean is invoked after every removal, whether it came from Clean,
                // ClearChildren or RebuildTree.
                if (AfterClean != null)
                    AfterClean(this);
            }
        }

        /// <summary>
        /// A per-node callback, run by the remove branch of the child-list handler with this node
        /// as its argument.
        /// </summary>
        public Action<ResultInfo> AfterClean;

        /// <summary>
        /// Removes the non-permanent children and recurses into the permanent ones. With the
        /// default false, needToRecalcDelete is lowered around each removal, so the Delete states
        /// are left as they were while the sizes are still subtracted.
        /// </summary>
        public void ClearChildren(bool needRecalcdelete = false)
        {
            for (int i = 0; i < Child.Count; i++)
            {
                var cur = Child[i];

                if (!cur.IsPermanent)
                {


                    if (!needRecalcdelete)
                    {
                        needToRecalcDelete = false;
                        Child.RemoveAt(i);
                        needToRecalcDelete = true;
                    }
                    else Child.RemoveAt(i);
                    // After RemoveAt, the next child moves into index i, so the index steps back
                    // to visit it.
                    i--;
                }
                else
                    cur.ClearChildren(needRecalcdelete);
            }
        }

        public void ForceClearChildren()
        {
            for (int i = 0; i < Child.Count; i++)
            {
                var cur = Child[i];
                if (!cur.IsPermanent)
                {
                    Child.Clear();
                    Size = 0;
                    Count = 0;
                }
                else
                    cur.ForceClearChildren();
            }
        }

        public void ForceClearAll()
        {
            _child.Clear();
            _visualChild.Clear();
            GC.Collect();
        }

        /// <summary>
        /// Метод выполняется, если в дочернеих папках произошли изменения
        /// а в этой папке счетчики не соответствуют истинным значением 
        /// </summary>
        private void RecalculateParentCount()
        {

            // Re-sums every sibling, including this node, rather than applying a delta. The
            // parent's Count setter raises its own event and repeats the step one level up.
            if (Parent != null)
            {
                int res = 0;
                foreach (ResultInfo ri in Parent.Child)
                {
                    res += ri.Count;
                }

                Parent.Count = res;
            }
        }
        /// <summary>
        /// Re-sums the Size of every sibling. The parent's Size setter already re-derives the
        /// parent's SelectedSize and climbs the tree before the extra checked-size pass below runs.
        /// </summary>
        private void RecalculateParentSize()
        {
            if (Parent != null)
            {
                long res = 0;
                foreach (ResultInfo ri in Parent.Child)
                {
                    res += ri.Size;
                }

                Parent.Size = res;

                RecalculateParentCheckedSize();
            }
        }

        /// <summary>
        /// Children that are checked or partly checked count, and unchecked ones are ignored. For
        /// example, children with SelectedSize 10 (true), 20 (null) and 40 (false) give the parent
        /// 30.
        /// </summary>
        private void RecalculateParentCheckedSize()
        {
            if (Parent != null)
            {
                long res = 0;
                foreach (ResultInfo ri in Parent.Child)
                {
                    if (ri.Delete != false)
                    {
                        res += ri.SelectedSize;
                    }
                }
                Parent.SelectedSize = res;
            }
        }

        /// <summary>
        /// Same rule over this node's own children. A node with no children gets 0.
        /// </summary>
        private void RecalculateCheckedSize()
        {
            long res = 0;
            foreach (ResultInfo ri in Child)
            {
                if (ri.Delete != false)
                {
                    res += ri.SelectedSize;
                }
            }
            SelectedSize = res;

        }

        #endregion


        /// <summary>
        /// Guard flags on all ancestors are cleared so that their Delete writes do not push back
        /// down. Each level scores its children: true counts 1, null 0.5 and false 0. A score of
        /// zero means unchecked, a score equal to the child count means checked, and anything else
        /// means partly checked. For example, children true, true and null score 2.5 of 3, which
        /// gives null.
        /// </summary>
        private void RecalculateParentDelete()
        {

            _setFlagToParents(false);
           
            var parent = Parent;
            while (parent != null)
            {
                double countChecked = 0;
                foreach (ResultInfo ri in parent.Child)
                {
                    if (ri.Delete == true)
                    {
                        countChecked++;
                    }
                    else if (ri.Delete == null)
                    {
                        countChecked += 0.5;
                    }
                }

                // The zero test comes first, so a parent whose child list is empty becomes
                // unchecked.
                if (countChecked == 0)
                    parent.Delete = false;
                else if (countChecked == parent.Child.Count)
                    parent.Delete = true;
                else
                {
                    parent.Delete = null;
                }

                parent = parent.Parent;
            }
            _setFlagToParents(true);
        }


        /// <summary>
        /// Holds the snapshot taken by MemorizeDeleteState. It defaults to false until a snapshot
        /// is taken.
        /// </summary>
        public bool? MemorizedDelete
        {
            get
            {
                return _memorizedDelete;
            }
            set
            {
                _memorizedDelete = value;
            }
        }

        private bool? _memorizedDelete = false;

        /// <summary>
        /// With goToParent true, the call first climbs to the root and snapshots the whole tree
        /// from there. The recursive calls pass false and only go down. For example, calling it on
        /// a leaf records every node in the tree.
        /// </summary>
        public void MemorizeDeleteState(bool goToParent = true)
        {
            if (Parent != null && goToParent)
            {
                Parent.MemorizeDeleteState();
                return;
            }
            MemorizedDelete = Delete;
            foreach (var child in Child)
            {
                child.MemorizeDeleteState(false);
            }
        }

        /// <summary>
        /// Restores this subtree parent-first. Each write fires OnDeleteChanged and propagates, and
        /// the children's own snapshots then overwrite what was pushed into them.
        /// </summary>
        public void RestoreDeleteState()
        {
            Delete = MemorizedDelete;
            foreach (var child in Child)
            {
                child.RestoreDeleteState();
            }
        }

        /// <summary>
        /// This node's own guard flag is cleared while its Delete is re-derived, so the write does
        /// not push into the children. Scoring is the same as in RecalculateParentDelete.
        /// </summary>
        private void RecalculateParentAndThisDelete()
        {
            SetFlagToThis(false);

            double countChecked = 0;

            foreach (ResultInfo ri in Child)
            {
                if (ri.Delete == true)
                {
                    countChecked++;
                }
                else if (ri.Delete == null)
                {
                    countChecked += 0.5;
                }
            }

            if (countChecked == 0)
                Delete = false;
            else if (countChecked == Child.Count)
                Delete = true;
            else
                Delete = null;
 
            RecalculateParentDelete();

            SetFlagToThis(true);
        }



        #region ## Для снятия флага для вызова события при установке delete ##
        /// <summary>
        /// Cнятие флага для вызова события при установке delete
        /// </summary>
        private void RecalculateChildDelete()
        {
            // Reading VisualChild syncs it first. When no child is shown, the children keep their
            // own Delete values.
            if (VisualChild.Count <= 0) return;
            // Guard flags on all descendants are cleared first, so each child's change callback
            // only refreshes its own SelectedSize. This loop then propagates explicitly by
            // recursion.
            _setFlagToChild(false);

            if (Child != null)
            {
                foreach (ResultInfo ri_Child in Child)
                {
                    ri_Child.Delete = Delete;
                    ri_Child.RecalculateChildDelete();

                }
            }
            _setFlagToChild(true);

        }

        /// <summary>
        /// Unchecked subtrees contribute 0, leaves contribute their Size, and folders contribute
        /// the sum over their children. For example, a checked folder holding files of 10 bytes
        /// (true) and 20 bytes (false) gives 10.
        /// </summary>
        private long GetSize()
        {
            if (Delete == false)
            { return 0; }
            // A leaf that is partly checked (null) still counts its full Size.
            if (Child == null || Child.Count == 0)
            {
                return Size;
            }
            

            long size =  0;
            foreach (var ri in Child)
            {
                size += ri.GetSize();
            }
            return size;
        }




        /// <summary>
        /// Sets the flag on every descendant, but not on this node.
        /// </summary>
        private void _setFlagToChild(bool flag)
        {
            if (Child == null) return;
            foreach (var child in Child)
            {
                child._changeParentAndChildDeleteOnThisDeleteChanged = flag;
                child._setFlagToChild(flag);
            }
        }
        /// <summary>
        /// Sets the flag on every ancestor, but not on this node.
        /// </summary>
        private void _setFlagToParents(bool flag)
        {
            if (Parent == null) return;
            Parent._changeParentAndChildDeleteOnThisDeleteChanged = flag;

            Parent._setFlagToParents(flag);
        }

        private void _setFlagToParentsAndThis(bool flag)
        {
            _changeParentAndChildDeleteOnThisDeleteChanged = flag;
            _setFlagToParents(flag);
        }

        public void SetFlagToThis(bool flag)
        {
            _changeParentAndChildDeleteOnThisDeleteChanged = flag;
        }
        #endregion
        #endregion

        #region ## События из INotifyPropertyChanged использовать без подписки ##

        /// <summary>
        /// Метод, запускающий событие PropertyChanged.
        /// </summary>
        /// <param name="propName">Название свойства</param>
        protected virtual void RaisePropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Bindings that show the node as text display its Name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }


        /// <summary>
        /// Depth-first clean. The node reads its own properties through the dispatcher, cleans a
        /// snapshot of its children first when it is not unchecked, and then handles itself. A
        /// checked item that is marked to clean and has an existing file or a Remove delegate is
        /// deleted, unless fakeClean is set. Its progress is reported and it is detached from its
        /// parent on the UI thread.
        /// </summary>
        public void Clean(PauseObject pauseObj, ICleanController cleanController, bool canDeleteThisIfZeroChildren = false, bool fakeClean = false)
        {
            try
            {
                #region ## Взятие полей ##
                string name = null;
                string currentCleanType = null;
                long size = 0;
                ResultInfo parent = null;
                bool? delete = null;
                // Without a WPF application, the locals keep their defaults: name null and delete
                // null. Children are still visited, and File.Exists(null) returns false.
                if (System.Windows.Application.Current != null)
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)delegate
                    {
                        name = PathToFolder;
                        size = Size;
                        parent = Parent;
                        delete = Delete;
                        currentCleanType = CurrentCleanType;
                    });
                #endregion
                bool hasVisibleChildren = false;
                if (delete != false)
                {
                    #region ## Устанавливаем показ детей##
                    // Children are copied into an array, so removals made while cleaning them do
                    // not disturb this loop.
                    var childArray = new ResultInfo[Child.Count];
                    Child.CopyTo(childArray, 0);
                    if (System.Windows.Application.Current != null)
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)delegate
                        {
                            foreach (ResultInfo r in childArray)
                                if (r.Show)
                                {
                                    hasVisibleChildren = true;
                                    break;
                                }
                        });
                    #endregion
                    // When no child is shown, the removals triggered by cleaning the children skip
                    // re-deriving the three-state checks.
                    needToRecalcDelete = hasVisibleChildren;
                    foreach (var child in childArray)
                    {
                        // Blocks the worker until the Resume handle is signalled whenever a pause
                        // is requested; this check runs before each child.
                        if (pauseObj.Pause) pauseObj.Resume.WaitOne(Timeout.Infinite, true);
                        child.Clean(pauseObj, cleanController, true, fakeClean);
                    }

                    needToRecalcDelete = true;

                }
                try
                {
                    #region ## Чистим ##

                    if (pauseObj.Pause) pauseObj.Resume.WaitOne(Timeout.Infinite, true);


                    // A Remove delegate lets an item be cleaned even when no file exists at its
                    // path.
                    if (File.Exists(name) || Remove != null)
                    {
                        if (delete == true && MarkedToClean)
                        {
                            if(currentCleanType!=null)
                            {
                                cleanController.CurrentCleanType = currentCleanType;
                            }
                            FileIOHelper.CleanPathChange(name);
                            if (!fakeClean)
                            {
                                if (Remove != null)
                                {
                                    Remove(name);
                                }
                                else
                                {
                                    FileInfo info = new FileInfo(name);
                                    // The length is read before deletion so it can be logged. Any
                                    // exception here, or the rethrow below, is caught by the catch
                                    // around this step, so the walk goes on with the siblings.
                                    string length = info.Length.ToString();
                                    try
                                    {
                                        File.Delete(name);
                                        #region ## LOG

                                        LoggersSCFFM.Current.LogInfo("removed: "
                                                                                        + length + " "
                                                                                        + name);
                                        #endregion
                                    }
                                    catch (Exception exc)
                                    {
                                        FileIOHelper.ErrorList.Add(name + " - " + exc.Message);
                                        #region ## LOG ##

                                        LoggersSCFFM.Current.LogWarning("failed to delete "
                                            + length + " "
                                            + name, exc);
                                        #endregion


                                        // The failure has already been added to ErrorList and the
                                        // log. The surrounding catch absorbs this rethrow.
                                        throw exc;
                                    }
                                }

                            }
                            // Progress is reported with the size read at the start, also when
                            // fakeClean skipped the deletion.
                            ReportCleanProgress(size);


                            // Detaching on the UI thread runs the parent's remove branch, which
                            // subtracts this node's Size and Count up the tree.
                            if (parent != null && System.Windows.Application.Current != null)
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)(() => Parent.Child.Remove(this)));
                        }
                    }
                    else if ((Child.Count == 0 && parent != null) && canDeleteThisIfZeroChildren)
                    {
                        // Reached for a child that was not deleted itself but has no children left
                        // after cleaning. The empty node is detached from its parent and logged.
                        LoggersSCFFM.Current.LogWarning("can't delete "
                                            + name);

                        if (System.Windows.Application.Current != null)
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)(() => Parent.Child.Remove(this)));
                    }
                    #endregion
                }
                catch (Exception)
                {
                }

                // Re-armed whether or not the item was deleted, so a later clean starts with every
                // item marked.
                MarkedToClean = true;

                // CleanFinished is posted asynchronously to the UI thread with the worker thread
                // as its argument. Exceptions from handlers are swallowed.
                if (CleanFinished != null)
                {
                    var currentthread = Thread.CurrentThread;
                    if (Application.Current != null)
                    {
                        var dispatcherOperation = Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                            (ThreadStart)delegate
                            {
                                try
                                {
                                    CleanFinished(currentthread);
                                }
                                catch { }
                            });

                    }
                }
            }
            catch (Exception err)
            {
                // Outer failures are rethrown only when a WPF application with a dispatcher
                // exists; otherwise they are swallowed.
                if (Application.Current != null && Application.Current.Dispatcher != null)
                    throw err;

            }
        }

        public event Action<long> CleanProgressChanged;
        public event Action<Thread> CleanFinished;
        /// <summary>
        /// Climbs to the first node, starting with this one, that has a CleanProgressChanged
        /// handler. Parent is read through the dispatcher, so without a WPF application the report
        /// stops at this node.
        /// </summary>
        public void ReportCleanProgress(long diffSize)
        {
            ResultInfo parent = null;
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)delegate
                {
                    parent = Parent;

                });
            if (CleanProgressChanged != null)
                CleanProgressChanged(diffSize);
            else if (parent != null)
                parent.ReportCleanProgress(diffSize);
        }

        /// <summary>
        /// Clears both events on this node only; descendants keep their own handlers.
        /// </summary>
        public void RemoveCleanFinishedHandlers()
        {
            CleanFinished = null;
            CleanProgressChanged = null;
        }
        /// <summary>
        /// A custom deletion action. When set, Clean and FillWithCleanableChildren treat the item
        /// as deletable even without a file, and Clean calls it instead of File.Delete.
        /// SetLanguageLocalizedName assigns a recursive directory delete.
        /// </summary>
        public Action<string> Remove { get; set; }



        #region ## Локализация у файлов папок ##

        /// <summary>
        /// Takes the last path segment as a language code, through regExp group 1 or a fallback
        /// pattern, and maps it through LanguagesHelper. It builds a CultureInfo from the code or
        /// from an LCID, using its DisplayName as LocalizedName and its codes for a flag icon. It
        /// then may set Remove to delete the language directory beneath pathToFolder.
        /// </summary>
        public void SetLanguageLocalizedName(string regExp, string unknownLanguageName, string pathToFolder)
        {
            int pos;
            // Requires a separator after index 0 and at least two characters after it. For
            // example, "C:\x\de" has length 7 and a separator at 4, so 4 <= 4 passes and the
            // segment is "de".
            if ((pos = PathToFolder.LastIndexOf(Path.DirectorySeparatorChar)) > 0)
            {
                if (pos <= PathToFolder.Length - 3)
                {

                    try
                    {
                        string secondPart = PathToFolder.Substring(pos + 1, PathToFolder.Length - pos - 1);
                        Regex reg = new Regex(regExp);
                        Match m = reg.Match(secondPart);
                        string LanguageFolderName = string.Empty;
                        if (m.Success)
                        {
                            // The first capture group of the caller's pattern gives the code,
                            // lower-cased.
                            LanguageFolderName = m.Groups[1].Value.ToLower();
                            TrySetFlagImage(LanguageFolderName);
                        }
                        else
                        {
                            // When the caller's pattern does not match, the whole match of a
                            // fallback pattern is used as the code instead.
                            Regex reg2 = new Regex(@"(?!\b.*\.).+");
                            m = reg2.Match(secondPart);
                            LanguageFolderName = m.Groups[0].Value.ToLower();
                            TrySetFlagImage(LanguageFolderName);
                        }


                        DirectoryInfo parentDir = new FileInfo(PathToFolder).Directory;

                        string newCurrentLanguageFolderName = null;
                        if (LanguagesHelper.CheckPossibleLanguageNames(LanguageFolderName, out newCurrentLanguageFolderName))
                        {
                            LanguageFolderName = newCurrentLanguageFolderName;
                            TrySetFlagImage(newCurrentLanguageFolderName);
                        }

                        try
                        {
                            CultureInfo lc;
                            int intLCID;

                            // Purely numeric segments are taken as LCIDs, and the culture's name
                            // may then be remapped through LanguagesHelper.
                            if (int.TryParse(LanguageFolderName, out intLCID))
                            {
                                lc = new CultureInfo(intLCID);

                                if (LanguagesHelper.CheckPossibleLanguageNames(lc.Name.ToLower(), out newCurrentLanguageFolderName))
                                {
                                    LanguageFolderName = newCurrentLanguageFolderName;
                                    lc = new CultureInfo(LanguageFolderName);
                                }
                            }
                            else
                                lc = new CultureInfo(LanguageFolderName);

                            LocalizedName = lc.DisplayName;

                            TrySetFlagImage(lc.TwoLetterISOLanguageName);
                            TrySetFlagImage(lc.Name);
                        }
                        catch (Exception)
                        {
                            if (parentDir != null)
                            {
                                LanguageFolderName = parentDir.Name;
                                parentDir = parentDir.Parent;
                            }
                            else
                            {
                                // Reached only when the path has no parent directory. The node
                                // shows unknownLanguageName with the closed-folder icon.
                                LocalizedName = unknownLanguageName;
                                iconImage = new BitmapImage(new Uri(@"FileTypes\Closed.png", UriKind.RelativeOrAbsolute));
                            }
                        }
                    }
                    catch
                    {
                        LocalizedName = unknownLanguageName;
                        iconImage = new BitmapImage(new Uri(@"FileTypes\Closed.png", UriKind.RelativeOrAbsolute));
                    }

                    // For an existing file, up to three directory levels are checked, comparing
                    // each case-insensitively with pathToFolder, while fullName remembers the
                    // level below. For example, with pathToFolder "C:\App" and file
                    // "C:\App\de\sub\a.txt", the match happens at the third step and Remove
                    // deletes "C:\App\de" recursively.
                    var fi = new FileInfo(PathToFolder);
                    if (fi.Exists)
                    {
                        try
                        {
                            var di = fi.Directory;
                            string fullName = string.Empty;
                            for (int i = 0; i < 3; i++)
                            {
                                if (string.Equals(di.FullName, pathToFolder, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // If the file sits directly in pathToFolder, fullName is still
                                    // empty, so no Remove is set.
                                    if (string.IsNullOrWhiteSpace(fullName)) break;
                                    Remove = (s) =>
                                    {
                                        try
                                        {
                                            Directory.Delete(fullName, true);
                                            LoggersSCFFM.Current.LogInfo("directory deleted " + fullName);
                                        }
                                        catch (Exception exc)
                                        {
                                            LoggersSCFFM.Current.LogWarning("dir not deleted " + fullName, exc);
                                            // The rethrow goes back to Clean, which records
                                            // nothing further and moves on.
                                            throw;
                                        }

                                    };
                                    break;

                                }
                                fullName = di.FullName;
                                di = di.Parent;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns at once when an icon is already cached, so among several calls the first one
        /// that finds a flag wins.
        /// </summary>
        private void TrySetFlagImage(string letters)
        {
            if (iconImage != null)
                return;
            string flagName = null;
            if (LanguagesHelper.CheckPossibleLanguageFlagNames(letters, out flagName))
            {
                try
                {
                    iconImage = new BitmapImage(new Uri(string.Format(@"FileTypes\Flags\{0}.png", flagName),
                        UriKind.RelativeOrAbsolute));
                }
                catch
                {
                }
            }

        }
        #endregion

        /// <summary>
        /// Post-order rebuild: children first, with canChangeThisName true, then this node. A
        /// hidden node, or one with no shown child, is left as it is. A non-permanent node with
        /// fewer than two children is dissolved into its parent; otherwise, rooted child names are
        /// shortened.
        /// </summary>
        public void RebuildTree(bool canChangeThisName = false)
        {
            ResultInfo parent = null;
            
            var ieShow = Show;
            parent = Parent;


            // Hidden nodes are not descended into.
            if (!ieShow) return;
            var childArray = new ResultInfo[Child.Count];
            Child.CopyTo(childArray, 0);
            var hasVisibleChildren = false;
            foreach (var child in childArray)
            {
                if (child.Show)
                {
                    hasVisibleChildren = true;
                }
                child.RebuildTree(true);
            }
            
            #region ## Перестройка дерева ##
            try
            {
                // Returning here skips both the collapse and the renaming.
                if (!hasVisibleChildren) return;
                
                #region ## Копируем массив детей ##
                childArray = new ResultInfo[Child.Count];
                Child.CopyTo(childArray, 0);
                #endregion

                #region ## Удаление папки, если она содержит 1 дочернюю папку, и замена родителем удалённой ##

                // A non-permanent node with one child, or none, that still has a parent is
                // replaced in that parent by its children. Repeated over the tree, a chain of
                // single-child folders becomes one node carrying the top folder's name.
                if (Child.Count < 2)
                {
                    if (parent != null)
                    {
                        if (!IsPermanent)
                        {
                            // The index is taken before any insert. Inserting from the last child
                            // to the first at that same index leaves the children in their
                            // original order, ahead of this node.
                            int index = parent.Child.IndexOf(this);

                            // Children take this node's Name, LocalizedName, ExeFile and
                            // Description. When canChangeThisName is true, a child that is an
                            // existing file keeps its own.
                            for (int i = childArray.Length - 1;
                                i >= 0;
                                i--)
                            {
                                if (!canChangeThisName || !File.Exists(childArray[i].PathToFolder))
                                {
                                    childArray[i].Name = Name;
                                    if (childArray[i]._localizedName != null)
                                        childArray[i].LocalizedName = LocalizedName;
                                    childArray[i].ExeFile = ExeFile;
                                    childArray[i].Description = Description;
                                }
                                childArray[i].Parent = parent;
                                parent.Child.Insert(index, childArray[i]);
                            }

                            isNewOrAdded = true;
                            // Zeroing Size first makes the parent, which already counted the
                            // inserted children, subtract nothing when this node is removed next.
                            Size = 0;
                            parent.Child.Remove(this);
                            
                            ShowVisualChildren = true;
                            return;
                        }
                    }
                }
                #endregion



                #region  ## Разделяем частные случаи with a name of an drive ##
                // Rooted child names are grouped by their last segment. A unique ending becomes
                // the child's whole name. Where several share an ending and split into the same
                // number of parts, only the differing segments are kept before the ending. For
                // example, "C:\A\Temp" and "D:\A\Temp" become "C:\Temp" and "D:\Temp".
                Dictionary<string, List<string[]>> keyValuePairs = new Dictionary<string, List<string[]>>();
                Dictionary<ResultInfo, string> dictForNames = new Dictionary<ResultInfo, string>();

                foreach (var child in childArray)
                {

                    if (Path.IsPathRooted(child.Name))// Drive letter
                    {
                        var parts = child.Name.Split(Path.DirectorySeparatorChar);
                        var ending = parts[parts.Length - 1];


                        if (!keyValuePairs.ContainsKey(ending))
                        {
                            keyValuePairs.Add(ending, new List<string[]>());
                        }
                        keyValuePairs[ending].Add(parts);
                        dictForNames.Add(child, ending);
                    }
                    else
                    {
                        dictForNames.Add(child, child.Name);
                    }
                }

                foreach (var child in childArray)
                {
                    var nameForCurrentChild = dictForNames[child];
                    if (!keyValuePairs.ContainsKey(nameForCurrentChild) || keyValuePairs[nameForCurrentChild].Count <= 1)
                    {
                        child.Name = nameForCurrentChild;
                        continue;
                    }

                    var listForCurrentEnding = keyValuePairs[nameForCurrentChild];

                    // Names in a group with differing part counts are left unchanged.
                    if (listForCurrentEnding.TrueForAll(sArr => sArr.Length == listForCurrentEnding[0].Length))
                    {
                        var parts = child.Name.Split(Path.DirectorySeparatorChar);
                        string newName = "";
                        for (int i = 0; i < parts.Length - 1; i++)
                        {
                            // A segment is kept only if at least one name in the group differs at
                            // that position.
                            if (!listForCurrentEnding.TrueForAll(sArr => sArr[i] == parts[i]))
                            {
                                newName += parts[i] + @"\";
                            }
                        }
                        newName += nameForCurrentChild;
                        child.Name = newName;
                    }
                }

            #endregion
                
                ShowVisualChildren = true;
            }
            catch (Exception)
            {
            }
            #endregion
        }

        /// <summary>
        /// Compares case-insensitively under the current culture against the direct children's
        /// PathToFolder only.
        /// </summary>
        public bool ContainsPath(string path)
        {
            if (Child != null)
                foreach (ResultInfo ri in Child)
                {
                    if (string.Compare(path, ri.PathToFolder, StringComparison.CurrentCultureIgnoreCase) == 0)
                        return true;
                }

            return false;
        }
        /// <summary>
        /// Turns the flag on for every ancestor, but not for this node.
        /// </summary>
        public void EnableParentVisualChild()
        {
            var ri = Parent;
            while (ri != null)
            {
                ri.ShowVisualChildren = true;
                ri = ri.Parent;
            }
        }


        public bool IsBeingProcessed { get; set; }

        public string ExeFile
        {
            get; set;
        }
        /// <summary>
        /// Collects the cleanable items, sorts them by ascending Size and finds a run of adjacent
        /// sizes that reaches returnedSize. Everything outside the run is unmarked, so Clean skips
        /// it. For example, sizes 5, 10, 20 and 40 with a target of 25 keep 10 and 20.
        /// </summary>
        public void MarkToClean(long returnedSize)
        {
            List<ResultInfo> plainRepresentation = new List<ResultInfo>();

            FillWithCleanableChildren(plainRepresentation);
            // Returns the sign of the difference rather than casting it, so large long sizes
            // cannot overflow an int comparison result.
            plainRepresentation.Sort((ResultInfo ri1, ResultInfo ri2) =>
            {
                var diff = ri1.Size - ri2.Size;
                if (diff > 0)
                {
                    return 1;
                }

                if (diff < 0)
                {
                    return -1;
                }

                return 0;
            });

            int tempLeftIndex = 0;

            int tempRightIndex = 0;

            long currentSize = 0;
            int i = 0;


            // Accumulates from the smallest item until the sum reaches the target. If it never
            // does, i ends at the count, and the later loops unmark nothing.
            for (; i < plainRepresentation.Count; i++)
            {
                currentSize += plainRepresentation[i].Size;
                if (currentSize >= returnedSize)
                {
                    break;
                }
            }
            tempRightIndex = i;

            // Only on overshoot, the sum is rebuilt backwards from the right end until it reaches
            // the target, giving the left end. In the example, 20 and then 30 reaches 25 at index
            // 1.
            if (currentSize > returnedSize)
            {
                currentSize = 0;
                for (; i >= 0; i--)
                {
                    currentSize += plainRepresentation[i].Size;
                    if (currentSize >= returnedSize)
                    {
                        break;
                    }
                }
                tempLeftIndex = i;
            }



            // Items smaller than the run and larger than it lose their mark.
            for (i = 0; i < tempLeftIndex; i++)
            {
                plainRepresentation[i].MarkedToClean = false;
            }

            for (i = tempRightIndex + 1; i < plainRepresentation.Count; i++)
            {
                plainRepresentation[i].MarkedToClean = false;
            }
        }

        /// <summary>
        /// Adds checked children that have an existing file or a Remove delegate, and descends into
        /// children that are checked or partly checked. Unchecked subtrees are skipped entirely.
        /// </summary>
        private void FillWithCleanableChildren(List<ResultInfo> plainRepresentation)
        {
                for (int i = 0; i < Child.Count; i++)
                {
                    if (Child[i].Delete == true)
                    {
                        if (File.Exists(Child[i].PathToFolder) || Child[i].Remove != null)
                        plainRepresentation.Add(Child[i]);
                    }

                    if (Child[i].Delete != false)
                        Child[i].FillWithCleanableChildren(plainRepresentation);
                }
        }
    }
}
