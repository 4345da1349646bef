/*
 * Provides the view model behind the PvtTool control, which drives a device over the shared serial
 * port held in MainWindowViewModel.PvtToolserialPortHelper. Each command builds a comma-separated
 * text command and passes it to SendDataToSerialPort. That method wraps the command as "$data*XX"
 * with an XOR checksum, adds CR LF, sends it and logs it. Replies come back through
 * serialPortHelper_ReceiveDataEvent, which splits each "$...*" frame into fields. It turns the
 * key/value pairs into a readable note and logs the reply through ShowListInfo, which adds rows to
 * CommandMessagesCollection on the control's dispatcher. LowPowValue is shared between the
 * threshold command, the threshold query reply and the voltage reply. IsSaveComplete serves as the
 * "connected" flag that the connect command toggles on.
 */
using LoraDebugTool.Model;
using LoraDebugTool.UsControlView;
using LoraDebugTool.Unitity;
using LoraDebugTool.Unitity.SerialPortUtil;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static LoraDebugTool.Unitity.SerialPortUtil.SerialPortHelper;
using System.Windows.Controls.Primitives;

namespace LoraDebugTool.Domain
{
    /// <summary>
    /// Pvt调试工具
    /// </summary>
    public class PvtToolViewModel : ViewModelBase
    {
        /// <summary>
        /// 当前用户控件
        /// </summary>
        public PvtTool CurrPvtTool;

        /// <summary>
        /// 数据容器
        /// </summary>
        private DataGrid dataGrid;

        #region 命令

        /// <summary>
        /// 刷新端口命令
        /// </summary>
        public ICommand RefreshPortNameCommand { get; }

        /// <summary>
        /// 连接命令
        /// </summary>
        public ICommand ConnectionCommand { get; }

        /// <summary>
        /// 标识码设置命令
        /// </summary>
        public ICommand DeviceIDSetUpCommand { get; }

        /// <summary>
        /// 低电阈值命令
        /// </summary>
        public ICommand SetUpThresholdCommand { get; }

        /// <summary>
        /// 清除命令
        /// </summary>
        public ICommand ClearCommand { get; }

        /// <summary>
        /// 保存命令
        /// </summary>
        public ICommand SaveCommand { get; }

        /// <summary>
        /// 查询指令
        /// </summary>
        public ICommand QueryFunctionCommand { get; }

        /// <summary>
        /// APN名称命令
        /// </summary>
        public ICommand SetUpApnNameCommand { get; }

        /// <summary>
        /// 重启设备命令
        /// </summary>
        public ICommand BtnRestartDeviceCommand { get; }

        /// <summary>
        /// 调试命令
        /// </summary>
        public ICommand SetUpDebugCommand { get; }

        /// <summary>
        /// 外设天线命令
        /// </summary>
        public ICommand SetUpOutEchoCommand { get; }

        /// <summary>
        /// Gnss模式设置命令
        /// </summary>
        public ICommand SetUpGnnsModuleCommand { get; }

        /// <summary>
        /// LowCmnb模式设置命令
        /// </summary>
        public ICommand SetUpCmnbCommand { get; }

        #endregion

        #region 数据绑定

        /// <summary>
        /// 测试按钮状态
        /// </summary>
        private bool _testStateEnable;
        /// <summary>
        /// Set to true in PvtToolInit; no other shown code changes it.
        /// </summary>
        public bool TestStateEnable
        {
            get { return _testStateEnable; }
            set
            {
                SetProperty(ref _testStateEnable, value);
            }
        }

        /// <summary>
        /// 指令消息数据源
        /// </summary>
        private ObservableCollection<CommandMessage> commandMessagesCollection;
        /// <summary>
        /// Holds every logged sent or received frame. ShowListInfo appends to it, ClearCommand
        /// empties it and SaveTextFile writes it out. It is only replaced in PvtToolInit, so
        /// bindings keep the same instance afterwards.
        /// </summary>
        public ObservableCollection<CommandMessage> CommandMessagesCollection
        {
            get { return commandMessagesCollection; }
            set
            {
                SetProperty(ref commandMessagesCollection, value);
            }
        }

        /// <summary>
        /// APN名称
        /// </summary>
        private string _ApnName;
        public string ApnName
        {
            get { return _ApnName; }
            set
            {
                SetProperty(ref _ApnName, value);
            }
        }

        /// <summary>
        /// 临界值
        /// </summary>
        private string _threshold;
        /// <summary>
        /// Free text from the UI. SetUpThresholdCommand sends it only after IsNumeric accepts it,
        /// then parses it into LowPowValue.
        /// </summary>
        public string Threshold
        {
            get { return _threshold; }
            set
            {
                SetProperty(ref _threshold, value);
            }
        }

        /// <summary>
        /// 标识码
        /// </summary>
        private string _serialNumber;

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { SetProperty(ref _serialNumber, value); }
        }

        /// <summary>
        /// 串口号
        /// </summary>
        private List<SerialPortParam<string>> serialPortNameList;
        public List<SerialPortParam<string>> SerialPortNameList
        {
            get { return serialPortNameList; }
            set
            {
                SetProperty(ref serialPortNameList, value);
            }
        }

        /// <summary>
        /// 选中的串口号    
        /// </summary>
        private SerialPortParam<string> _selectSerialPort;
        /// <summary>
        /// Choosing a different port always drops the current connection.
        /// </summary>
        public SerialPortParam<string> SelectSerialPort
        {
            get { return _selectSerialPort; }
            set
            {
                SetProperty(ref _selectSerialPort, value);
                // Clearing this flag first means the next ConnectionCommand takes the open branch
                // instead of the close branch.
                IsSaveComplete = false;
                MainWindowViewModel.PvtToolserialPortHelper.CloseSerialPort();
            }
        }

        /// <summary>
        /// 波特率列表
        /// </summary>
        private ObservableCollection<SerialPortParam<int>> _serialBaudList;
        public ObservableCollection<SerialPortParam<int>> SerialBaudList
        {
            get { return _serialBaudList; }
            set
            {
                SetProperty(ref _serialBaudList, value);
            }
        }

        /// <summary>
        /// 选中的波特率
        /// </summary>
        private SerialPortParam<int> _selectConnectionSerialBaud;
        /// <summary>
        /// The Value of the chosen entry is treated as an index and mapped to a real rate by
        /// BaundValueConvert, not used as a rate itself.
        /// </summary>
        public SerialPortParam<int> SelectConnectionSerialBaud
        {
            get { return _selectConnectionSerialBaud; }
            set
            {
                SetProperty(ref _selectConnectionSerialBaud, value);
            }
        }

        /// <summary>
        /// Pvt 功能名称
        /// </summary>
        private List<SerialPortParam<string>> _functionNameList;
        public List<SerialPortParam<string>> FunctionNameList
        {
            get { return _functionNameList; }
            set
            {
                SetProperty(ref _functionNameList, value);
            }
        }

        /// <summary>
        /// 选中的Pvt 功能名称
        /// </summary>
        private SerialPortParam<string> _selectfunctionName;
        /// <summary>
        /// Its Value is one of the strings "1" to "12" built by GetFunctionNameList, and
        /// QueryFunctionCommand converts it to the switch code.
        /// </summary>
        public SerialPortParam<string> SelectPFunctionName
        {
            get { return _selectfunctionName; }
            set
            {
                SetProperty(ref _selectfunctionName, value);
            }
        }

        /// <summary>
        /// 是否正在保存
        /// </summary>
        private bool _isSaving;
        /// <summary>
        /// True only while the connect progress timer is running; only the connect command and its
        /// timer set it.
        /// </summary>
        public bool IsSaving
        {
            get { return _isSaving; }
            private set { SetProperty(ref _isSaving, value); }
        }

        /// <summary>
        /// 是否完成
        /// </summary>
        private bool _isSaveComplete;
        /// <summary>
        /// Becomes true when the two-second connect progress finishes, and is then read by
        /// ConnectionCommand as "already connected". Changing or refreshing the port resets it to
        /// false.
        /// </summary>
        public bool IsSaveComplete
        {
            get { return _isSaveComplete; }
            set { SetProperty(ref _isSaveComplete, value); }
        }

        /// <summary>
        /// 保存进度
        /// </summary>
        private double _saveProgress;
        /// <summary>
        /// Threshold that a VOLTAGE reply is compared against (voltage above it counts as normal).
        /// It is set by SetUpThresholdCommand and by a LOWPOWVALUE reply, and reset to 0 by
        /// ClearCommand. With the default 0, any positive voltage reads as normal.
        /// </summary>
        public float LowPowValue = 0;
        /// <summary>
        /// Runs from 0 up to at least 100 during the connect animation and is set back to 0 when it
        /// ends. A non-zero value blocks a second animation from starting.
        /// </summary>
        public double SaveProgress
        {
            get { return _saveProgress; }
            private set { SetProperty(ref _saveProgress, value); }
        }

        /// <summary>
        /// 低频Cmnb
        /// </summary>
        int number = 1;
        /// <summary>
        /// Defaults to 1 and is sent as the value of the CMNB_TYPE parameter by SetUpCmnbCommand.
        /// </summary>
        public int Number
        {
            get { return number; }
            set
            {
                SetProperty(ref number, value);
            }
        }
        /// <summary>
        /// Nbiot调试
        /// </summary>
        int nbiotNumber = 0;
        /// <summary>
        /// Sent as the NBIOT_DEBUG value by SetUpDebugCommand; starts at 0.
        /// </summary>
        public int NbiotNumber
        {
            get { return nbiotNumber; }
            set
            {
                SetProperty(ref nbiotNumber, value);
            }
        }

        /// <summary>
        ///使能外置天线
        /// </summary>
        int outEchoNumber = 0;
        /// <summary>
        /// Sent as the ECHO value by SetUpOutEchoCommand; starts at 0.
        /// </summary>
        public int OutEchoNumber
        {
            get { return outEchoNumber; }
            set
            {
                SetProperty(ref outEchoNumber, value);
            }
        }
        /// <summary>
        /// GNSS设置
        /// </summary>
        int gnssSetiingNumber = 0;
        /// <summary>
        /// Sent as the BACKUP value of the GNSS_SETTING command by SetUpGnnsModuleCommand; starts
        /// at 0.
        /// </summary>
        public int GnssSetiingNumber
        {
            get { return gnssSetiingNumber; }
            set
            {
                SetProperty(ref gnssSetiingNumber, value);
            }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// Fills the lists and default selections first, because several commands read
        /// SerialPortNameList and SelectPFunctionName. It then hooks the shared port helper's
        /// receive event and builds all commands. The handler is added to a static helper, so each
        /// new instance of this view model adds another subscription to the same event.
        /// </summary>
        public PvtToolViewModel(PvtTool pvtTool)
        {

            this.CurrPvtTool = pvtTool;
            //初始化
            PvtToolInit();
            MainWindowViewModel.PvtToolserialPortHelper.ReceiveDataEvent += serialPortHelper_ReceiveDataEvent;
            // 刷新端口
            this.RefreshPortNameCommand = new AnotherCommandImplementation(
(o) =>
{
    // Any open connection is closed before the port list is enumerated again.
    if (MainWindowViewModel.PvtToolserialPortHelper.mySerialPort.IsOpen)
    {
        MainWindowViewModel.PvtToolserialPortHelper.CloseSerialPort();
    }
    SerialPortNameList = [.. SerialPortHelper.GetPortList()];
    if (SerialPortNameList.Count > 0)
    {
        // Going through the property setter also closes the port and clears IsSaveComplete. With
        // an empty list, the previous selection stays as it was.
        SelectSerialPort = SerialPortNameList[0];
    }
    IsSaveComplete = false;
    // Drops entry 2 from the shared open-port status dictionary, so other code no longer sees this
    // tool's port as open.
    if (MainWindowViewModel.OpenPortStatueDic.ContainsKey(2))
    {
        MainWindowViewModel.OpenPortStatueDic.Remove(2);
    }
}
);


            //连接命令
            this.ConnectionCommand = new AnotherCommandImplementation(
               _ =>
               {

                   // Toggle behaviour: when the flag says connected, this press disconnects and
                   // nothing else runs.
                   if (IsSaveComplete)
                   {
                       IsSaveComplete = false;
                       MainWindowViewModel.PvtToolserialPortHelper.CloseSerialPort();

                   }
                   else
                   {

                       // With no ports listed, or none chosen, only a tip is shown and nothing
                       // is opened.
                       if (!(SerialPortNameList.Count > 0) || SelectSerialPort == null)
                       {
                           IsSaveComplete = false;
                           // Each tip is delayed by one second on a worker task and then enqueued
                           // back on the UI synchronization context. The same pattern recurs
                           // throughout this class.
                           Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("SelectComTips")); }, TaskScheduler.FromCurrentSynchronizationContext());
                           return;


                       }

                       // Without a selected baud entry nothing is opened, and the IsOpen check
                       // below then reports failure.
                       if (SelectConnectionSerialBaud != null)
                       {
                           // The baud index is converted first. For example, an entry with Value 4
                           // opens the port at 115200, while an index outside 0 to 6 yields 0.
                           MainWindowViewModel.PvtToolserialPortHelper.OpenSerialPort(SelectSerialPort.Name, BaundValueConvert(SelectConnectionSerialBaud.Value), 8, 0, 1);
                           if (MainWindowViewModel.PvtToolserialPortHelper.mySerialPort.IsOpen)
                           {

                               // Records the successful open under key 2, updating or adding the
                               // entry so a repeated connect does not throw on a duplicate key.
                               if (MainWindowViewModel.OpenPortStatueDic.ContainsKey(2))
                               {
                                   MainWindowViewModel.OpenPortStatueDic[2] = true;
                               }
                               else
                               {
                                   MainWindowViewModel.OpenPortStatueDic.Add(2, true);
                               }

                           }
                       }

                       if (MainWindowViewModel.PvtToolserialPortHelper.IsOpen)
                       {
                           Task.Factory.StartNew(() => Thread.Sleep(2500)).ContinueWith(__ =>
                           {
                               MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenComOkTips")); // 设备数据提示消息
                           }, TaskScheduler.FromCurrentSynchronizationContext());

                       }
                       else
                       {
                           // On failure the method returns before the progress timer, so
                           // IsSaveComplete stays false and the next press tries to open again.
                           Task.Factory.StartNew(() => Thread.Sleep(2500)).ContinueWith(__ =>
                           {
                               MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenComFailTips")); // 设备数据提示消息
                           }, TaskScheduler.FromCurrentSynchronizationContext());
                           return;
                       }

                       // A progress run that is still counting prevents a second timer from being
                       // created.
                       if (SaveProgress != 0) return;

                       var started = DateTime.Now;
                       IsSaving = true;

                       // This DispatcherTimer overload starts immediately and ticks every 50 ms on
                       // the current dispatcher, so about 40 ticks cover the two seconds.
                       var dispatcherTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(50), DispatcherPriority.Normal, (o, i) =>
                       {
                           // The total span is two seconds, which is 20,000,000 ticks. After one
                           // second the elapsed ticks are 10,000,000, giving (100.0 / 20,000,000)
                           // * 10,000,000 = 50 percent.
                           var dividend = started.AddSeconds(2).Ticks - started.Ticks; // 总时长ticks
                           var divisor = DateTime.Now.Ticks - started.Ticks; // 已实验时间ticks
                           var currProgress = (100.0 / dividend) * divisor; //计算当前进度

                           SaveProgress = currProgress;

                           // The tick that first reaches 100 marks the port as connected, resets
                           // the progress and stops the timer through the sender.
                           if (SaveProgress >= 100) // 达到100%就停止计时
                           {
                               IsSaveComplete = true;
                               IsSaving = false;
                               SaveProgress = 0;

                               if (o is DispatcherTimer timer)
                               {
                                   timer.Stop();
                               }
                           }
                       }, Dispatcher.CurrentDispatcher);
                   }
               }

               );


            //标识码设置按钮
            this.DeviceIDSetUpCommand = new AnotherCommandImplementation(
              (o) =>
              {
                  // An empty serial number sends nothing and shows no tip.
                  if (!string.IsNullOrEmpty(SerialNumber))
                  {
                      if (MainWindowViewModel.PvtToolserialPortHelper.IsOpen)
                      {
                          // For example, SerialNumber "A1" produces the payload
                          // "PVTDEBUG,COM,SAVPAR,SerialNumber,A1", which SendDataToSerialPort then
                          // frames.
                          string ChanData = "PVTDEBUG,COM,SAVPAR,SerialNumber," + SerialNumber;
                          SendDataToSerialPort(ChanData, LangResouorce.GetText("PvtModuleDeviceIDSelectContent"));
                      }
                      else
                      {
                          Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenPortContent")); }, TaskScheduler.FromCurrentSynchronizationContext());
                      }
                  }
              }
              );

            //低电阈值按钮
            this.SetUpThresholdCommand = new AnotherCommandImplementation(
              (o) =>
              {
                  // IsNumeric accepts an optional minus sign, digits and an optional fraction, so
                  // "3.3" passes while "3,3", ".5" or an empty string show the number tip instead.
                  if (IsNumeric(Threshold))
                  {
                      if (MainWindowViewModel.PvtToolserialPortHelper.IsOpen)
                      {
                          string ChanData = "PVTDEBUG,COM,SAVPAR,LowPowValue," + Threshold;
                          SendDataToSerialPort(ChanData, LangResouorce.GetText("PvtModuleLowbatterythresholdContent"));
                          // Parsed with the invariant culture to match the '.' the regex requires.
                          // The local threshold is updated right after sending, without waiting
                          // for the device's reply.
                          LowPowValue = float.Parse(Threshold, System.Globalization.CultureInfo.InvariantCulture);
                      }
                      else
                      {
                          Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenPortContent")); }, TaskScheduler.FromCurrentSynchronizationContext());
                      }
                  }
                  else
                  {
                      Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("PvtModuleLowPowContent")); }, TaskScheduler.FromCurrentSynchronizationContext());
                  }
              }
              );
            //APN名称按钮
            this.SetUpApnNameCommand = new AnotherCommandImplementation(
              (o) =>
              {
                  if (!string.IsNullOrEmpty(ApnName))
                  {

                      if (MainWindowViewModel.PvtToolserialPortHelper.IsOpen)
                      {
                          // The APN value is wrapped in double quotes inside the payload, for
                          // example ApnName "net" gives ...APN_STRING,"net".
                          string ChanData = "PVTDEBUG,COM,SAVPAR,APN_STRING,\"" + ApnName + "\"";
                          SendDataToSerialPort(ChanData, LangResouorce.GetText("PvtApnName"));
                      }
                      else
                      {
                          Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenPortContent")); }, TaskScheduler.FromCurrentSynchronizationContext());
                      }
                  }
              }
              );
            //重启设备
            this.BtnRestartDeviceCommand = new AnotherCommandImplementation(
              (o) =>
              {
                  if (MainWindowViewModel.PvtToolserialPortHelper.IsOpen)
                  {
                      // The restart command carries no value; the device's SYSTEMRESET reply is
                      // shown by the receive handler.
                      string ChanData = "PVTDEBUG,COM,SYSTEMRESET";
                      SendDataToSerialPort(ChanData, LangResouorce.GetText("PvtRestartDeviceTips"));
                  }
                  else
                  {
                      Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenPortContent")); }, TaskScheduler.FromCurrentSynchronizationContext());
                  }
              }
              );
            //查询指令
            this.QueryFunctionCommand = new AnotherCommandImplementation(
                 (o) =>
                 {
                     if (MainWindowViewModel.PvtToolserialPortHelper.IsOpen)
                     {

                         // The code comes from the selected list entry. Values "1" to "12" each
                         // map to one case below, in the same order GetFunctionNameList builds
                         // them.
                         int fcode = Convert.ToInt32(SelectPFunctionName.Value);
                         string ChanData = string.Empty;
                         string TypeInfo = string.Empty;
                         switch (fcode)
                         {
                             case 1:
                                 ChanData = "PVTDEBUG,COM,UPLOADPAR,LowPowValue";
                                 TypeInfo = LangResouorce.GetText("PvtModuleLowbatterythresholdContent");
                                 break;
                             case 2:
                                 ChanData = "PVTDEBUG,COM,UPLOADPAR,ORIENTATION";
                                 TypeInfo = LangResouorce.GetText("PvtModuleMagnetometerContent");
                                 break;
                             case 3:
                                 ChanData = "PVTDEBUG,COM,UPLOADPAR,SITEDATA";
                                 TypeInfo = LangResouorce.GetText("PvtModuleCoordinateContent");
                                 break;
                             case 4:
                                 ChanData = "PVTDEBUG,COM,UPLOADPAR,CURRENTTIME";
                                 TypeInfo = LangResouorce.GetText("PvtModuleGNSSTimeContent");
                                 break;
                             case 5:
                                 ChanData = "PVTDEBUG,COM,UPLOADPAR,LPWASTATUS";
                                 TypeInfo = LangResouorce.GetText("PvtModuleNBIOTContent");
                                 break;
                             case 6:
                                 ChanData = "PVTDEBUG,COM,UPLOADPAR,SerialNumber";
                                 TypeInfo = LangResouorce.GetText("PvtModuleDeviceIDSelectContent");
                                 break;
                             case 7:
                                 ChanData = "PVTDEBUG,COM,UPLOADPAR,VOLTAGE";
                                 TypeInfo = LangResouorce.GetText("PvtModuleVoltageContent");
                                 break;
                             case 8:
                                 ChanData = "PVTDEBUG,COM,HWTEST,LED";
                                 TypeInfo = LangResouorce.GetText("PvtModuleLedContent");
                                 break;
                             case 9:
                                 ChanData = "PVTDEBUG,COM,HWTEST,KEY";
                                 TypeInfo = LangResouorce.GetText("PvtModuleKeyContent");
                                 break;
                             case 10:
                                 ChanData = "PVTDEBUG,COM,UPLOADPAR,ACCELERATION";
                                 TypeInfo = LangResouorce.GetText("PvtModuleAttitudeSensorContent");
                                 break;
                             case 11:
                                 ChanData = "PVTDEBUG,COM,HWTEST,COMMUNICATION";
                                 TypeInfo = LangResouorce.GetText("PvtModuleCommunicationtestingContent");
                                 break;
                             case 12:
                                 ChanData = "PVTDEBUG,COM,UPLOADPAR,DEVICE_ID";
                                 TypeInfo = LangResouorce.GetText("PvtModuleGetDeviceID");
                                 break;
                         }

                         // A code with no case leaves both strings empty. An empty payload XORs to
                         // 0, so the frame sent is "$*00".
                         SendDataToSerialPort(ChanData, TypeInfo);
                     }
                     else
                     {
                         Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenPortContent")); }, TaskScheduler.FromCurrentSynchronizationContext());
                     }

                 }
                 );
            // Resets the serial number, the threshold text and the stored LowPowValue, and empties
            // the log. APN and the numeric settings are left unchanged.
            this.ClearCommand = new AnotherCommandImplementation(
                 (o) =>
                 {
                     SerialNumber = string.Empty;
                     Threshold = string.Empty;
                     LowPowValue = 0;
                     CommandMessagesCollection.Clear();

                 }
                 );

            this.SaveCommand = new AnotherCommandImplementation(
                 (o) =>
                 {
                     SaveTextFile();
                 }
                 );

            //低频Cmnb设置
            this.SetUpCmnbCommand = new AnotherCommandImplementation(
                 (o) =>
                 {

                     if (MainWindowViewModel.PvtToolserialPortHelper.IsOpen)
                     {
                         // Number is appended as its plain integer text, for example
                         // "PVTDEBUG,COM,SAVPAR,CMNB_TYPE,1" with the default.
                         string msg = "PVTDEBUG,COM,SAVPAR,CMNB_TYPE," + Number.ToString();
                         SendDataToSerialPort(msg, LangResouorce.GetText("PvtLowCmnbText"));
                     }
                     else
                     {
                         Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenPortContent")); }, TaskScheduler.FromCurrentSynchronizationContext());
                     }

                 }
                 );

            //GnsModule设置
            this.SetUpGnnsModuleCommand = new AnotherCommandImplementation(
                 (o) =>
                 {

                     if (MainWindowViewModel.PvtToolserialPortHelper.IsOpen)
                     {
                         // GnssSetiingNumber is sent after the BACKUP field, for example
                         // "PVTDEBUG,COM,GNSS_SETTING,BACKUP,0" with the default.
                         string msg = "PVTDEBUG,COM,GNSS_SETTING,BACKUP," + GnssSetiingNumber.ToString();
                         SendDataToSerialPort(msg, LangResouorce.GetText("PvtLowGnssModuleText"));
                     }
                     else
                     {
                         Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenPortContent")); }, TaskScheduler.FromCurrentSynchronizationContext());
                     }

                 }
                 );
            //调试
            this.SetUpDebugCommand = new AnotherCommandImplementation(
                 (o) =>
                 {

                     if (MainWindowViewModel.PvtToolserialPortHelper.IsOpen)
                     {
                         // NbiotNumber is appended unchecked; the default gives
                         // "PVTDEBUG,COM,CONFIGURE,NBIOT_DEBUG,0".
                         string msg = "PVTDEBUG,COM,CONFIGURE,NBIOT_DEBUG," + NbiotNumber.ToString();
                         SendDataToSerialPort(msg, LangResouorce.GetText("PvtLowNbiotDebugText"));
                     }
                     else
                     {
                         Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenPortContent")); }, TaskScheduler.FromCurrentSynchronizationContext());
                     }

                 }
                 );
            //天线设置
            this.SetUpOutEchoCommand = new AnotherCommandImplementation(
                 (o) =>
                 {

                     if (MainWindowViewModel.PvtToolserialPortHelper.IsOpen)
                     {
                         // OutEchoNumber is appended unchecked; the default gives
                         // "PVTDEBUG,COM,CONFIGURE,ECHO,0".
                         string msg = "PVTDEBUG,COM,CONFIGURE,ECHO," + OutEchoNumber.ToString();
                         SendDataToSerialPort(msg, LangResouorce.GetText("PvtLowEchoText"));
                     }
                     else
                     {
                         Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("OpenPortContent")); }, TaskScheduler.FromCurrentSynchronizationContext());
                     }

                 }
                 );
        }

        /// <summary>
        /// 发送数据到串口
        /// </summary>
        /// <param name="data"></param>
        /// <param name="TypeInfo"></param>
        private void SendDataToSerialPort(string data, string TypeInfo)

        {
            // Any exception while framing or sending is swallowed, and then no log row is added
            // for that command.
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(data);
                // The checksum covers only the payload, not the '$' or '*'. For payload "AB" the
                // bytes 0x41 and 0x42 XOR to 0x03, so the frame is "$AB*03".
                byte nbXor = GetXor(bytes);
                string newXor = nbXor.ToString("X2");
                string frame = "$" + data + "*" + newXor;
                byte[] frameBytes = Encoding.UTF8.GetBytes(frame);
                // The frame bytes become text such as "24-41-42-2A-30-33", and "-0D-0A" adds the
                // CR LF terminator, which goes on the wire but not into the logged frame text.
                string frameHex = BitConverter.ToString(frameBytes) + "-0D-0A";
                // Dashes are turned into spaces before HexStringToByteArray converts the hex text
                // back into the bytes given to SendData.
                MainWindowViewModel.PvtToolserialPortHelper.SendData(HexStringToByteArray(frameHex.Replace("-", " ")));
                // Logs the frame without CR LF; ShowListInfo appends the literal text "<CR><LF>"
                // for display.
                ShowListInfo(LangResouorce.GetText("Send"), "ArrowRightThin", frame, TypeInfo, "#FF13B576");
            }
            catch
            { }

        }

        /// <summary>
        /// Returns the XOR of every byte. An empty array gives 0, and so does any array whose bytes
        /// cancel in pairs.
        /// </summary>
        public byte GetXor(byte[] data)
        {
            byte b = 0;
            try
            {
                // The length is read once into i, and j walks from 0 to the end.
                for (int i = data.Length, j = 0; j < i; j++)
                {
                    b ^= data[j];
                }
            }
            catch
            {
            }

            return b;
        }


        /// <summary>
        /// 接收串口数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serialPortHelper_ReceiveDataEvent(object sender, SerialPortHelper.SerialPortRecvEventArgs e)
        {
            try
            {
                // Copies at most RecvDataLength bytes from RecvData. If RecvData is shorter than
                // that length, the remaining bytes of buf stay zero.
                byte[] buf = new byte[e.RecvDataLength];
                for (int i = 0; i < e.RecvData.Length; i++)//遍历队列
                {
                    if (i < e.RecvDataLength)
                    {
                        buf[i] = e.RecvData[i];
                    }
                }
                //复制到发送数组中
                var bytes = new byte[buf.Length];
                for (int i = 0; i < buf.Length; i++)
                { bytes[i] = buf[i]; }
                //进行转换
                var hexString = BitConverter.ToString(bytes).Replace("-", "");
                //将16进制长度转换成10进制数
                var newBytes = new byte[hexString.Length / 2];
                //hex字符串转字节码
                for (var i = 0; i < newBytes.Length; i++)
                {
                    // Rebuilds the bytes from their own hex text two characters at a time, so
                    // newBytes ends up equal to bytes.
                    newBytes[i] =
                        Convert.ToByte(hexString.Substring(i * 2, 2), 16);
                }
                // The chunk is decoded as UTF-8 as a whole. A frame split across two receive
                // events is handled as two separate pieces.
                string? str = Encoding.UTF8.GetString(newBytes);//数据内容

                // Only text containing both '$' and '*' is parsed; anything else is logged as
                // plain received data by the else branch below.
                if (str.Contains("$") && str.Contains("*"))
                {
                    // Everything from the first '*' onward is cut, dropping the checksum without
                    // checking it, and every '$' is removed. For example,
                    // "$PVTDEBUG,COM,UPLOADPAR,VOLTAGE,3.6*XX" becomes
                    // "PVTDEBUG,COM,UPLOADPAR,VOLTAGE,3.6".
                    string strValue = str.Remove(str.IndexOf("*")).Replace("$", "");
                    string[] valueList = strValue.Split(',');
                    string Notes = string.Empty;

                    // Frames with fewer than four fields get no branch and no log row at all.
                    if (valueList.Length >= 4)
                    {

                        // The third field selects the reply type, compared case-insensitively
                        // through ToUpper.
                        string type = valueList[2].ToUpper();
                        if (type == "SAVPAR")
                        {
                            Notes = valueList[3];
                            // The snackbar call is moved onto the control's dispatcher because
                            // this handler may run off the UI thread. That gives
                            // FromCurrentSynchronizationContext the UI context it needs. The same
                            // note is also logged below.
                            CurrPvtTool.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ =>
                                {
                                    MainWindow.Snackbar.MessageQueue?.Enqueue(Notes);
                                }, TaskScheduler.FromCurrentSynchronizationContext());
                            }));
                        }


                        // Fields from index 3 on are treated as alternating key,value pairs. For
                        // "VOLTAGE,3.6" the keys (even positions) are [VOLTAGE] and the values
                        // (odd positions) are [3.6]. An odd count leaves one fewer value than
                        // keys, so indexing the last value throws and the outer catch drops the
                        // whole frame.
                        if (type == "UPLOADPAR")
                        {

                            //获取奇偶值数据
                            string[] dataArray = new string[valueList.Length - 3];
                            for (int i = 3; i < valueList.Length; i++)
                            {
                                dataArray[i - 3] = valueList[i];
                            }
                            //单取奇数位
                            string[] oddValueArray = dataArray.Where((s, index) => index % 2 != 0).ToArray();
                            //单取偶数位
                            string[] evenValueArray = dataArray.Where((s, index) => index % 2 == 0).ToArray();

                            // For example, value 3.6 with LowPowValue 3.3 gives the voltage text
                            // plus the "normal" tip; at or below 3.3 it gives the "low" tip.
                            if (dataArray[0].ToUpper() == "VOLTAGE")
                            {
                                Notes = LangResouorce.GetText("PvtLowPower") + oddValueArray[0] + LangResouorce.GetText("PvtLowPowerUnit");
                                // float.Parse throws on a non-numeric value, and then the frame is
                                // not logged.
                                if (float.Parse(oddValueArray[0], System.Globalization.CultureInfo.InvariantCulture) > LowPowValue)
                                {
                                    Notes = Notes + "," + LangResouorce.GetText("PvtLowPowerNormal");
                                }
                                else
                                {
                                    Notes = Notes + "," + LangResouorce.GetText("PvtLowPowerLow");
                                }
                            }
                            // The X, Y and Z entries are added in the order the device sends them,
                            // each followed by a space.
                            if (dataArray[0].ToUpper() == "ORIENTATION_X")
                            {
                                for (int i = 0; i < evenValueArray.Length; i++)
                                {
                                    if (evenValueArray[i] == "ORIENTATION_X")
                                    {
                                        Notes = Notes + "X:" + oddValueArray[i] + " ";
                                    }
                                    if (evenValueArray[i] == "ORIENTATION_Y")
                                    {
                                        Notes = Notes + "Y:" + oddValueArray[i] + " ";
                                    }
                                    if (evenValueArray[i] == "ORIENTATION_Z")
                                    {
                                        Notes = Notes + "Z:" + oddValueArray[i] + " ";
                                    }
                                }
                            }
                            // Every pair is shown as "key:value " without filtering.
                            if (dataArray[0].ToUpper() == "LATITUDEDEG")
                            {
                                for (int i = 0; i < evenValueArray.Length; i++)
                                {
                                    Notes = Notes + evenValueArray[i] + ":" + oddValueArray[i] + " ";
                                }
                            }
                            // Any value equal to S or N sets the latitude letter, and E or W the
                            // longitude letter, whatever key it sits under; the last one seen
                            // wins. For example, pairs LATITUDE=30.5, K=N, LONGITUDE=120.1, K2=E
                            // give "N:30.5,E:120.1".
                            if (dataArray[0].ToUpper() == "LATITUDE")
                            {
                                string lat = string.Empty;
                                string lati = string.Empty;
                                string longt = string.Empty;
                                string longit = string.Empty;

                                for (int i = 0; i < evenValueArray.Length; i++)
                                {
                                    if (evenValueArray[i].ToUpper() == "LATITUDE")
                                    {
                                        lat = oddValueArray[i];
                                    }
                                    if (evenValueArray[i].ToUpper() == "LONGITUDE")
                                    {
                                        longt = oddValueArray[i];
                                    }
                                    if (oddValueArray[i].ToUpper() == "S")
                                    {
                                        lati = "S";
                                    }
                                    if (oddValueArray[i].ToUpper() == "N")
                                    {
                                        lati = "N";
                                    }
                                    if (oddValueArray[i].ToUpper() == "E")
                                    {
                                        longit = "E";
                                    }
                                    if (oddValueArray[i].ToUpper() == "W")
                                    {
                                        longit = "W";
                                    }
                                }
                                Notes = lati + ":" + lat + "," + longit + ":" + longt;
                            }
                            // All values are joined in order with no separators, so the keys must
                            // arrive as year, month, day, hour, minute, second, millisecond.
                            if (dataArray[0].ToUpper() == "YEAR")//时间
                            {
                                string timestr = string.Empty;
                                for (int i = 0; i < oddValueArray.Length; i++)
                                {
                                    timestr += oddValueArray[i];
                                }

                                try
                                {
                                    // The joined text must be exactly 17 digits (4+2+2+2+2+2+3). A
                                    // single-digit month such as "5" instead of "05" makes parsing
                                    // fail, and the exception text becomes the note.
                                    DateTime timeStart = DateTime.ParseExact(timestr, "yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture);
                                    Notes = LangResouorce.GetText("PvtLowGnssTime") + timeStart.ToString("yyyy-MM-dd HH:mm:ss.fff");// 设备数据提示消息
                                }
                                catch (Exception ex)
                                {
                                    Notes = ex.Message;
                                }


                            }

                            // Power and network flags only add text for "0" or "1"; other values
                            // are skipped silently. Signal and address values are appended as
                            // sent.
                            if (dataArray[0].ToUpper() == "LPWAPOWON")
                            {
                                for (int i = 0; i < evenValueArray.Length; i++)
                                {
                                    if (evenValueArray[i].ToUpper() == "LPWAPOWON")
                                    {
                                        if (oddValueArray[i] == "0")
                                        {
                                            Notes = Notes + LangResouorce.GetText("PvtLowPowerOnsign") + LangResouorce.GetText("PvtLowPowerNotPoweredon") + ",";
                                        }
                                        if (oddValueArray[i] == "1")
                                        {
                                            Notes = Notes + LangResouorce.GetText("PvtLowPowerOnsign") + LangResouorce.GetText("PvtLowPowerPoweredon") + ",";
                                        }
                                    }
                                    if (evenValueArray[i].ToUpper() == "LPWANETON")
                                    {
                                        if (oddValueArray[i] == "0")
                                        {
                                            Notes = Notes + LangResouorce.GetText("PvtLowLpwanetonoOnsign") + LangResouorce.GetText("PvtLowLpwanetoNoConnected") + ",";
                                        }
                                        if (oddValueArray[i] == "1")
                                        {
                                            Notes = Notes + LangResouorce.GetText("PvtLowLpwanetonoOnsign") + LangResouorce.GetText("PvtLowLpwanetonConnected") + ",";
                                        }
                                    }
                                    if (evenValueArray[i].ToUpper() == "LPWACSQ")
                                    {
                                        Notes = Notes + LangResouorce.GetText("PvtLowLpwacsq") + oddValueArray[i] + ",";
                                    }
                                    if (evenValueArray[i].ToUpper() == "LPWAURL")
                                    {
                                        Notes = Notes + LangResouorce.GetText("PvtLowAddreesAndPort") + oddValueArray[i] + ",";

                                    }
                                }
                            }
                            //标识码
                            if (dataArray[0].ToUpper() == "SERIALNUMBER")
                            {
                                // Only the first value is shown; any further pairs are ignored.
                                Notes = LangResouorce.GetText("PvtLowDeviceNumber") + oddValueArray[0];// 设备数据提示消息

                            }
                            //获取到设备id
                            if (dataArray[0].ToUpper() == "DEVICE_ID")
                            {
                                Notes = LangResouorce.GetText("PvtLowDeviceID") + oddValueArray[0];// 设备数据提示消息

                            }
                            //低电阈值
                            if (dataArray[0].ToUpper() == "LOWPOWVALUE")
                            {
                                Notes = LangResouorce.GetText("PvtModuleLowbatterythresholdContent") + ":" + oddValueArray[0];// 设备数据提示消息
                                // Replaces the local threshold with the device's value, so later
                                // VOLTAGE replies are judged against the device setting.
                                LowPowValue = float.Parse(oddValueArray[0], System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // X, Y and Z accelerations are each appended with their label and a
                            // trailing comma.
                            if (dataArray[0].ToUpper() == "XDATA")
                            {
                                for (int i = 0; i < evenValueArray.Length; i++)
                                {
                                    if (evenValueArray[i].ToUpper() == "XDATA")
                                    {
                                        Notes = Notes + LangResouorce.GetText("PvtLowXdata") + oddValueArray[i] + ",";
                                    }
                                    if (evenValueArray[i].ToUpper() == "YDATA")
                                    {
                                        Notes = Notes + LangResouorce.GetText("PvtLowYdata") + oddValueArray[i] + ",";
                                    }
                                    if (evenValueArray[i].ToUpper() == "ZDATA")
                                    {
                                        Notes = Notes + LangResouorce.GetText("PvtLowZdata") + oddValueArray[i] + ",";
                                    }
                                }
                            }
                        }
                        // Each pair is read as a status and an error code. Pairs are concatenated
                        // with no separator between them.
                        if (type == "HWTEST")
                        {
                            //获取奇偶值数据
                            string[] dataArray = new string[valueList.Length - 3];
                            for (int i = 3; i < valueList.Length; i++)
                            {
                                dataArray[i - 3] = valueList[i];
                            }
                            //单取奇数位
                            string[] oddValueArray = dataArray.Where((s, index) => index % 2 != 0).ToArray();
                            //单取偶数位
                            string[] evenValueArray = dataArray.Where((s, index) => index % 2 == 0).ToArray();

                            for (int i = 0; i < evenValueArray.Length; i++)
                            {
                                Notes = Notes + LangResouorce.GetText("PvtLowReturnStatus") + evenValueArray[i] + "," + LangResouorce.GetText("PvtLowErrorCode") + oddValueArray[i];
                            }


                        }

                        // The fourth field is shown as the reset result.
                        if (type == "SYSTEMRESET")
                        {
                            Notes = LangResouorce.GetText("PvtRestartDeviceTips") + ":" + valueList[3];

                        }


                        // Logs the frame with whatever Notes was built. Types that match no branch
                        // are still logged with an empty note.
                        ShowListInfo(LangResouorce.GetText("PeripheralView_Psam_RecvCmd"), "ArrowLeftThin", str, Notes, "#FF336FD0");
                    }
                }

                else
                {
                    // Text without "$" and "*" is still logged in full, with a generic note.
                    ShowListInfo(LangResouorce.GetText("PeripheralView_Psam_RecvCmd"), "ArrowLeftThin", str, LangResouorce.GetText("PvtLowReceivedData"), "#FF336FD0");
                }
            }
            catch
            {

            }


        }




        #endregion

        #region 逻辑处理

        /// <summary>
        /// 初始化
        /// </summary>
        public void PvtToolInit()
        {
            // The collection is created here, before any command can add to it or ClearCommand can
            // empty it.
            TestStateEnable = true;
            CommandMessagesCollection = new ObservableCollection<CommandMessage>();
            //初始化串口集合
            SerialPortNameList = [.. SerialPortHelper.GetPortList()];
            //初始化波特率集合
            SerialBaudList = [.. SerialPortHelper.SetBaudRateValues()];

            if (SerialBaudList.Count > 0)
            {
                // Picks the third baud entry whenever the list is non-empty, and that entry's
                // Value becomes the BaundValueConvert index.
                SelectConnectionSerialBaud = SerialBaudList[2];
            }
            // The first function is preselected, so QueryFunctionCommand starts with code 1.
            FunctionNameList = [.. GetFunctionNameList()];
            if (FunctionNameList.Count > 0)
            {
                SelectPFunctionName = FunctionNameList[0];
            }
        }

        /// <summary>
        /// 获取Pvt 功能名称
        /// </summary>
        /// <returns></returns>
        public List<SerialPortParam<string>> GetFunctionNameList()
        {
            // Entry values "1" to "12" must stay in step with the switch in QueryFunctionCommand.
            // A new entry needs its own case there, or it sends an empty frame. If a text lookup
            // throws, the entries added so far are returned and the error is shown.
            List<SerialPortParam<string>> dataList = new List<SerialPortParam<string>>();

            try
            {
                dataList.Add(new SerialPortParam<string>() { Value = "1", Name = LangResouorce.GetText("PvtModuleLowbatterythresholdContent") });
                dataList.Add(new SerialPortParam<string>() { Value = "2", Name = LangResouorce.GetText("PvtModuleMagnetometerContent") });
                dataList.Add(new SerialPortParam<string>() { Value = "3", Name = LangResouorce.GetText("PvtModuleCoordinateContent") });
                dataList.Add(new SerialPortParam<string>() { Value = "4", Name = LangResouorce.GetText("PvtModuleGNSSTimeContent") });
                dataList.Add(new SerialPortParam<string>() { Value = "5", Name = LangResouorce.GetText("PvtModuleNBIOTContent") });
                dataList.Add(new SerialPortParam<string>() { Value = "6", Name = LangResouorce.GetText("PvtModuleDeviceIDSelectContent") });
                dataList.Add(new SerialPortParam<string>() { Value = "7", Name = LangResouorce.GetText("PvtModuleVoltageContent") });
                dataList.Add(new SerialPortParam<string>() { Value = "8", Name = LangResouorce.GetText("PvtModuleLedContent") });
                dataList.Add(new SerialPortParam<string>() { Value = "9", Name = LangResouorce.GetText("PvtModuleKeyContent") });
                dataList.Add(new SerialPortParam<string>() { Value = "10", Name = LangResouorce.GetText("PvtModuleAttitudeSensorContent") });
                dataList.Add(new SerialPortParam<string>() { Value = "11", Name = LangResouorce.GetText("PvtModuleCommunicationtestingContent") });
                dataList.Add(new SerialPortParam<string>() { Value = "12", Name = LangResouorce.GetText("PvtModuleGetDeviceID") });

            }
            catch (Exception ex)
            {
                Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(ex.Message); }, TaskScheduler.FromCurrentSynchronizationContext());

            }

            return dataList;
        }

        /// <summary>
        /// 波特率值转换
        /// </summary>
        /// <param name="baund"></param>
        /// <returns></returns>
        public int BaundValueConvert(int baund)
        {
            // Maps a list index to a rate: 0 to 2400, 2 to 9600, 6 to 921600. Any index outside 0
            // to 6 leaves 0.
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

            }
            return baundValue;
        }


        /// <summary>
        /// 添加消息记录
        /// </summary>
        /// <param name="type"></param>
        /// <param name="icopack"></param>
        /// <param name="recvStr"></param>
        /// <param name="notes"></param>
        /// <param name="rowbgGround"></param>

        private void ShowListInfo(string type, string icopack, string recvStr, string notes, string rowbgGround)
        {
            // The row is added through BeginInvoke on the control's dispatcher, so both the
            // receive callback and the command handlers can call this. The add and the scroll
            // happen later, on the UI thread.
            CurrPvtTool.Dispatcher.BeginInvoke(new Action(() =>
            {
                CommandMessagesCollection.Add(new CommandMessage()
                {
                    MessageType = type,
                    IcoPackInfo = icopack,
                    SerialPortData = recvStr + "<CR><LF>",
                    MessageDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    Notes = notes,
                    RowBgGround = rowbgGround,
                });

                #region 消息列表滚动

                // The grid is looked up by name on every call and scrolled so the newest row is
                // visible.
                dataGrid = (DataGrid)CurrPvtTool.FindName("membersDataGrid");
                if (dataGrid.Items.Count > 0)
                {
                    dataGrid.ScrollIntoView(dataGrid.Items[dataGrid.Items.Count - 1]);//滚动到最后一行
                }

                #endregion
            }));

        }

        /// <summary>
        /// 保存记录
        /// </summary>
        public void SaveTextFile()
        {
            // An empty log returns without a dialog. A null collection passes this check.
            if (CommandMessagesCollection != null)
            {
                if (!(CommandMessagesCollection.Count > 0)) { return; }
            }
            var newsTimeString = DateTime.Now.ToString("yyyyMMddHHmmss");//系统时间
            // The dialog opens in a "ResultFile" folder under the current directory, with a
            // timestamp (yyyyMMddHHmmss) as the proposed name.
            string resPath = Path.Combine(Environment.CurrentDirectory, "ResultFile"); //获取结果存放文件夹
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog
            {
                InitialDirectory = resPath,
                FileName = newsTimeString,
                Filter = "files (*.txt)|*.txt|json File(*.json)|*.json",
            };

            //弹出对话框
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var path = saveFileDialog.FileName;  //读取用户选择保存路径
                int filterindex = saveFileDialog.FilterIndex;
                // The extension follows the chosen filter. The check uses Contains, so a name
                // already holding ".txt" anywhere, such as "a.txt.bak", is left unchanged.
                if (filterindex == 1)
                {
                    if (!path.Contains(".txt"))
                    {
                        path += ".txt";
                    }
                }
                if (filterindex == 2)
                {
                    if (!path.Contains(".json"))
                    {
                        path += ".json";
                    }
                }
                try
                {
                    // Both the txt and json choices write the same plain lines; nothing here
                    // produces JSON content. An existing file is overwritten.
                    using (var sw = new StreamWriter(path))
                    {
                        foreach (CommandMessage message in CommandMessagesCollection)
                        {
                            // Only the frame text is written, one per line, including the literal
                            // "<CR><LF>" suffix; direction, time and note are not saved.
                            sw.WriteLine(message.SerialPortData);
                        }
                        // The success tip is queued once all rows are written. A write error goes
                        // to the catch, which shows the exception message instead.
                        Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(LangResouorce.GetText("success")); }, TaskScheduler.FromCurrentSynchronizationContext());
                    }

                }
                catch (Exception ex)
                {
                    Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith(__ => { MainWindow.Snackbar.MessageQueue?.Enqueue(ex.Message); }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        /// <summary>
        /// 是否为数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool IsNumeric(string str)
        {
            try
            {
                // A null string makes Regex.IsMatch throw, which the catch turns into false.
                // Exponent forms such as "1e3" and a leading '+' are rejected.
                return Regex.IsMatch(str, @"^(-?\d+)(\.\d+)?$");
            }
            catch (Exception)
            {

                return false;
            }

        }
        #endregion
    }
}
