/*
 * Turns a firmware image into numbered upgrade packages and sends them to a device over a shared
 * serial port, one package at a time. OpenFile records a .bin or .hex path. GenerateFile pads the
 * image to 128-byte blocks and builds one JSON-like package text per block, with a 16-bit
 * checksum, into UpgradePackageCollection. StartUpgradeCommand runs a pool-thread loop that sends
 * the package at UpgradePackageNumber every two seconds; serialPortHelper_ReceiveDataEvent parses
 * "PVTDEBUG" replies and moves that index on when an FW_OTA reply names it. Both sides share
 * UpgradePackageNumber, ContinueState, FailCount and UpgradeState under lockObject. The data grid
 * and the log list are changed through the view's Dispatcher.
 */
using LoraDebugTool.Model;
using LoraDebugTool.Unitity;
using LoraDebugTool.Unitity.SerialPortUtil;
using LoraDebugTool.UsControlView;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace LoraDebugTool.Domain
{
    /// <summary>
    /// Bound to one TransparentMode view. It looks up the view's "membersDataGrid" and
    /// "CollectionListBox" by name, so it can disable the grid during an upgrade and scroll the log
    /// to its newest line.
    /// </summary>
    public class TransparentViewModel : ViewModelBase
    {
        /// <summary>
        /// The owning view. Its Dispatcher carries grid and log changes that start on the sending
        /// loop or the serial receive thread.
        /// </summary>
        private TransparentMode CurrtransparentModeUc;
        private ListBox listBox;
        private DataGrid currDataGrid;
        /// <summary>
        /// Guards the send/acknowledge state that the sending loop and the receive handler both
        /// change: UpgradePackageNumber, ContinueState and FailCount.
        /// </summary>
        object lockObject = new object();

        /// <summary>
        /// Counts the two-second ticks spent waiting for a reply to the current package. At 5 the
        /// package is given up and the loop moves on.
        /// </summary>
        private int FailCount = 0;
        /// <summary>
        /// True when the loop may send the package at UpgradePackageNumber. It is false from a send
        /// until a matching reply or the fifth failed wait.
        /// </summary>
        private bool ContinueState = true;
        /// <summary>
        /// Keeps the sending loop alive. It is cleared when the loop runs past the last package,
        /// when the last reply arrives, or by StopUpgradeCommand.
        /// </summary>
        private bool UpgradeState = true;
        /// <summary>
        /// Zero-based index into UpgradePackageCollection of the package being sent or awaited. A
        /// matching reply must carry the same INDEX.
        /// </summary>
        private int UpgradePackageNumber=0;
        /// <summary>
        /// Raised once per start. Each loop captures its own value, so a loop left from an earlier
        /// run stops as soon as a new run begins.
        /// </summary>
        private int UpgradeRunNumber = 0;
        Dictionary<int, bool> valuePairs = new Dictionary<int, bool>();
        /// <summary>
        /// The receive subscription and the command set are wired here. Init runs first, so the
        /// port and baud lists exist before any command can read them.
        /// </summary>
        public TransparentViewModel(TransparentMode transparentModeview)
        {
            this.CurrtransparentModeUc = transparentModeview;
            this.currDataGrid = (DataGrid)this.CurrtransparentModeUc.FindName("membersDataGrid");
            this.listBox = (ListBox)this.CurrtransparentModeUc.FindName("CollectionListBox");
            this.Init();
            // Replies arrive on whatever thread the shared helper raises ReceiveDataEvent on. That
            // is why the handler locks and marshals its UI work.
            MainWindowViewModel.TransserialPortHelper.ReceiveDataEvent += serialPortHelper_ReceiveDataEvent;
            this.UpgradePackageCollection = new ObservableCollection<UpgradePackageParams>();
            OTAParamModel = new OTAParams();
            this.PackageTypeList = new List<SerialPortParam<int>>();
            // The Value of the chosen entry, 0 or 1, becomes the TYPE field of every package that
            // is generated afterwards.
            this.PackageTypeList.Add(new SerialPortParam<int>() { Name = LangResouorce.GetText("HostPackage"), Value = 0 });
            this.PackageTypeList.Add(new SerialPortParam<int>() { Name = LangResouorce.GetText("SubmachinePackage"), Value = 1 });
            // This must come after OTAParamModel is created, because the SelectPackType setter
            // writes the chosen Value into OTAParamModel.Type.
            this.SelectPackType = PackageTypeList[0];
            //打开文件；
            SelectFileCommand = new AnotherCommandImplementation(_ =>
            {
                OpenFile();
            });
            GenerateCommand = new AnotherCommandImplementation(_ =>
            {
                GenerateFile();
            });
            SaveCommand = new AnotherCommandImplementation(_ =>
            {
                SaveTextFile();
            });
            // Resets the packages and the inputs of generation. An empty Device_ID still reaches
            // OTAParamModel, because its setter skips only null.
            ClearCommand = new AnotherCommandImplementation(_ =>
            {
                UpgradePackageCollection.Clear();
                Device_ID = string.Empty;
                TickeTid = 0;
                BinFilePath = string.Empty;
            });
            // Asks the device for its ID. The UPLOADPAR branch of the receive handler stores the
            // reply in Device_ID. Packages generated before that keep the ID they were built with,
            // since DEVICE_ID is written into each package text.
            GetDeviceIDCommand = new AnotherCommandImplementation(_ =>
            {
                string Cmddata = $"PVTDEBUG,COM,UPLOADPAR,DEVICE_ID";
                SendDataToSerialPort(Cmddata);
            });
            GenerateRandomCommand = new AnotherCommandImplementation(_ =>
            {
                Random random = new Random();
                long number = 0;
                // The first digit is drawn from 1 to 9, so the text never starts with "0" and the
                // body runs exactly once.
                do
                {
                    // Thirteen random digits, the first from 1 to 9. The result always has exactly
                    // 13 digits, from 10^12 to 10^13-1, which fits in a long.
                    for (int j = 0; j < 13; j++)
                    {
                        number = (number * 10) + random.Next(j == 0 ? 1 : 0, 10);
                    }


                } while (number.ToString().StartsWith("0"));
                this.TickeTid = number;
                OTAParamModel.TickeTid=this.TickeTid;
            });
            // Does nothing while an upgrade runs, when BtnEnable is false, so the port cannot be
            // closed under the sending loop.
            this.RefreshPortNameCommand = new AnotherCommandImplementation(o =>
            {
                if (!this.BtnEnable) return;
                if (MainWindowViewModel.TransserialPortHelper.mySerialPort.IsOpen)
                {
                    MainWindowViewModel.TransserialPortHelper.CloseSerialPort();
                }
                // The new list replaces the old one. Selecting its first entry goes through the
                // SelectSerialPort setter, which also clears IsSaveComplete and closes the port.
                this.SerialPortNameList = [.. SerialPortHelper.GetPortList()];
                if (this.SerialPortNameList.Count > 0)
                {
                    this.SelectSerialPort = this.SerialPortNameList[0];
                }
                this.IsSaveComplete = false;
                // Drops the FWUpgrade entry, so the shared OpenPortStatueDic no longer records
                // this view's port as open.
                if (MainWindowViewModel.OpenPortStatueDic.ContainsKey((int)SerialPortTypeEnum.FWUpgrade))
                {
                    MainWindowViewModel.OpenPortStatueDic.Remove((int)SerialPortTypeEnum.FWUpgrade);
                }
            });
            // Works as a toggle. IsSaveComplete true means the connect animation has finished and
            // the port counts as connected, so a press then closes the port.
            this.ConnectionCommand = new AnotherCommandImplementation(_ =>
            {
                if (!this.BtnEnable) return;
                if (this.IsSaveComplete)
                {
                    this.IsSaveComplete = false;
                    MainWindowViewModel.TransserialPortHelper.CloseSerialPort();
                    return;
                }
                if (this.SerialPortNameList.Count <= 0 || this.SelectSerialPort == null)
                {
                    this.IsSaveComplete = false;
                    // This pattern recurs throughout: the delay runs on a pool thread, and the
                    // continuation runs on the captured UI context, where the snackbar message is
                    // queued.
                    Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(t =>
                    {
                        MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("SelectComTips"));
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                    return;
                }
                // The selected entry's Value is an index that BaundValueConvert maps to a real
                // rate, for example 2 to 9600. With no baud selected, no open is attempted and the
                // failure message follows.
                if (this.SelectConnectionSerialBaud != null)
                {
                    MainWindowViewModel.TransserialPortHelper.OpenSerialPort(this.SelectSerialPort.Name,
                        this.BaundValueConvert(this.SelectConnectionSerialBaud.Value), 8, 0, 1);
                    // Records the open state in the shared map. Add or overwrite, so a repeated
                    // connect never finds the key present twice.
                    if (MainWindowViewModel.TransserialPortHelper.mySerialPort.IsOpen)
                    {
                        if (MainWindowViewModel.OpenPortStatueDic.ContainsKey((int)SerialPortTypeEnum.FWUpgrade))
                        {
                            MainWindowViewModel.OpenPortStatueDic[(int)SerialPortTypeEnum.FWUpgrade] = true;
                        }
                        else
                        {
                            MainWindowViewModel.OpenPortStatueDic.Add((int)SerialPortTypeEnum.FWUpgrade, true);
                        }
                    }
                }
                if (MainWindowViewModel.TransserialPortHelper.IsOpen)
                {
                    Task.Factory.StartNew(() => Thread.Sleep(2500)).ContinueWith(t =>
                    {
                        MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenComOkTips"));
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    Task.Factory.StartNew(() => Thread.Sleep(2500)).ContinueWith(t =>
                    {
                        MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenComFailTips"));
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                    // A failed open returns before the progress animation, so IsSaveComplete stays
                    // false and the next press tries to open again.
                    return;
                }
                // A non-zero SaveProgress means an animation is already running, so a second one
                // is not started.
                if (SaveProgress != 0) return;
                var started = DateTime.Now;
                IsSaving = true;
                // This constructor overload starts the timer at once. Every 50 ms it moves
                // SaveProgress toward 100 over two seconds. On reaching 100 it marks the
                // connection complete, resets the bar and stops itself.
                new DispatcherTimer(TimeSpan.FromMilliseconds(50), DispatcherPriority.Normal, (o, i) =>
                {
                    // Two seconds is 20,000,000 ticks. After 1 s, elapsed is 10,000,000, so
                    // progressRatio = 100/20,000,000 × 10,000,000 = 50.
                    long total = started.AddSeconds(2).Ticks - started.Ticks;
                    long elapsed = DateTime.Now.Ticks - started.Ticks;
                    double progressRatio = (100.0 / total) * elapsed;
                    SaveProgress = progressRatio;
                    if (SaveProgress >= 100)
                    {
                        IsSaveComplete = true;
                        IsSaving = false;
                        SaveProgress = 0;
                        (o as DispatcherTimer)?.Stop();
                    }
                }, Dispatcher.CurrentDispatcher);
            });
            // Needs an open port. With an open port but no generated packages, the command does
            // nothing and shows no message.
            StartUpgradeCommand = new AnotherCommandImplementation(o =>
            {                
                if (MainWindowViewModel.TransserialPortHelper.IsOpen)
                {
                    if (this.UpgradePackageCollection.Count > 0)
                    {//开始升级固件                        
                        ContinueState = true;
                        BtnStopEnable = true;
                        //进度条显示；
                        ProgressbarVisibility = "Visible";
                        //按钮置灰
                        BtnEnable = false;
                        // The bar counts whole packages. With 40 packages the maximum is 40, and
                        // ProgressValue goes up by one per acknowledged package.
                        ProgressMaxNumber = UpgradePackageCollection.Count;
                        ProgressValue = 0;
                        // A char plus a string concatenates, giving the text "0%".
                        PercentageValue = '0' + "%";
                        UpgradeState = true;
                        UpgradePackageNumber = 0;
                        FailCount = 0;
                        valuePairs.Clear();
                        // Captured before the loop starts. Any later start raises UpgradeRunNumber
                        // and so ends this loop at its next check.
                        int runNumber = ++UpgradeRunNumber;
                        //禁止双击
                        CurrtransparentModeUc.Dispatcher.BeginInvoke(() =>
                        {
                            currDataGrid.IsEnabled = false;
                        });
                        Task.Run(() =>
                        {
                            // This runs on a pool thread while the receive handler changes
                            // UpgradePackageNumber, ContinueState and UpgradeState from the serial
                            // thread; both take lockObject for that. The loop stops when either
                            // side sets UpgradeState to false, or when a later start has begun a
                            // new run.
                            while (UpgradeState && runNumber == UpgradeRunNumber)
                            {
                                // An exception from one tick is caught and the loop goes on to its
                                // next check.
                                try
                                {
                                    lock (lockObject)
                                    {
                                        // Sending clears ContinueState, so later ticks count
                                        // failed waits until the receive handler or the fifth
                                        // failure sets it again.
                                        if (ContinueState)
                                        {
                                            // UpgradePackageNumber passes the last index here when the
                                            // last package was skipped; the receive handler ends the
                                            // run itself after the final reply. The percentage keeps
                                            // what the replies showed, and the buttons and grid come
                                            // back.
                                            if (this.UpgradePackageNumber > this.UpgradePackageCollection.Count - 1)
                                            {//代表发完了                                            
                                                BtnEnable = true;
                                                CurrtransparentModeUc.Dispatcher.BeginInvoke(() =>
                                                {
                                                    currDataGrid.IsEnabled = true;
                                                });
                                                this.UpgradeState = false;
                                                return;

                                            }

                                            // The package text gets the "PVTDEBUG,COM,FW_OTA,"
                                            // prefix here. SendDataToSerialPort then adds the "$",
                                            // the XOR checksum and the line end.
                                            var sendPackageData = this.UpgradePackageCollection[UpgradePackageNumber].PackageData;
                                            string cmdData = $"PVTDEBUG,COM,FW_OTA,"+ sendPackageData;
                                            SendDataToSerialPort(cmdData);
                                            ContinueState = false;
                                        }
                                        else
                                        {
                                            // Worked timing: a package sent at 0 s is counted at
                                            // 2, 4, 6, 8 and 10 s. On the fifth count the index
                                            // moves on, and the next package goes out at 12 s
                                            // unless a reply came first.
                                            FailCount++;
                                            if (FailCount >= 5)
                                            {
                                                ContinueState = true;
                                                //要发下一条数据
                                                this.UpgradePackageNumber++;
                                                FailCount = 0;//清空重发的次数;                                            
                                            }
                                        }
                                    }
                                    // The sleep is outside the lock, so the receive handler can
                                    // take the lock and acknowledge while the loop waits.
                                    Thread.Sleep(2000);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        });
                    }
                }
                else
                {
                    Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(t =>
                    {
                        MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenPortContent"));
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }

            });
            // Regenerating from the current file gives fresh TIMESTAMP values and the current
            // Device_ID and type. ProgressMaxNumber is then read from the new count.
            StopUpgradeCommand = new AnotherCommandImplementation(o =>
            {
                UpgradePackageCollection.Clear();
                GenerateFile();
                CurrtransparentModeUc.Dispatcher.BeginInvoke(() =>
                {
                    currDataGrid.IsEnabled = true;
                });
                ProgressbarVisibility = "Visible";
                BtnEnable = true;
                ProgressMaxNumber = UpgradePackageCollection.Count;
                ProgressValue = 0;
                PercentageValue ='0'+ "%";
                // If Start is pressed again straight away, UpgradeState is true once more. The old
                // loop is then ended by its run-number check instead.
                UpgradeState = false;
                UpgradePackageNumber = 0;
                valuePairs.Clear();
            });
        }


        /// <summary>
        /// Frames a command as "$" + data + "*" + the two-hex-digit XOR of the data's UTF-8 bytes,
        /// adds CR LF, logs it and writes it to the shared port.
        /// </summary>
        private void SendDataToSerialPort(string data)
        {
            // Any failure while framing or writing is swallowed with no log entry. The upgrade
            // loop still treats the package as sent and waits for its reply.
            try
            {
                byte[] cmbByte= Encoding.UTF8.GetBytes(data);
                // Only the payload is XORed, not the "$" or the "*". For example, data "AB" gives
                // 0x41 ^ 0x42 = 0x03, and the frame "$AB*03" followed by CR LF.
                var xor = GetXor(cmbByte);
                String xorValue = xor.ToString("X2"); // X2表示以十六进制形式输出（大写）
                // Frame layout: "$" + payload + "*" + checksum, then CR LF. The log shows the CR LF
                // as the marker "<CR><LF>".
                string senData = $"${data}*{xorValue}" + "<CR><LF>";
                // The log is changed on the view's thread, because this method is also called from
                // the sending loop's pool thread.
                CurrtransparentModeUc.Dispatcher.BeginInvoke(() =>
                {
                    TextLogCollection.Add(new LoginfoText() { logInfo = LangResouorce.GetText("Btn_SendContent") + ":" + senData });
                    if (this.listBox.Items.Count > 0)
                    {
                        this.listBox.ScrollIntoView(this.listBox.Items[this.listBox.Items.Count - 1]);
                    }
                });
                // The readable marker becomes a real CR LF before encoding, so the device receives
                // the line end while the log keeps the marker.
                var byteData = Encoding.UTF8.GetBytes(senData.Replace("<CR><LF>", "\r\n"));
                // The bytes become a hex text such as "24-41" and are parsed back by
                // HexStringToByteArray, with spaces as separators, into the array that SendData
                // writes.
                string ByteStr = BitConverter.ToString(byteData);
                MainWindowViewModel.TransserialPortHelper.SendData(SerialPortHelper.HexStringToByteArray(ByteStr.Replace("-", " ")));
            }
            catch { }
        }

        /// <summary>
        /// XOR of every byte. An empty array gives 0. The result for the same bytes does not depend
        /// on their order.
        /// </summary>
        public byte GetXor(byte[] data)
        {
            byte result = 0;
            int totalLenght = data.Length;
            for (int i = 0; i < totalLenght; i++)
            {
                result ^= data[i];
            }
            return result;
        }

        /// <summary>
        /// The lower-case extension of the last chosen file. GenerateFile switches on it to pick
        /// the bin or hex path.
        /// </summary>
        string fileType=string.Empty;
        /// <summary>
        /// Data fields collected by ParseHexLine, in file order. HexFilePackageGenerate clears it
        /// before each parse.
        /// </summary>
        List<string> hexstrList = new List<string>();
        int pt = 0;
        /// <summary>
        /// Cancelling the dialog leaves BinFilePath and fileType as they were.
        /// </summary>
        public void OpenFile()
        {

            System.Windows.Forms.OpenFileDialog fileOpen = new System.Windows.Forms.OpenFileDialog();
            fileOpen.Filter = "all file|*.*|bin files|*.bin|hex file|*.hex";
            fileOpen.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            fileOpen.Title = LangResouorce.GetText("SelectFileTips");
            fileOpen.Multiselect = false;
            if (fileOpen.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                this.BinFilePath = fileOpen.FileName;
                string fileName = Path.GetFileName(BinFilePath);
                string fileExtension = Path.GetExtension(fileName);
                // A file without an extension keeps the previous fileType, so the earlier file's
                // generator choice still applies.
                if (!string.IsNullOrEmpty(fileExtension))
                {
                    fileType = fileExtension.ToLower();
                }

            }

        }

        /// <summary>
        /// Clears the packages first, so a failed or skipped generation leaves the collection empty
        /// rather than stale.
        /// </summary>
        public void GenerateFile()
        {
            try
            {
                if (UpgradePackageCollection != null)
                {
                    this.UpgradePackageCollection.Clear();
                }
                if (string.IsNullOrEmpty(this.BinFilePath))
                {
                    Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(t =>
                    {
                        MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenFileShowTips"));
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                    return;
                }
                // Any extension other than ".bin" or ".hex", including "all files" picks, produces
                // no packages and no message.
                switch (fileType)
                {
                    case ".bin":
                        BinFilePackageGenerate();
                        break;
                    case ".hex":
                        HexFilePackageGenerate();
                        break;
                }
               
            }
            catch
            {

            }
        }
        /// <summary>
        /// Splits the raw file into 128-byte packages of 32 little-endian words each. The last
        /// package's checksum covers the whole image.
        /// </summary>
        private void BinFilePackageGenerate()
        {
            try
            {
                // An empty file pads to zero bytes, so packNum is 0 and no packages are added.
                byte[] binData = File.ReadAllBytes(this.BinFilePath);
                // A 300-byte file becomes 384 bytes, the last 84 of them 0xFF. That gives 3
                // packages with INDEX 0, 1 and 2.
                byte[] organizeData = PadArrayToMultiple(binData, 128);
                int packNum = organizeData.Length / 128;
                StringBuilder hexString = new StringBuilder(organizeData.Length * 2);

                foreach (byte b in organizeData)
                {
                    hexString.AppendFormat("{0:X2}", b);
                    hexString.AppendFormat(" ");
                }
                // Each element is one byte as two upper-case hex digits. The count is a multiple
                // of 128, so every portion copy below is full.
                string[] mystring = hexString.ToString().TrimEnd(' ').Split(' ');
                int elementsCountToSkip = 128;
                
                int packIndex = 0;
                // Lives outside the package loop and collects every word of every package so far.
                // Only the final package reads it.
                StringBuilder CheckSumString = new StringBuilder();

                for (int i = 0; i < mystring.Length; i += elementsCountToSkip)
                {
                    packIndex++;
                    string[] portion = new string[elementsCountToSkip];
                    Array.Copy(mystring, i, portion, 0, elementsCountToSkip); //Copy ELEMENT_SIZE elements starting from index i

                    int byteSplitNum = 4;
                    StringBuilder SendSumString = new StringBuilder();
                    for (int j = 0; j < portion.Length; j += byteSplitNum)
                    {
                        string[] wordBytes = new string[byteSplitNum];
                        Array.Copy(portion, j, wordBytes, 0, byteSplitNum);
                        // Each 4-byte group is written high byte first. For example, file bytes 01
                        // 02 03 04 become the word "04030201".
                        string[] reversedWordBytes = wordBytes.Reverse().ToArray();
                        string word = string.Empty;
                        for (int k = 0; k < reversedWordBytes.Length; k++)
                        {
                            word = word + reversedWordBytes[k];
                        }
                        SendSumString.Append(word);
                        SendSumString.Append(",");
                        CheckSumString.Append(word);
                        CheckSumString.Append(",");
                    }

                    //最后几个包的计算校验位并不相同，

                    OTAParamModel.COM = "FW_OTA";
                    // OTAParamModel is reused as scratch for each package, so after generation it
                    // holds the last package's values.
                    if (this.SelectPackType != null)
                    {
                        OTAParamModel.Type = this.SelectPackType.Value;
                    }
                    OTAParamModel.Index = packIndex - 1;
                    // Non-final packages checksum only their own 32 words. The final one, with
                    // END_FLAG 1, checksums all words of the image; in the 384-byte example that
                    // is 96.
                    if (packIndex == packNum)
                    {
                        OTAParamModel.CheckSum = GetCheckSum(CheckSumString.ToString().TrimEnd(','));
                        OTAParamModel.End_Flag = 1;
                    }
                    else
                    {
                        OTAParamModel.CheckSum = GetCheckSum(SendSumString.ToString().TrimEnd(','));
                        OTAParamModel.End_Flag = 0;
                    }
                    // SIZE is always 128, the padded block, even when the file's real data in the
                    // last block is shorter.
                    OTAParamModel.Size = 128;
                    OTAParamModel.Data = SendSumString.ToString().TrimEnd(',');

                    string[] myNumbers = OTAParamModel.Data.Split(',');
                    StringBuilder myStrings = new StringBuilder();
                    foreach (string myNumber in myNumbers)
                    {
                        myStrings.Append("\"" + myNumber + "\"" + ",");
                    }
                    // The text is built by hand. DATA holds the words as quoted strings and
                    // TIMESTAMP is an unquoted yyMMddHHmmss number taken at generation time.
                    var UpgradePackageData = "{" + "\"DEVICE_ID\"" + ":\"" + this.Device_ID
                                                          + "\"" + "," + "\"TYPE\"" + ":" + OTAParamModel.Type + "," + "\"INDEX\""
                                                          + ":" + OTAParamModel.Index + "," + "\"END_FLAG\"" + ":" + OTAParamModel.End_Flag
                                                          + "," + "\"SIZE\"" + ":" + OTAParamModel.Size + "," + "\"CHECKSUM\"" + ":\""
                                                          + OTAParamModel.CheckSum + "\"" + "," + "\"DATA\"" + ":" + "[" + myStrings.ToString().TrimEnd(',') + "]" + "," + "\"TIMESTAMP\"" + ":" + DateTime.Now.ToString("yyMMddHHmmss") + "}";
                    // PackNum counts from 1 while INDEX counts from 0. ToUpper also upper-cases
                    // any letters in DEVICE_ID, since the hex digits and keys already are.
                    UpgradePackageCollection.Add(new UpgradePackageParams() { PackNum = packIndex, PackageData = UpgradePackageData.ToUpper() });
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Gathers the data fields of the hex file, turns them into bytes and packages them like a
        /// .bin image.
        /// </summary>
        private void HexFilePackageGenerate()
        {
            try
            {
                hexstrList.Clear();
                ParseHexFile(BinFilePath);
                StringBuilder stringBuilder = new StringBuilder();
                // The collected data fields are joined in file order with no regard to addresses.
                for (int i = 0; i < hexstrList.Count; i++)
                {
                    stringBuilder.Append(hexstrList[i]);
                }
                // The joined digits are read two at a time. For example, "0A1B" becomes 0x0A,
                // 0x1B. Data fields always have an even number of digits, so none is left over.
                byte[] resut = Enumerable.Range(0, stringBuilder.ToString().Length / 2).Select(x => Convert.ToByte(stringBuilder.ToString().Substring(x * 2, 2), 16)).ToArray();
                // From here the steps match BinFilePackageGenerate, so both file types give the
                // same package layout and checksum rules only while the two stay alike.
                byte[] organizeData = PadArrayToMultiple(resut, 128);
                int packNum = organizeData.Length / 128;
                StringBuilder hexString = new StringBuilder(organizeData.Length * 2);
                foreach (byte b in organizeData)
                {
                    hexString.AppendFormat("{0:X2}", b);
                    hexString.AppendFormat(" ");
                }
                string[] mystring = hexString.ToString().TrimEnd(' ').Split(' ');
                int elementsCountToSkip = 128;
                
                int packIndex = 0;
                StringBuilder CheckSumString = new StringBuilder();

                for (int i = 0; i < mystring.Length; i += elementsCountToSkip)
                {
                    packIndex++;
                    string[] portion = new string[elementsCountToSkip];
                    Array.Copy(mystring, i, portion, 0, elementsCountToSkip); //Copy ELEMENT_SIZE elements starting from index i

                    int byteSplitNum = 4;
                    StringBuilder SendSumString = new StringBuilder();
                    for (int j = 0; j < portion.Length; j += byteSplitNum)
                    {
                        string[] wordBytes = new string[byteSplitNum];
                        Array.Copy(portion, j, wordBytes, 0, byteSplitNum);
                        string[] reversedWordBytes = wordBytes.Reverse().ToArray();
                        string word = string.Empty;
                        for (int k = 0; k < reversedWordBytes.Length; k++)
                        {
                            word = word + reversedWordBytes[k];
                        }
                        SendSumString.Append(word);
                        SendSumString.Append(",");
                        CheckSumString.Append(word);
                        CheckSumString.Append(",");
                    }
                    OTAParamModel.COM = "FW_OTA";
                    if (this.SelectPackType != null)
                    {
                        OTAParamModel.Type = this.SelectPackType.Value;
                    }
                    OTAParamModel.Index = packIndex - 1;
                    if (packIndex == packNum)
                    {
                        OTAParamModel.CheckSum = GetCheckSum(CheckSumString.ToString().TrimEnd(','));
                        OTAParamModel.End_Flag = 1;
                    }
                    else
                    {
                        OTAParamModel.CheckSum = GetCheckSum(SendSumString.ToString().TrimEnd(','));
                        OTAParamModel.End_Flag = 0;
                    }
                    OTAParamModel.Size = 128;
                    OTAParamModel.Data = SendSumString.ToString().TrimEnd(',');
                    string[] myNumbers = OTAParamModel.Data.Split(',');
                    StringBuilder myStrings = new StringBuilder();
                    foreach (string myNumber in myNumbers)
                    {
                        myStrings.Append("\"" + myNumber + "\"" + ",");
                    }
                    var UpgradePackageData = "{" + "\"DEVICE_ID\"" + ":\"" + this.Device_ID
                                                          + "\"" + "," + "\"TYPE\"" + ":" + OTAParamModel.Type + "," + "\"INDEX\""
                                                          + ":" + OTAParamModel.Index + "," + "\"END_FLAG\"" + ":" + OTAParamModel.End_Flag
                                                          + "," + "\"SIZE\"" + ":" + OTAParamModel.Size + "," + "\"CHECKSUM\"" + ":\""
                                                          + OTAParamModel.CheckSum + "\"" + "," + "\"DATA\"" + ":" + "[" + myStrings.ToString().TrimEnd(',') + "]" + "," + "\"TIMESTAMP\"" + ":" + DateTime.Now.ToString("yyMMddHHmmss") + "}";
                    UpgradePackageCollection.Add(new UpgradePackageParams() { PackNum = packIndex, PackageData = UpgradePackageData.ToUpper() });
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// The first line of the file is always skipped. Each later line is trimmed and parsed only
        /// if it starts with ':'.
        /// </summary>
        public void ParseHexFile(string filePath)
        {
            // A malformed line throws inside ParseHexLine and ends the parse here. The fields
            // collected up to that line stay in hexstrList and are still packaged.
            try
            {
                bool IsHeadFlag = false;
                bool IsRealyIntemReceive = false;
                
                using (StreamReader readFile = new StreamReader(filePath))
                {
                    string readline;
                    while ((readline = readFile.ReadLine()) != null)
                    {
                        if (IsHeadFlag)
                        {
                            if (!IsRealyIntemReceive)
                            {

                                readline = readline.Trim();
                                if (readline.StartsWith(":"))
                                {
                                    ParseHexLine(readline);
                                }
                            }
                        }
                        else
                        {
                            IsHeadFlag = true;
                        }
                        if (readFile.EndOfStream)
                        {
                            IsRealyIntemReceive = true;
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Record layout: ':' then count (2 hex), address (4), type (2), then count*2 hex data
        /// digits. Only the data digits of data records (type 00) are kept, whatever the address.
        /// </summary>
        public void ParseHexLine(string line)
        {
            // Eleven characters is the shortest complete record: ':', count, address, type and a
            // two-digit checksum. Shorter lines are ignored.
            if (line.Length < 11) return;

            string dataCountStr = line.Substring(1, 2);

            int dataCount = Convert.ToInt32(dataCountStr, 16);

            string addressStr = line.Substring(3, 4);

            int address = Convert.ToInt32(addressStr, 16);

            string recordTypeStr = line.Substring(7, 2);

            int recordType = Convert.ToInt32(recordTypeStr, 16);

            // A count of 4 takes the 8 digits after position 9, for example "01020304". A line
            // shorter than its count claims makes Substring throw.
            string dataStr = line.Substring(9, dataCount * 2);

            if (recordType == 0)
            {
                hexstrList.Add(dataStr);
            }
        }
        /// <summary>
        /// Plain sum of the bytes as an int. For example, {0xFF, 0x01} gives 256, with no 8-bit
        /// wraparound.
        /// </summary>
        public static int CalculateChecksum(byte[] data)
        {
            int checksum = 0;

            foreach (byte b in data)
            {
                checksum += b;
            }

            return checksum;
        }
        /// <summary>
        /// Writes one package text per line, the same content whichever extension is chosen. An
        /// empty collection returns before any dialog appears.
        /// </summary>
        public void SaveTextFile()
        {
            if (UpgradePackageCollection != null)
            {
                if (UpgradePackageCollection.Count <= 0)
                {
                    return;
                }
            }
            // The default file name is the current time, for example yyyyMMddHHmmss, and the
            // dialog opens in "ResultFile" under the current directory.
            string dateFolder = DateTime.Now.ToString("yyyyMMddHHmmss");
            string logPath = System.IO.Path.Combine(System.Environment.CurrentDirectory, "ResultFile");

            System.Windows.Forms.SaveFileDialog sfd = new()
            {
                InitialDirectory = logPath,
                FileName = dateFolder,//保存文件默认名
                // 保存文件类型过滤
                Filter = "files (*.txt)|*.txt|json File(*.json)|*.json"
            };
            // 确定文件保存的目录
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filepath = sfd.FileName;
                // FilterIndex is 1-based: 1 is the .txt filter and 2 the .json filter. The
                // matching extension is added only if the name does not already contain it.
                int index = sfd.FilterIndex;
                //判断文件名后缀是否存在，否则后缀补全。
                if (index == 1)
                {
                    if (!filepath.Contains(".txt"))
                    {
                        filepath += ".txt";
                    }
                }
                if (index == 2)
                {
                    if (!filepath.Contains(".json"))
                    {
                        filepath += ".json";
                    }
                }
                try
                {
                    using (StreamWriter writer = new StreamWriter(filepath))
                    {

                        foreach (UpgradePackageParams item in UpgradePackageCollection)
                        {
                            writer.WriteLine(item.PackageData);
                        }
                        Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(t =>
                        {
                            MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("success"));
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }
                catch (Exception ex)
                {
                    Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(t =>
                    {
                        MainWindow.Snackbar.MessageQueue?.Enqueue(ex.Message);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }



            }
        }

        /// <summary>
        /// Pads with 0xFF up to the next multiple. For length 300 and multiple 128, 300 % 128 = 44,
        /// (128 - 44) % 128 = 84, giving 384 bytes.
        /// </summary>
        public byte[] PadArrayToMultiple(byte[] array, int multiple)
        {
            int remainder = (multiple - (array.Length % multiple)) % multiple;
            if (remainder > 0)
            {
                byte[] paddedArray = new byte[array.Length + remainder];
                array.CopyTo(paddedArray, 0);

                for (int i = array.Length; i < paddedArray.Length; i++)
                {
                    paddedArray[i] = 0xFF; //'FF';
                }

                return paddedArray;
            }

            // When the length is already a multiple, including 0, the outer % makes remainder 0
            // and the same array instance is returned.
            return array;
        }

        /// <summary>
        /// Returns the characters in reverse order. For null or empty input it queues the
        /// "CheckSumTips" message and returns "".
        /// </summary>
        public string Reverse(string value)
        {
            StringBuilder result = new StringBuilder();
            try
            {
                if (string.IsNullOrEmpty(value))
                {
                    Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(t =>
                    {
                        MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("CheckSumTips"));
                    }, TaskScheduler.FromCurrentSynchronizationContext());

                    return "";
                }
                else
                {
                    for (int i = value.Length - 1; i >= 0; i--)
                    {
                        result.Append(value[i]);

                    }
                }
            }
            catch { }


            return result.ToString();
        }

        /// <summary>
        /// Get-only. Every command is assigned once in the constructor.
        /// </summary>
        public ICommand SelectFileCommand { get; }
        public ICommand GenerateCommand { get; }
        public ICommand SaveCommand { get; }

        public ICommand ClearCommand { get; }
        public ICommand GetDeviceIDCommand { get; }
        public ICommand GenerateRandomCommand { get; }
        public ICommand RefreshPortNameCommand { get; }//刷新端口命令按钮
        public ICommand ConnectionCommand { get; }//打开串口连接

        public ICommand StopUpgradeCommand { get; }
        public ICommand StartUpgradeCommand { get; }

        OTAParams _oTAParams;
        /// <summary>
        /// Scratch model that the generators overwrite per package. The SelectPackType, TickeTid
        /// and Device_ID setters also copy their values into it.
        /// </summary>
        public OTAParams OTAParamModel
        {
            get
            {
                return this._oTAParams;
            }
            set
            {
                this.SetProperty(ref this._oTAParams, value);
            }
        }


        ObservableCollection<UpgradePackageParams> _upgradePackageCollection;
        public ObservableCollection<UpgradePackageParams> UpgradePackageCollection
        {
            get
            {
                return this._upgradePackageCollection;
            }
            set
            {
                this.SetProperty(ref this._upgradePackageCollection, value);
            }
        }

        List<SerialPortParam<int>> _packageTypeList;
        public List<SerialPortParam<int>> PackageTypeList
        {
            get
            {
                return this._packageTypeList;
            }
            set
            {
                this.SetProperty(ref this._packageTypeList, value);
            }
        }

        SerialPortParam<int> _selectPackType;
        //升级包类型
        public SerialPortParam<int> SelectPackType
        {
            get
            {
                return this._selectPackType;
            }
            // Must not be set to null: the setter reads SelectPackType.Value right after storing
            // it. Packages already generated keep their old TYPE until regenerated.
            set
            {
                this.SetProperty(ref this._selectPackType, value);
                this.OTAParamModel.Type = this.SelectPackType.Value;
            }
        }

        string _filePath;
        public string BinFilePath
        {
            get
            {
                return this._filePath;
            }
            set
            {
                this.SetProperty(ref this._filePath, value);
            }
        }
        string _gnerateFileDataContent;
        public string GnerateFileDataContent
        {
            get
            {
                return this._gnerateFileDataContent;
            }
            set
            {
                this.SetProperty(ref this._gnerateFileDataContent, value);
            }
        }

        List<SerialPortParam<string>> serialPortNameList;
        public List<SerialPortParam<string>> SerialPortNameList
        {
            get
            {
                return this.serialPortNameList;
            }
            set
            {
                this.SetProperty(ref this.serialPortNameList, value);
            }
        }

        SerialPortParam<string> _selectSerialPort;
        //选择串口号
        public SerialPortParam<string> SelectSerialPort
        {
            get
            {
                return this._selectSerialPort;
            }
            // Any change of port, including the one made by the refresh command, closes the shared
            // port and clears the connected flag, so the user must connect again.
            set
            {
                this.SetProperty(ref this._selectSerialPort, value);
                IsSaveComplete = false;
                MainWindowViewModel.TransserialPortHelper.CloseSerialPort();
            }
        }
        ObservableCollection<SerialPortParam<int>> _serialBaudList;
        //串口连接波特率列表
        public ObservableCollection<SerialPortParam<int>> SerialBaudList
        {
            get
            {
                return this._serialBaudList;
            }
            set
            {
                this.SetProperty(ref this._serialBaudList, value);
            }
        }
        /// <summary>
        /// Holds an index entry, not a rate. ConnectionCommand passes its Value through
        /// BaundValueConvert.
        /// </summary>
        SerialPortParam<int> _selectConnectionSerialBaud;
        //选择波特率列表
        public SerialPortParam<int> SelectConnectionSerialBaud
        {
            get
            {
                return this._selectConnectionSerialBaud;
            }
            set
            {
                this.SetProperty(ref this._selectConnectionSerialBaud, value);
            }
        }

        long _tickeTid;
        public long TickeTid
        {
            get
            {
                return this._tickeTid;
            }
            // Copies into OTAParamModel. TickeTid does not appear in the package text built by the
            // generators.
            set
            {
                this.SetProperty(ref this._tickeTid, value);
                this.OTAParamModel.TickeTid = TickeTid;
            }
        }

        string _deviceID ;
        public string Device_ID
        {
            get
            {
                return this._deviceID;
            }
            // The generators read this property, not OTAParamModel.Device_ID, when they write
            // DEVICE_ID.
            set
            {
                this.SetProperty(ref this._deviceID, value);
                if (this.Device_ID != null)
                {
                    OTAParamModel.Device_ID = this.Device_ID;
                }
            }
        }

        //进度条状态控件绑定：
        bool _isSaving;
        //进度条完成状态
        bool _isSaveComplete;
        /// <summary>
        /// True only while the two-second connect animation runs. It is set only inside this class.
        /// </summary>
        public bool IsSaving
        {
            get
            {
                return this._isSaving;
            }
            private set
            {
                //设置进度条完成状态
                this.SetProperty(ref this._isSaving, value);
            }
        }
        /// <summary>
        /// Set when the connect animation finishes, and treated by ConnectionCommand as
        /// "connected". Changing the port or refreshing clears it.
        /// </summary>
        public bool IsSaveComplete
        {
            get
            {
                return this._isSaveComplete;
            }
            set
            {
                this.SetProperty(ref this._isSaveComplete, value);
            }
        }
        //进度条绑定值
        double _saveProgress;
        /// <summary>
        /// 0 to 100 while connecting. A non-zero value blocks a second animation from starting.
        /// </summary>
        public double SaveProgress
        {
            get
            {
                return this._saveProgress;
            }
            private set
            {
                this.SetProperty(ref this._saveProgress, value);
            }
        }

        /// <summary>
        /// Holds a WPF Visibility name as text, "Collapsed" after Init and "Visible" once an
        /// upgrade is started or stopped.
        /// </summary>
        string  _progressbarVisibility;
        public string ProgressbarVisibility
        {
            get
            {
                return this._progressbarVisibility;
            }
            set
            {
                this.SetProperty(ref this._progressbarVisibility, value);
            }
        }

        bool _btnEnable = true;
        /// <summary>
        /// False while an upgrade runs. The refresh and connect commands return at once while it is
        /// false, and the loop or the last reply sets it back.
        /// </summary>
        public bool BtnEnable
        {
            get
            {
                return this._btnEnable;
            }
            set
            {
                this.SetProperty(ref this._btnEnable, value);
            }
        }

        /// <summary>
        /// False after Init and true once an upgrade starts. Nothing here sets it back to false.
        /// </summary>
        bool _btnStopEnable = true;
        public bool BtnStopEnable
        {
            get
            {
                return this._btnStopEnable;
            }
            set
            {
                this.SetProperty(ref this._btnStopEnable, value);
            }
        }
        int progressMaxNumber=0;
        /// <summary>
        /// The number of packages in the current run, used as the divisor for the percentage.
        /// </summary>
        public int ProgressMaxNumber
        {
            get
            {
                return this.progressMaxNumber;
            }
            set
            {
                this.SetProperty(ref this.progressMaxNumber, value);
            }

        }
        int progressValue=0;
        /// <summary>
        /// Written from the serial receive thread as each package is acknowledged.
        /// </summary>
        public int ProgressValue
        {
            get { return this.progressValue;}
            set {this.SetProperty(ref this.progressValue, value);}
        }

        string percentageValue;
        public string PercentageValue
        {
            get { return this.percentageValue; }
            set {  this.SetProperty(ref this.percentageValue, value); }
        }

        //显示信息
        ObservableCollection<LoginfoText> textLogCollection = new ObservableCollection<LoginfoText>();
        /// <summary>
        /// The send and receive log. Entries are only added through the view's Dispatcher.
        /// </summary>
        public ObservableCollection<LoginfoText> TextLogCollection
        {
            get
            {
                return this.textLogCollection;
            }
            set
            {
                this.SetProperty(ref this.textLogCollection, value);
            }
        }
        /// <summary>
        /// Sets the starting UI state and fills the port and baud lists. It selects the third baud
        /// entry; given its Value, BaundValueConvert then decides the actual rate.
        /// </summary>
        public void Init()
        {
            ProgressbarVisibility = "Collapsed";
            BtnEnable = true;
            BtnStopEnable = false;
            SerialPortNameList = [.. SerialPortHelper.GetPortList()];
            SerialBaudList = [.. SerialPortHelper.SetBaudRateValues()];
            if (SerialBaudList.Count > 0)
            {
                SelectConnectionSerialBaud = SerialBaudList[2];
            }
        }
        /// <summary>
        /// Maps a list index to a rate. For example, 4 gives 115200. Any index outside 0 to 6 gives
        /// 0.
        /// </summary>
        public int BaundValueConvert(int baund)
        {
            int baundValue = 0;
            switch (baund)
            {
                case 0:
                    baundValue = 2400;
                    break;
                case 1:
                    baundValue = 4800;
                    break;
                case 2:
                    baundValue = 9600;
                    break;
                case 3:
                    baundValue = 38400;
                    break;
                case 4:
                    baundValue = 115200;
                    break;
                case 5:
                    baundValue = 512000;
                    break;
                case 6:
                    baundValue = 921600;
                    break;
                default:
                    break;
            }
            return baundValue;
        }
        /// <summary>
        /// Parses each received chunk, stores a DEVICE_ID reply, acknowledges an FW_OTA reply for
        /// the current package, and logs the chunk.
        /// </summary>
        private void serialPortHelper_ReceiveDataEvent(object sender, SerialPortHelper.SerialPortRecvEventArgs e)
        {
            try
            {
                // Only the first RecvDataLength bytes are kept. If RecvData is shorter, the
                // remaining positions stay 0.
                var buf = new byte[e.RecvDataLength];
                for (int i = 0; i < e.RecvData.Length; i++)
                {
                    if (i >= e.RecvDataLength)
                        break;
                    buf[i] = e.RecvData[i];
                }
                var bytes = new byte[buf.Length];
                for (int i = 0; i < buf.Length; i++)
                {
                    bytes[i] = buf[i];
                }

                // Hex text and back yields the same bytes, which are then decoded as UTF-8.
                // TrimEnd drops the trailing CR LF.
                string hexString = BitConverter.ToString(bytes).Replace("-", "");
                byte[] byteArray = new byte[hexString.Length / 2];
                for (int i = 0; i < byteArray.Length; i++)
                {
                    byteArray[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
                }

                var recvData = Encoding.UTF8.GetString(byteArray).TrimEnd();

                if (recvData.Contains("PVTDEBUG"))
                {
                    // If a chunk holds several frames, only the text from the last "PVTDEBUG" is
                    // parsed. Earlier ones are only logged.
                    int loc = recvData.LastIndexOf("PVTDEBUG");
                    string loraPackstr = recvData.Substring(loc);
                    int end = loraPackstr.IndexOf('*');
                    string cmdValue = string.Empty;
                    // Without a '*', cmdValue stays empty, splits into one element and fails the
                    // length check, so the chunk is only logged.
                    if (end != -1)
                    {
                        cmdValue = loraPackstr.Substring(0, end);
                    }
                    string[] strArr = cmdValue.Split(',');
                    string deviceID = string.Empty;
                    // Fields are "PVTDEBUG", a second field, the command name, then its data. At
                    // least one data field is required.
                    if (strArr.Length >= 4)
                    {
                        string comStr = strArr[2].ToUpper();
                        switch (comStr)
                        {
                            case "UPLOADPAR":
                                string[] data = new string[strArr.Length - 3];
                                for (int i = 3; i < strArr.Length; i++)
                                {
                                    data[i - 3] = strArr[i];
                                }
                                // Data fields alternate name, value. For
                                // "PVTDEBUG,COM,UPLOADPAR,DEVICE_ID,1234" the data is [DEVICE_ID,
                                // 1234], so Device_ID becomes "1234". With no value field,
                                // Value[0] throws and only the error is logged.
                                string[] Value = data.Where((s, index) => index % 2 != 0).ToArray();
                                string[] Name = data.Where((s, index) => index % 2 == 0).ToArray();
                                this.Device_ID = Value[0];
                                break;
                            case "FW_OTA":
                                try
                                {
                                    string messageUpgradText = string.Empty;
                                    // The JSON body was cut apart at its own commas. Fields from
                                    // index 3 up to the second-to-last are trimmed and rejoined,
                                    // and the last field is replaced by a closing brace.
                                    for (int i = 3; i < strArr.Length - 1; i++)
                                    {
                                        messageUpgradText = messageUpgradText + strArr[i].Trim() + ",";
                                    }
                                    string returnOtaJson = messageUpgradText.TrimEnd(',') + "}";

                                    // A reply that is not valid JSON throws here. The rethrow
                                    // reaches the outer catch, which logs the error message
                                    // instead of the received text.
                                    var otaCmd = JsonConvert.DeserializeObject<OtaReturnData>(returnOtaJson.TrimEnd(','));
                                    lock (lockObject)
                                    {
                                        // Only a reply for the package now awaited counts. Replies
                                        // for other indexes are logged and change nothing, so the
                                        // loop keeps counting failed waits.
                                        if (otaCmd.INDEX == this.UpgradePackageNumber)
                                        {//校验通过：
                                            // ProgressValue counts the packages done, the
                                            // acknowledged index plus one.
                                            this.ProgressValue = this.UpgradePackageNumber + 1;
                                            if (this.ProgressMaxNumber != 0)
                                            {
                                                // With 40 packages, acknowledging index 9 gives
                                                // ProgressValue 10 and "25%". A third gives
                                                // "33.33%", because "0.##" keeps at most two
                                                // decimals.
                                                double percentage = ((double)ProgressValue / ProgressMaxNumber) * 100;
                                                this.PercentageValue = percentage.ToString("0.##") + '%';
                                            }
                                            //第i个升级包发送完毕;  
                                            //校验升级最后一包通过之后，关闭进度条并刷新线程结束
                                            if (UpgradePackageNumber == UpgradePackageCollection.Count - 1)
                                            {
                                                // The last reply ends the run from here. The index
                                                // is still incremented below, past the end, and the
                                                // loop, seeing UpgradeState false, sends nothing
                                                // more.
                                                UpgradeState = false;
                                                BtnEnable = true;
                                                PercentageValue = "100%";
                                                CurrtransparentModeUc.Dispatcher.BeginInvoke(() =>
                                                {
                                                    currDataGrid.IsEnabled = true;
                                                    Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(t =>
                                                    {
                                                        MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("StartUpgradeState"));
                                                    }, TaskScheduler.FromCurrentSynchronizationContext());
                                                });
                                            }
                                            // Advancing the index and setting ContinueState lets the
                                            // sending loop send the next package on its next tick,
                                            // without waiting for the timeout; the next package
                                            // starts its own count of waits.
                                            this.UpgradePackageNumber++;                            
                                            ContinueState = true;
                                            FailCount = 0;
                                        }
                                    }
                                }
                                catch (Exception ex) {
                                    throw ex;
                                 }
                                break;
                        }
                    }
                }
                // Every chunk is logged, whether or not it was recognised, unless an exception
                // took the catch path.
                CurrtransparentModeUc.Dispatcher.BeginInvoke(() =>
                {
                    TextLogCollection.Add(new LoginfoText() { logInfo = LangResouorce.GetText("PeripheralView_Psam_RecvCmd") + ":" + recvData });
                    if (this.listBox.Items.Count > 0)
                    {
                        this.listBox.ScrollIntoView(this.listBox.Items[this.listBox.Items.Count - 1]);
                    }
                });
            }
            catch (Exception ex)
            {
                CurrtransparentModeUc.Dispatcher.BeginInvoke(() =>
                {
                    TextLogCollection.Add(new LoginfoText() { logInfo = ex.Message });
                    if (listBox.Items.Count > 0)
                    {
                        listBox.ScrollIntoView(listBox.Items[listBox.Items.Count - 1]);
                    }
                });
            }
        }

        /// <summary>
        /// Returns four upper-case hex digits computed over the 16-bit halves of comma-separated
        /// 8-digit words. Any malformed word makes the result "".
        /// </summary>
        public string GetCheckSum(string Cmddata)
        {
            string checkSum = string.Empty;
            try
            {
                string[] words = Cmddata.Split(',');
                StringBuilder halves = new StringBuilder();
                for (int i = 0; i < words.Length; i++)
                {
                    // A word shorter than 8 characters, or an empty input that splits into one
                    // empty word, makes Substring throw and yields "".
                    var highHalf = words[i].Substring(0, 4);
                    var lowHalf = words[i].Substring(4, 4);
                    halves.Append(highHalf);
                    halves.Append(",");
                    halves.Append(lowHalf);
                    halves.Append(",");
                }
                string[] hexStringArray = halves.ToString().TrimEnd(',').Split(',');
                ushort[] data = new ushort[hexStringArray.Length];
                for (int i = 0; i < hexStringArray.Length; i++)
                {
                    data[i] = Convert.ToUInt16(hexStringArray[i], 16);
                }
                // For the single word "04030201": 0x0403 ^ 0x0201 = 0x0602, inverted to 0xF9FD,
                // returned as "F9FD".
                ushort checksum = ComputeChecksum(data);
                 checkSum = checksum.ToString("X4");
            }
            catch (Exception)
            {
                checkSum = "";
            }
            return checkSum;
        }

        /// <summary>
        /// XORs every value, then inverts all 16 bits. An empty array gives 0xFFFF.
        /// </summary>
        public static ushort ComputeChecksum(ushort[] data)
        {
            ushort checksum = 0;
            try
            {

                foreach (ushort value in data)
                {
                    checksum ^= value;
                }

                // ~ works on an int here. The cast keeps the low 16 bits, which are the inverted
                // checksum.
                checksum = (ushort)~(checksum);
            }
            catch (Exception)
            {
                throw;
            }
            return checksum;
        }

    }
}
