/*
 * Backs the main window: it builds the list of navigation pages, switches the UI language by
 * swapping the last merged resource dictionary, and polls the serial port of the page at the
 * selected index. The three static SerialPortHelper instances and OpenPortStatueDic are shared
 * state read here and reachable from other code. The constructor sets the label strings before
 * calling LoadItem, because the page items take their names from those labels. A background loop
 * runs every 5 seconds. When the entry for the page at the selected index is true but that page's
 * port is closed, it queues one snackbar notice and removes the entry.
 */
#nullable disable
using LoraDebugTool.Model;
using LoraDebugTool.Unitity;
using LoraDebugTool.Unitity.SerialPortUtil;
using LoraDebugTool.UsControlView;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;



namespace LoraDebugTool.Domain
{
    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// One helper per page. ChangeLang closes all three after a language switch.
        /// </summary>
        public static SerialPortHelper HomeserialPortHelper = new SerialPortHelper();
        public static SerialPortHelper PvtToolserialPortHelper = new SerialPortHelper();
        public static SerialPortHelper TransserialPortHelper = new SerialPortHelper();

        /// <summary>
        /// Each key identifies the port owner. The loop below reads 1 for the home control and 2
        /// for the PvtTool page. For transparent mode it reads the integer value of
        /// SerialPortTypeEnum.FWUpgrade.
        /// </summary>
        public static Dictionary<int ,bool> OpenPortStatueDic = new Dictionary<int, bool>();

        /// <summary>
        /// These are kept so LangSwitcher can rebuild the page list with the same queue and startup
        /// page that the constructor used.
        /// </summary>
        ISnackbarMessageQueue CurrsnackbarMessageQueue;
        MainWindow CurrMainWindowView;
        string currstartupPage = string.Empty;

        public MainWindowViewModel(MainWindow mainWindowView,ISnackbarMessageQueue snackbarMessageQueue, string startupPage)
            :base()
        {
            CurrMainWindowView= mainWindowView;

            // LanguageInfo holds the language the toggle switches to, not the current one. A
            // culture named "zh-CN" gives "EN", and exactly "en" gives "ZH-CN". Any other name,
            // such as "en-US", leaves it null.
            var cultureInfo= Thread.CurrentThread.CurrentCulture.Name;

            if(cultureInfo.ToUpper()=="ZH-CN")
            {
                LanguageInfo = "EN";
            }
            if(cultureInfo.ToUpper()=="EN")
            {
                LanguageInfo = "ZH-CN";
            }

            // These must be set before LoadItem, since DemoItem names are taken from these three
            // strings.
            this.ModuleFunctionName= LangResouorce.GetText("System_Module_Function_Name");
            this.DownloadProgramName= LangResouorce.GetText("Download_Program");
            this.ModuleDebugTool = LangResouorce.GetText("PvtModuleText");

            // The command parameter is ignored. Each execution cycles to the next language file.
            this.ChangeLangCommand = new AnotherCommandImplementation((o) =>
            {
                ChangeLang();
            });

            CurrsnackbarMessageQueue = snackbarMessageQueue;
            currstartupPage = startupPage;
            this.LoadItem(snackbarMessageQueue,startupPage);


            //高频率循环检查端口状态
            Task.Run(() =>
            {
                // This loop has no exit condition. Each pass checks only the case matching the
                // current _selectedIndex, then sleeps at the bottom.
                while (true)
                {
                    try
                    {

                        switch (_selectedIndex)
                        {
                            case 0:

                                // The static view model stays null until that page has been
                                // created. Until then the check is skipped.
                                if (HomeControl.CurrHomeViewModel!=null)
                                {
                                    if (!HomeserialPortHelper.mySerialPort.IsOpen)
                                    {
                                        // This reset happens on every pass while the port is
                                        // closed, not only when a notice is raised.
                                        HomeControl.CurrHomeViewModel.IsSaveComplete = false;
                                        if (OpenPortStatueDic.ContainsKey(1))
                                        {
                                            if (OpenPortStatueDic[1])
                                            {

                                                // BeginInvoke moves onto the UI thread so that
                                                // FromCurrentSynchronizationContext captures the
                                                // dispatcher context. After the one-second sleep
                                                // task, the continuation enqueues the message on the
                                                // UI thread.
                                                CurrMainWindowView.Dispatcher.BeginInvoke(() =>
                                                {
                                                    Task.Factory.StartNew(() => Thread.Sleep(1000))
                                                                 .ContinueWith(t =>
                                                                 {
                                                                     //Now back on the UI thread
                                                                     MainWindow.Snackbar.MessageQueue?
                                                                      .Enqueue(LangResouorce.GetText("ClosePortContent"));
                                                                 }, TaskScheduler.FromCurrentSynchronizationContext());
                                                });
                                                // The removal runs on the polling thread right away,
                                                // without waiting for the queued message. A true
                                                // entry therefore produces exactly one notice until
                                                // something adds it again.
                                                OpenPortStatueDic.Remove(1);
                                            }
                                        }
                                    }
                                }

                                break;

                            case 1:

                                if (PvtTool.CurrPvtMainViewModel != null)
                                {
                                    if (!PvtToolserialPortHelper.mySerialPort.IsOpen)
                                    {
                                        PvtTool.CurrPvtMainViewModel.IsSaveComplete = false;
                                        if (OpenPortStatueDic.ContainsKey(2))
                                        {
                                            if (OpenPortStatueDic[2])
                                            {


                                                CurrMainWindowView.Dispatcher.BeginInvoke(() =>
                                                {
                                                    Task.Factory.StartNew(() => Thread.Sleep(1000))
                                             .ContinueWith(t =>
                                             {
                                                 //Now back on the UI thread
                                                 MainWindow.Snackbar.MessageQueue?
                                                  .Enqueue(LangResouorce.GetText("ClosePortContent"));
                                             }, TaskScheduler.FromCurrentSynchronizationContext());

                                                });

                                                OpenPortStatueDic.Remove(2);
                                            }
                                        }
                                    }
                                }

                                break;

                            case 2:

                                if (TransparentMode.transparentViewModel != null)
                                {
                                    if (!TransserialPortHelper.mySerialPort.IsOpen)
                                    {
                                        TransparentMode.transparentViewModel.IsSaveComplete = false;
                                        // This key is the enum's integer value rather than a
                                        // literal. It is used the same way as keys 1 and 2 above.
                                        if (OpenPortStatueDic.ContainsKey((int)SerialPortTypeEnum.FWUpgrade))
                                        {
                                            if (OpenPortStatueDic[(int)SerialPortTypeEnum.FWUpgrade])
                                            {

                                                CurrMainWindowView.Dispatcher.BeginInvoke(() =>
                                                {

                                                    Task.Factory.StartNew(() => Thread.Sleep(1000))
                                                 .ContinueWith(t =>
                                                 {
                                                     //Now back on the UI thread
                                                     MainWindow.Snackbar.MessageQueue?
                                                      .Enqueue(LangResouorce.GetText("ClosePortContent"));
                                                 }, TaskScheduler.FromCurrentSynchronizationContext());

                                                });

                                                OpenPortStatueDic.Remove((int)SerialPortTypeEnum.FWUpgrade);
                                            }
                                        }
                                    }
                                }

                                break;

                        }


    
                    }
                    catch
                    {

                    }

                    // Five seconds between passes. A closed port can go unreported for up to about
                    // 5 seconds, plus the 1-second delay before the message.
                    Thread.Sleep(5* 1000);
                }
            });




        }



        /// <summary>
        /// LoadItem replaces the whole collection on each language change, not just its contents.
        /// </summary>
        public ObservableCollection<DemoItem> DemoItems
        {
            get { return demoItems; }
            set { this.SetProperty(ref demoItems, value); }
        }

        public DemoItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                this.SetProperty(ref _selectedItem, value);
            }
        }

        /// <summary>
        /// The polling loop reads the backing field directly from a worker thread, so changes here
        /// steer which port is checked.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set {
                this.SetProperty(ref _selectedIndex, value);

            }
        }

        public bool ControlsEnabled
        {
            get { return _controlsEnabled; }
            set { this.SetProperty(ref _controlsEnabled, value); }
        }

        /// <summary>
        /// This is an iterator, so the null check runs when enumeration starts, not when the method
        /// is called. Both items take their names from the label properties at that moment.
        /// </summary>
        IEnumerable<DemoItem> GenerateDemoItems(ISnackbarMessageQueue snackbarMessageQueue)
        {
            if (snackbarMessageQueue == null) throw new ArgumentNullException(nameof(snackbarMessageQueue));

            yield return new DemoItem(
            DownloadProgramName,
            typeof(TransparentMode),
            new[]
            {
                DocumentationLink.DemoPageLink<TransparentMode>(),
                DocumentationLink.StyleLink(nameof(TransparentMode))
            });

            yield return new DemoItem(
     ModuleDebugTool,
     typeof(PvtTool),
     new[]
     {
         DocumentationLink.DemoPageLink<PvtTool>(),
         DocumentationLink.StyleLink(nameof(PvtTool))
     });
        }





        string _moduleFunctionName;



        public string ModuleFunctionName
        {
            get { return _moduleFunctionName; }
            set {


                this.SetProperty(ref _moduleFunctionName, value);

         

            }
        }

        string _downloadProgramName;

        public string DownloadProgramName
        {
            get { return _downloadProgramName; }
            set { this.SetProperty(ref _downloadProgramName, value); }
        }


        string _moduleDebugTool;

        public string ModuleDebugTool
        {
            get { return _moduleDebugTool; }
            set { this.SetProperty(ref _moduleDebugTool, value); }
        }

        string _languageInfo;

        public string LanguageInfo
        {
            get { return _languageInfo; }
            set { this.SetProperty(ref _languageInfo, value); }
        }

        /// <summary>
        /// Index of the next file to load from the Lang folder's file array. ChangeLang wraps it
        /// back to 0 after the last file.
        /// </summary>
        public int txtFilesInt = 0;

        /// <summary>
        /// With two files, the first call loads file 0 and sets the index to 1. The second call
        /// loads file 1 and resets it to 0. LanguageInfo is then set to the language that is not
        /// loaded.
        /// </summary>
        public void ChangeLang()
        {
            string filename = "";

            var binDirectory= AppDomain.CurrentDomain.BaseDirectory;
            // This throws if the Lang folder is missing. If the folder has no .xaml files,
            // indexing at the next line throws.
            var langFiles = System.IO.Directory.GetFiles(binDirectory + @"\Lang", "*.xaml");


            var getFileName= System.IO.Path.GetFileName(langFiles[txtFilesInt]);

            if (getFileName.ToUpper().Contains("ZH-CN"))
            {
                LanguageInfo = "EN";
            }
            // Both checks run. If a name matched both, this later assignment would win.
            if (getFileName.ToUpper().Contains("EN"))
            {
                LanguageInfo = "ZH-CN";
            }


            filename = @"Lang\" + getFileName;

            txtFilesInt++;
            if (txtFilesInt == langFiles.Length)

                txtFilesInt = 0;

            // The resource swap happens first. Then all three ports are closed.
            LangSwitcher(binDirectory+ filename);

            HomeserialPortHelper.CloseSerialPort();
            PvtToolserialPortHelper.CloseSerialPort();
            TransserialPortHelper.CloseSerialPort();
        }


        public ICommand ChangeLangCommand { get;  }

        /// <summary>
        /// This assumes the language dictionary is the last merged dictionary. It is removed and
        /// the new one is appended, so it stays last for the next swap. With no merged
        /// dictionaries, RemoveAt(-1) throws.
        /// </summary>
        public void LangSwitcher(string name)
        {
            int dictionaryCount = System.Windows.Application.Current.Resources.MergedDictionaries.Count;
            ResourceDictionary NewDictionary = new ResourceDictionary();
            // The name passed in is a full file path built from the base directory, which is why
            // UriKind.Absolute is used.
            NewDictionary.Source = new Uri(name, UriKind.Absolute);
            System.Windows.Application.Current.Resources.MergedDictionaries.RemoveAt(dictionaryCount-1);
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(NewDictionary);

            // The labels are re-read from the newly added dictionary before LoadItem rebuilds the
            // items, so the page names appear in the new language.
            ModuleFunctionName = LangResouorce.GetText("System_Module_Function_Name");
            DownloadProgramName = LangResouorce.GetText("Download_Program");
            ModuleDebugTool = LangResouorce.GetText("PvtModuleText");


            this.LoadItem(CurrsnackbarMessageQueue, currstartupPage);

        }

        /// <summary>
        /// This builds the home item first, followed by the generated items sorted by their
        /// localized names. The order of the last two can therefore change with the language.
        /// </summary>
        private void LoadItem(ISnackbarMessageQueue snackbarMessageQueue, string startupPage)
        {


            this.DemoItems = new ObservableCollection<DemoItem>
            {
                new DemoItem(
                 ModuleFunctionName,
                    typeof(HomeControl),
                    new []
                    {
                        new DocumentationLink(DocumentationLinkType.Wiki,"",""),
                        DocumentationLink.DemoPageLink<HomeControl>()
                    })
            };
     

            foreach (var item in this.GenerateDemoItems(snackbarMessageQueue).OrderBy(i => i.Name))
            {
                this.DemoItems.Add(item);
            }

            // The startup page is matched by name, ignoring case. If none matches, the home item,
            // which is always first, is selected.
            this.SelectedItem = this.DemoItems.FirstOrDefault(
                di => string.Equals(di.Name, startupPage, StringComparison.CurrentCultureIgnoreCase)) ??
                                this.DemoItems.First();

            _demoItemsView = CollectionViewSource.GetDefaultView(this.DemoItems);
        }

        ICollectionView _demoItemsView;
        DemoItem _selectedItem;
        int _selectedIndex;
        ObservableCollection<DemoItem> demoItems;
        /// <summary>
        /// Controls start enabled.
        /// </summary>
        bool _controlsEnabled = true;
    }
}
