/*
 * Drives a debug page that talks to a device over the serial port shared through
 * MainWindowViewModel.HomeserialPortHelper. It opens and closes that port, builds hex command
 * frames from the page's selections, sends them and logs each exchange. Query and write frames
 * start with 68 AA, then a length byte, a command type, any parameter bytes, a one-byte checksum
 * and a closing 16; GetWriteSendCommand, GetWriteTagrtAddressCommand and DataCommunicationCommand
 * assemble them, and IsHexBytes gates what typed text may be sent. Replies come in through
 * serialPortHelper_ReceiveDataEvent, which reads the command type, writes a note and pushes values
 * back into named combo boxes or text properties. ShowListInfo and SetComboBoxIndex do their work
 * on the control's dispatcher. IsSaveComplete is set when a two-second progress timer ends after a
 * successful open, and ConnectionCommand reads that flag as "connected".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LoraDebugTool.Model;
using LoraDebugTool.Unitity.SerialPortUtil;

namespace LoraDebugTool.Domain;

/// <summary>
/// Every bindable property below stores its value through ViewModelBase.SetProperty. The instance
/// keeps a reference to the view it serves, because received replies must update that view's combo
/// boxes by name and must reach its UI thread.
/// </summary>
public class HomeViewModel : ViewModelBase
{
    /// <summary>
    /// The view this model serves. Its Dispatcher carries log and combo box updates onto the UI
    /// thread, and its FindName locates the combo boxes named in the receive switch.
    /// </summary>
    private UsControlView.HomeControl CurrhomeControl;

    /// <summary>
    /// Needs the concrete HomeControl because SetComboBoxIndex casts FindName results to ComboBox,
    /// so the control must contain elements with those names.
    /// </summary>
    public HomeViewModel(LoraDebugTool.UsControlView.HomeControl homeControl)
    {
        CurrhomeControl = homeControl;
        // InitData runs before the receive handler is attached, so CommandMessagesCollection and
        // the option lists exist before any reply can be logged or selected.
        InitData();
        // The helper is a static on MainWindowViewModel and is shared. Each HomeViewModel
        // constructed adds its own subscription to its receive event.
        MainWindowViewModel.HomeserialPortHelper.ReceiveDataEvent += serialPortHelper_ReceiveDataEvent;

        // Closes an open port before re-reading the port names, because the selected name may not
        // be in the new list. Clearing IsSaveComplete and key 1 of the shared OpenPortStatueDic
        // records that this page no longer holds an open port.
        RefreshPortNameCommand = new Unitity.AnotherCommandImplementation(
            o =>
            {
                if (MainWindowViewModel.HomeserialPortHelper.mySerialPort.IsOpen)
                {
                    MainWindowViewModel.HomeserialPortHelper.CloseSerialPort();
                }

                SerialPortNameList = [.. SerialPortHelper.GetPortList()];
                IsSaveComplete = false;

                // Key 1 is the entry this page uses in OpenPortStatueDic. Other keys are left
                // alone, and a missing key is checked first, so a refresh with nothing open does
                // nothing to the dictionary.
                if (MainWindowViewModel.OpenPortStatueDic.ContainsKey(1))
                {
                    MainWindowViewModel.OpenPortStatueDic.Remove(1);
                }
            });

        // Works as a toggle. When IsSaveComplete is true the page counts as connected, and a click
        // closes the port. Otherwise the click checks the selection, opens the port, and on
        // success runs the progress animation, which ends by setting IsSaveComplete.
        ConnectionCommand = new Unitity.AnotherCommandImplementation(
            (_) =>
            {
                if (IsSaveComplete)
                {
                    IsSaveComplete = false;
                    MainWindowViewModel.HomeserialPortHelper.CloseSerialPort();
                }
                else
                {
                    // With no ports listed or none selected, nothing is opened and only a tip is
                    // queued.
                    if (SerialPortNameList.Count <= 0 || SelectSerialPort == null)
                    {
                        IsSaveComplete = false;
                        // StartNew sleeps on a pool thread, and the continuation runs on the
                        // synchronization context captured here, so the snackbar is touched on the
                        // UI thread about one second later. The capture must happen on a thread
                        // that has a context, because FromCurrentSynchronizationContext throws
                        // InvalidOperationException without one.
                        Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith((t) =>
                        {
                            MainWindow.Snackbar.MessageQueue
                                ?.Enqueue(Unitity.LangResouorce.GetText("SelectComTips")); ; 
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                    else
                    {
                        // The connection baud item's Value is a code, not a rate.
                        // BaundValueConvert maps it, so code 2 opens at 9600 and code 4 at 115200,
                        // and a code outside 0–6 gives 0.
                        if (SelectConnectionSerialBaud != null)
                        {
                            MainWindowViewModel.HomeserialPortHelper.OpenSerialPort(
                                SelectSerialPort.Name, BaundValueConvert(SelectConnectionSerialBaud.Value), 8, 0, 1);
                            // Only a successful open records key 1 as true. The indexer assignment
                            // covers an existing key and Add covers a missing one, so repeated
                            // connects never add the key twice.
                            if (MainWindowViewModel.HomeserialPortHelper.mySerialPort.IsOpen)
                            {
                                if (MainWindowViewModel.OpenPortStatueDic.ContainsKey(1))
                                {
                                    MainWindowViewModel.OpenPortStatueDic[1] = true;
                                }
                                else
                                {
                                    MainWindowViewModel.OpenPortStatueDic.Add(1, true);
                                }
                            }
                        }

                        // When no baud was selected, nothing was opened above, so this check
                        // decides from whatever state the port already had.
                        if (MainWindowViewModel.HomeserialPortHelper.IsOpen)
                        {
                            // Success and failure tips wait 2.5 s, longer than the one-second tips
                            // elsewhere. The failure path returns before the animation, so
                            // IsSaveComplete stays false and the next click tries to open the port
                            // again.
                            Task.Factory.StartNew(() => Thread.Sleep(2500)).ContinueWith((t) =>
                            {
                                MainWindow.Snackbar.MessageQueue
                                    ?.Enqueue(Unitity.LangResouorce.GetText("OpenComOkTips"));
                                ; 
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                        else
                        {
                            Task.Factory.StartNew(() => Thread.Sleep(2500)).ContinueWith((t) =>
                            {
                                MainWindow.Snackbar.MessageQueue
                                    ?.Enqueue(Unitity.LangResouorce.GetText("OpenComFailTips"));
                                ; 
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                            return;
                        }

                        // SaveProgress is nonzero from the first tick until the timer resets it.
                        // Once the first tick has fired, this guard stops a later click during the
                        // two-second run from starting a second timer.
                        if (SaveProgress == 0)
                        {
                            DateTime startedTime = DateTime.Now;
                            IsSaving = true;
                            // This DispatcherTimer constructor starts the timer at once, so
                            // discarding the reference is enough. The tick stops the timer through
                            // its sender, and it ticks every 50 ms on the dispatcher of the
                            // calling thread.
                            _ = new DispatcherTimer(TimeSpan.FromMilliseconds(50), DispatcherPriority.Normal,
                                (o, i) =>
                                {
                                    // totalTiks is always two seconds, 20,000,000 ticks. Progress
                                    // is elapsed ticks scaled to 100, so 1 s elapsed gives 50. The
                                    // last tick can exceed 100, and the ≥ 100 check catches that.
                                    long totalTiks = startedTime.AddSeconds(2).Ticks - startedTime.Ticks;
                                    long progressTiks = DateTime.Now.Ticks - startedTime.Ticks;
                                    double progressPercentage = (100d / totalTiks) * progressTiks;
                                    SaveProgress = progressPercentage;
                                    if (SaveProgress >= 100)
                                    {
                                        // Setting IsSaveComplete turns the next ConnectionCommand
                                        // into a disconnect. Setting SaveProgress back to 0 lets a
                                        // later connect pass the guard and animate again.
                                        IsSaveComplete = true;
                                        IsSaving = false;
                                        SaveProgress = 0;
                                        if (o is DispatcherTimer timer)
                                            timer.Stop();
                                    }
                                },
                                Dispatcher.CurrentDispatcher);
                        }
                    }
                }
            });

        // Clears the message log and also the free-text send box.
        ClearMessageListCommand = new Unitity.AnotherCommandImplementation((o) =>
        {
            CommandMessagesCollection.Clear();
            RichTextBoxContent = string.Empty;
        });

        // The command parameter, a number or numeric text, chooses which fixed query frame
        // QueryFunctionMethod sends.
        ReaderCommand = new Unitity.AnotherCommandImplementation((o) => { QueryFunctionMethod(o); });

        // The parameter chooses the setting to write in WriteConfigure, from the cases numbered
        // 101 to 122.
        WriteCommand = new Unitity.AnotherCommandImplementation((o) => { WriteConfigure(o); });


        SendDataCommand = new Unitity.AnotherCommandImplementation((o) =>
        {
            // The text box must hold space-separated hex bytes; it is sent without framing, and
            // other text is not sent.
            if (IsHexBytes(RichTextBoxContent))
            {
                // Sent exactly as typed, without 68 AA framing or a checksum, and then logged
                // under the same Send/DataSend labels as query frames.
                MainWindowViewModel.HomeserialPortHelper.SendData(
                    SerialPortHelper.HexStringToByteArray(RichTextBoxContent));
                ShowListInfo(Unitity.LangResouorce.GetText("Send"), "ArrowRightThin", RichTextBoxContent,Unitity.LangResouorce.GetText("DataSend"));
            }
        });
    }

    /// <summary>
    /// initialization data
    /// </summary>
    private void InitData()
    {
        #region init portlist

        // The log collection is created here, not at its field, so it exists before the
        // constructor attaches the receive handler.
        CommandMessagesCollection = new ObservableCollection<CommandMessage>();
        SerialPortNameList = [.. SerialPortHelper.GetPortList()];
        // The baud items carry codes rather than rates: ConnectionCommand passes the selected
        // item's Value to BaundValueConvert.
        SerialBaudList = [.. SerialPortHelper.SetBaudRateValues()];
        if (SerialBaudList.Count > 0)
        {
            // Makes the third entry the default connection baud.
            SelectConnectionSerialBaud = SerialBaudList[2];
        }

        // Value 0 is Close and 1 is Enable, so each item's index equals its value.
        // SetComboBoxIndex relies on that when it selects by a received byte, and GetStateText
        // uses the same mapping for notes.
        StateList = new List<SerialPortParam<int>>();
        StateList.Add(new SerialPortParam<int>() { Name = Unitity.LangResouorce.GetText("Close"), Value = 0 });
        StateList.Add(new SerialPortParam<int>() { Name = Unitity.LangResouorce.GetText("Enable"), Value = 1 });

        RetransmissionsNumberList=new List<SerialPortParam<int>>();
        // Eleven choices, 0 through 10, again with each index equal to its value, so reply 136 can
        // select by its raw byte.
        for (int i = 0; i <= 10; i++)
        {
            RetransmissionsNumberList.Add(new SerialPortParam<int>(){Name = i.ToString(), Value = i});
        }
        
        // Here 0 is address transparent and 1 is pure, the same mapping the receive handler uses
        // for reply 141's note.
        TransparentMethodList = new List<SerialPortParam<int>>();
        TransparentMethodList.Add(new SerialPortParam<int>(){Name = Unitity.LangResouorce.GetText("AddressTransparentTransmission"), Value = 0 });
        TransparentMethodList.Add(new SerialPortParam<int>(){Name = Unitity.LangResouorce.GetText("PureTransmission"), Value = 1 });
        
        // The power list (0–22), channel list (0–255) and rate list (0–10) all start at value 0
        // and step by one, so a received byte doubles as the combo box index.
        PowerList = [.. GetPowerList()];
        ChannelList = [.. GetChannelList()];
        CommunicationRateList = [.. GetCommunicationRateList()];
        
        SleepCycleList = new List<SerialPortParam<int>>();
        // Thirty-one choices, 0 through 30, matching the seconds shown in reply 137's note.
        for (int i = 0; i <= 30; i++)
        {
            SleepCycleList.Add(new SerialPortParam<int>(){Name = i.ToString(), Value = i});
        }
        
        // Value 0 is command mode and 1 is transparent mode. SelectWorkType's setter and case 122
        // both branch on these values.
        WorkTypeList=new List<SerialPortParam<int>>();
        WorkTypeList.Add(new SerialPortParam<int>(){Name = Unitity.LangResouorce.GetText("CommandModeTypeContent"), Value = 0 });
        WorkTypeList.Add(new SerialPortParam<int>(){Name = Unitity.LangResouorce.GetText("TransparentodeTypeContent"), Value = 1 });
        
        // The order is the reverse of TransparentMethodList: here 0 is pure and 1 is address
        // transparent. SelectTranparentModel's setter and case 122 branch on these values.
        TranparentModelList=new List<SerialPortParam<int>>();
        TranparentModelList.Add(new SerialPortParam<int>(){Name = Unitity.LangResouorce.GetText("PureTransmission"), Value = 0 });
        TranparentModelList.Add(new SerialPortParam<int>(){Name = Unitity.LangResouorce.GetText("AddressTransparentTransmission"), Value = 1 });
        #endregion
    }


    /// <summary>
    /// 查询方法
    /// </summary>
    private void QueryFunctionMethod(object o)
    {
        // Without an open port nothing is sent, and a tip asks the user to open the port first.
        if (!MainWindowViewModel.HomeserialPortHelper.IsOpen)
        {
            Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith((t) =>
            {
                MainWindow.Snackbar.MessageQueue
                    ?.Enqueue(Unitity.LangResouorce.GetText("OpenPortContent"));
                ; 
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        else
        {
            // Convert.ToInt32 accepts the parameter as a number or as numeric text, and throws
            // FormatException for other text.
            int param = Convert.ToInt32(o);
            string data = string.Empty;
            // Every frame in this switch is six bytes: 68 AA, length 06, a command type, a
            // checksum equal to 06 plus the type (for example 06 + 05 = 0B), then 16. Numbers 9 to
            // 12 and any other unlisted value leave data empty.
            switch (param)
            {
                // The types sent here match the write types in WriteConfigure, for example 05 here
                // and in case 101. The device's reply carries that type plus 0x80, which the
                // receive handler parses, so 05 comes back as 133.
                case 1:
                    data ="68 AA 06 05 0B 16";
                    break;
                case 2:
                    data = "68 AA 06 07 0D 16";
                    break;
                case 3:
                    data = "68 AA 06 08 0E 16";
                    break;
                case 4:
                    data = "68 AA 06 0B 11 16";
                    break;
                case 5:
                    data = "68 AA 06 0D 13 16";
                    break;
                case 6:
                    data = "68 AA 06 0E 14 16";
                    break;
                case 7:
                    data = "68 AA 06 0F 15 16";
                    break;
                case 8:
                    data = "68 AA 06 10 16 16";
                    break;
                case 13:
                    data = "68 AA 06 01 07 16";
                    break;
                case 14:
                    data = "68 AA 06 02 08 16";
                    break;
                case 15:
                    data = "68 AA 06 03 09 16";
                    break;
                case 16:
                    data = "68 AA 06 06 0C 16";
                    break;
                case 17:
                    data = "68 AA 06 04 0A 16";
                    break;
                case 18:
                    data = "68 AA 06 09 0F 16";
                    break;
                case 19:
                    data = "68 AA 06 0A 10 16";
                    break;
                case 20:
                    data = "68 AA 06 0C 12 16";
                    break;
                case 21:
                    data = "68 AA 06 11 17 16";
                    break;
                case 22:
                    data = "68 AA 06 11 17 16";
                    break;
            }

            // The frame is logged only after it has been handed to the helper.
            MainWindowViewModel.HomeserialPortHelper.SendData(
                SerialPortHelper.HexStringToByteArray(data));
            ShowListInfo(Unitity.LangResouorce.GetText("Send"), "ArrowRightThin", data,
                Unitity.LangResouorce.GetText("DataSend"));
        }
    }

    /// <summary>
    /// 写入配置
    /// </summary>
    /// <param name="o"></param>
    private void WriteConfigure(object o)
    {
        // As with queries, nothing is built or sent until the port is open.
        if (!MainWindowViewModel.HomeserialPortHelper.IsOpen)
        {
            Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith((t) =>
            {
                MainWindow.Snackbar.MessageQueue
                    ?.Enqueue(Unitity.LangResouorce.GetText("OpenPortContent"));
                ; 
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        else
        {
            int param = Convert.ToInt32(o);
            string data = string.Empty;
            // headerStr ends in a space, so each builder can append the length byte directly.
            string headerStr = "68 AA ";
            switch (param)
            {
                // A one-byte setting uses length 07, which is the whole frame's byte count: 68 AA
                // 07, type, value, checksum, 16. A null selection leaves data empty and falls
                // through to the tip at the end.
                case 101:
                    if (SelectSerialBaud != null)
                    {
                        // Worked frame for baud code 2: 07 + 05 + 02 = 0E, giving 68 AA 07 05 02
                        // 0E 16.
                        data = GetWriteSendCommand(headerStr, "07", "05", SelectSerialBaud.Value);
                    }

                    break;
                case 102:
                    if (SelectAckState != null)
                    {
                        data = GetWriteSendCommand(headerStr, "07", "07", SelectAckState.Value);
                    }

                    break;
                case 103:
                    if (SelectRetransmissionsNumber != null)
                    {
                        data = GetWriteSendCommand(headerStr, "07", "08", SelectRetransmissionsNumber.Value);
                    }

                    break;
                case 104:
                    if (SelectPowerState != null)
                    {
                        data = GetWriteSendCommand(headerStr, "07", "0B", SelectPowerState.Value);
                    }

                    break;
                case 105:
                    if (SelectTransparentMethod != null)
                    {
                        data = GetWriteSendCommand(headerStr, "07", "0D", SelectTransparentMethod.Value);
                    }

                    break;
                case 106:
                    if (TargetAddress != null)
                    {
                        string addVal= TargetAddress;
                        // Counting digits with spaces removed checks only the size: 12 hex digits,
                        // or six bytes. The per-group loop below checks the form.
                        if (addVal.Replace(" ", "").Length != 12)
                        {
                            Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith((t) =>
                            {
                                MainWindow.Snackbar.MessageQueue
                                    ?.Enqueue(Unitity.LangResouorce.GetText("TargetAddressCheckLengthContent"));
                                ; 
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                            return;
                        }
                        else
                        {
                          
                            // Each space-separated group must be one byte of one or two hex
                            // digits, so "0102 03 04 05 06" is rejected even though it has 12
                            // digits, and so are empty groups from double spaces.
                            string[] addresss = addVal.Trim().Split(" ");
                            for (int i = 0; i < addresss.Length; i++)
                            {
                                if (addresss[i].Length > 2 || !IsHexBytes(addresss[i]))
                                {
                                    Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith((t) =>
                                    {
                                        MainWindow.Snackbar.MessageQueue
                                            ?.Enqueue(Unitity.LangResouorce.GetText("TargetAddressCheckContent"));
                                    }, TaskScheduler.FromCurrentSynchronizationContext());
                                    return;
                                }
                            }
                        }
                        // Reaching this line means six valid groups. Length 0C is the 12-byte
                        // frame: 68 AA, length, type 0E, six address bytes, checksum and 16. The
                        // address text goes in as typed.
                        data = GetWriteTagrtAddressCommand(headerStr, "0C", "0E", TargetAddress);
                    }

                    break;
                case 107:
                    if (SelectDuallinemodestatus != null)
                    {
                        data = GetWriteSendCommand(headerStr, "07", "0F", SelectDuallinemodestatus.Value);
                    }
                    break;
                case 108:
                    if (SelectSerialPortState != null)
                    {
                        data = GetWriteSendCommand(headerStr, "07", "10", SelectSerialPortState.Value);
                    }
                    break;
                case 109:
                    if (KeyData != null)
                    {
                        string addVal= KeyData;
                        // The key must hold 32 hex digits, or sixteen bytes. Length 16 hex is 22,
                        // which is the frame's byte count: two header bytes, length, type 12,
                        // sixteen key bytes, checksum and 16. The form checks are the same as for
                        // the target address.
                        if (addVal.Replace(" ", "").Length != 32)
                        {
                            Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith((t) =>
                            {
                                MainWindow.Snackbar.MessageQueue
                                    ?.Enqueue(Unitity.LangResouorce.GetText("KeyCheckLengthContent"));
                                ; 
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                            return;
                        }
                        else
                        {
                          
                            string[] addresss = addVal.Trim().Split(" ");
                            for (int i = 0; i < addresss.Length; i++)
                            {
                                if (addresss[i].Length > 2 || !IsHexBytes(addresss[i]))
                                {
                                    Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith((t) =>
                                    {
                                        MainWindow.Snackbar.MessageQueue
                                            ?.Enqueue(Unitity.LangResouorce.GetText("KeyCheckContent"));
                                    }, TaskScheduler.FromCurrentSynchronizationContext());
                                    return;
                                }
                            }
                        }
                        data = GetWriteTagrtAddressCommand(headerStr, "16", "12", KeyData);
                    }
                    break;
                case 110:
                    // Cases 110 to 112 send fixed parameters and do not depend on any selection or
                    // typed field, so they always produce a frame.
                    data = GetWriteSendCommand(headerStr, "07", "13", 1);

                    break;
                case 111:
                    data = GetWriteTagrtAddressCommand(headerStr, "0C", "14", "13 24 35 46 57 68");
                    

                    break;
                case 112:
                    data = GetWriteSendCommand(headerStr, "07", "15", 1);

                    break;
                case 113:
                    if (SelectPower != null)
                    {
                        data = GetWriteSendCommand(headerStr, "07", "01", SelectPower.Value);
                    }

                    break;
                case 114:
                    if (SelectChannel != null)
                    {
                        data = GetWriteSendCommand(headerStr, "07", "02", SelectChannel.Value);
                    }

                    break;
                case 115:
                    if (SelectCommunicationRate != null)
                    {
                        data = GetWriteSendCommand(headerStr, "07", "03", SelectCommunicationRate.Value);
                    }

                    break;
                case 118:
                    if (SelectSleepCycle != null)
                    {
                        data = GetWriteSendCommand(headerStr, "07", "09", SelectSleepCycle.Value);
                    }

                    break;
                case 119:
                    if (SelectWakeupDuration != null)
                    {
                        data = GetWriteSendCommand(headerStr, "07", "0A", SelectWakeupDuration.Value);
                    }

                    break;
                case 120:
                    if (MacAddress != null)
                    {
                        string addVal= MacAddress;
                        // The MAC address follows the same six-byte size and group rules as the
                        // target address, sent with type 0C and length 0C.
                        if (addVal.Replace(" ", "").Length != 12)
                        {
                            Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith((t) =>
                            {
                                MainWindow.Snackbar.MessageQueue
                                    ?.Enqueue(Unitity.LangResouorce.GetText("MacAddressCheckLengthContent"));
                                ; 
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                            return;
                        }
                        else
                        {
                            string[] addresss = addVal.Trim().Split(" ");
                            for (int i = 0; i < addresss.Length; i++)
                            {
                                if (addresss[i].Length > 2 || !IsHexBytes(addresss[i]))
                                {
                                    Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith((t) =>
                                    {
                                        MainWindow.Snackbar.MessageQueue
                                            ?.Enqueue(Unitity.LangResouorce.GetText("MacAddressCheckContent"));
                                    }, TaskScheduler.FromCurrentSynchronizationContext());
                                    return;
                                }
                            }
                        }
                        data = GetWriteTagrtAddressCommand(headerStr, "0C", "0C", MacAddress);
                    }
                    break;
                case 121:
                    // NetID is parsed in decimal even though the frame carries it in hex, so
                    // typing 17 writes byte 11.
                    if (byte.TryParse(NetID, out byte netId))
                    {
                        // NetID is one byte typed in decimal; empty, non-numeric or out-of-range
                        // text leaves data empty, so the tip below is shown.
                        data = GetWriteSendCommand(headerStr, "07", "11", netId);
                    }

                    break;
                case 122:
                    if (SelectWorkType != null)
                    {
                        // Command mode needs CommandText and CommandData, joined with a space, to
                        // parse as hex bytes. Either field may be empty as long as the joined text
                        // holds at least one byte.
                        if (SelectWorkType.Value == 0 && IsHexBytes(CommandText + " " + CommandData))
                        {
                            // Each byte is followed by one space, empty fields giving none. The
                            // trailing space matters: DataCommunicationCommand appends the
                            // checksum straight after this text.
                            string dataStr = string.Concat((CommandText + " " + CommandData)
                                .Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries).Select(b => b + " "));
                            // DataCommunicationCommand fills in the frame's length and checksum.
                            // This branch sends and logs the frame itself and then returns, so the
                            // shared send at the end is skipped.
                            data=DataCommunicationCommand(headerStr,dataStr);
                            MainWindowViewModel.HomeserialPortHelper.SendData(
                                SerialPortHelper.HexStringToByteArray(data));
                            ShowListInfo(Unitity.LangResouorce.GetText("Send"), "ArrowRightThin", data,
                                Unitity.LangResouorce.GetText("DataSend"));
                            return;
                        }else if(SelectWorkType.Value==1)
                        {
                            // In transparent mode the text is sent raw, without 68 AA framing.
                            // Value 0 sends TranparentcommandData alone, and value 1 sends
                            // CommandAddress followed by CommandAddressData.
                            if (SelectTranparentModel != null)
                            {
                                if (SelectTranparentModel.Value == 0)
                                {
                                    if (IsHexBytes(TranparentcommandData))
                                    {
                                        data = TranparentcommandData;
                                        MainWindowViewModel.HomeserialPortHelper.SendData(
                                            SerialPortHelper.HexStringToByteArray(data));
                                        ShowListInfo(Unitity.LangResouorce.GetText("Send"), "ArrowRightThin", data,
                                            Unitity.LangResouorce.GetText("DataSend"));
                                        return;
                                    }
                                }else if (SelectTranparentModel.Value == 1 && IsHexBytes(CommandAddress + " " + CommandAddressData))
                                {
                                    data = CommandAddress + " " + CommandAddressData;
                                    MainWindowViewModel.HomeserialPortHelper.SendData(
                                        SerialPortHelper.HexStringToByteArray(data));
                                    ShowListInfo(Unitity.LangResouorce.GetText("Send"), "ArrowRightThin", data,
                                        Unitity.LangResouorce.GetText("DataSend"));
                                    return;
 
                                }
                            }
                        }
                    }

                    // Reaching this break means no branch of case 122 sent anything, so data is
                    // still empty and the tip below is shown.
                    break;
            }


            // An empty data here means no selection was made, a case was missing, a typed value
            // was not valid, or work type 122 did not match a branch or held no hex bytes.
            if (string.IsNullOrEmpty(data))
            {
                // Uses the same one-second delayed snackbar pattern as the other tips, so this
                // call must also run on a thread with a synchronization context.
                Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith((t) =>
                {
                    MainWindow.Snackbar.MessageQueue
                        ?.Enqueue(Unitity.LangResouorce.GetText("SendDataTips"));
                    ; 
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // Every write frame except those from case 122 is sent here and logged with the
                // PowerConfiguration note, whichever setting it changes.
                MainWindowViewModel.HomeserialPortHelper.SendData(
                    SerialPortHelper.HexStringToByteArray(data));
                ShowListInfo(Unitity.LangResouorce.GetText("Send"), "ArrowRightThin", data,
                    Unitity.LangResouorce.GetText("PowerConfiguration"));
            }
        }
    }

    /// <summary>
    /// 写配置--命令协议
    /// </summary>
    /// <param name="headerStr">头部</param>
    /// <param name="commandLengthHex">命令长度 字节数量（类型+参数+校验和(命令长度	从命令长度开始计数到校验和结束)</param>
    /// <param name="commandTypeHex">命令类型</param>
    /// <param name="value">控制码</param>
    /// <returns></returns>
    public string GetWriteSendCommand(string headerStr, string commandLengthHex, string commandTypeHex, int value)
    {
        // 命令长度--16进制
        int commandLength = Convert.ToInt32(commandLengthHex, 16);
        // 命令类型--16进制
        int commandTypeValue = Convert.ToInt32(commandTypeHex, 16);
        //控制码
        int controlCoderHex = Convert.ToInt32(value.ToString("X2"), 16);
        // 校验和---命令长度（Byte）+命令类型+控制码
        int calibration = commandLength + commandTypeValue + controlCoderHex;
        // 封装数据包
        string data = headerStr + commandLengthHex + " " + commandTypeHex + " " + value.ToString("X2") + " " +
                      (calibration & 0xFF).ToString("X2") + " " + "16";
        // value must be in the range 0–255, because X2 prints more than two digits above 255. The
        // checksum keeps only the low byte, so 07 + 01 + 0xFA = 0x102 gives 02, and the frame
        // reads 68 AA 07 01 FA 02 16.
        return data;
    }

    /// <summary>
    /// 写配置
    /// </summary>
    /// <param name="headerStr">头部</param>
    /// <param name="commandLengthHex">命令长度 字节数量（类型+参数+校验和(命令长度	从命令长度开始计数到校验和结束)</param>
    /// <param name="commandTypeHex">命令类型</param>
    /// <param name="address">地址</param>
    /// <returns></returns>
    public string GetWriteTagrtAddressCommand(string headerStr, string commandLengthHex, string commandTypeHex,
        string address)
    {
        // 命令长度--16进制
        int commandLength = Convert.ToInt32(commandLengthHex, 16);
        // 命令类型--16进制
        int commandTypeValue = Convert.ToInt32(commandTypeHex, 16);

        // Splits on single spaces only, so the caller must pass bytes separated by exactly one
        // space. An empty group from a double space makes Convert.ToInt32 throw.
        string[] addressList = address.Trim().Split(" ");
        int addressTotalValue = 0;
        for (int i = 0; i < addressList.Length; i++)
        {
            addressTotalValue += Convert.ToInt32(addressList[i], 16);
        }

        // Low byte of length + type + all address bytes; e.g. 0x0C + 0x0E + 6 × 0xFF = 0x614 keeps
        // "14".
        int totalValue = commandLength + commandTypeValue + addressTotalValue;
        string totalValueStr = totalValue.ToString("X2");
        string resultStr = string.Empty;
        // Keeping the last two hex digits keeps the same low byte as & 0xFF would. A sum below
        // 0x10 still prints two digits because of X2.
        if (totalValueStr.Length > 2)
        {
            resultStr = totalValueStr.Substring(totalValueStr.Length - 2);
        }
        else
        {
            resultStr = totalValueStr;
        }

        // The address string is inserted unchanged, so its spacing goes into the frame text as the
        // caller wrote it.
        string data = headerStr + commandLengthHex + " " + commandTypeHex + " " + address + " " + resultStr + " " +
                      "16";
        return data;
    }


    /// <summary>
    /// 写透传配置--命令协议
    /// </summary>
    /// <param name="headerStr">头部</param>
    /// <param name="data">数据</param>
    /// <returns></returns>
    public string DataCommunicationCommand( string headerStr,string data)
    {
        // The length, control and checksum bytes start as 00, so the frame can be split and
        // counted before their real values are known.
        string byteLenStr = "00 ";
        string ctrlCode = "00 ";
        string calibration = "00 ";
        string endCode = "16";
        string cmdData = headerStr + byteLenStr + ctrlCode + data + calibration + endCode;
        string[] cmdDatas = cmdData.Split(" ");
        if (cmdDatas.Length > 0)
        {
            // The length is the count of all space-separated tokens in the full frame, header and
            // 16 included. That equals the byte count when data is single-spaced and ends in one
            // space. For example, data "01 02 " gives 68 AA 00 00 01 02 00 16: eight tokens,
            // length 08. Above 255 tokens, X2 would print three digits.
            byteLenStr = cmdData.Split(' ').Length.ToString("X2");
            cmdDatas[2] = byteLenStr;
            byteLenStr = cmdDatas[2] + " ";
        }
        int  totalChecK = 0;
        // Sums from the length byte at index 2, already replaced, through the data's last byte,
        // leaving out the placeholder checksum and the 16. In the example, 08 + 00 + 01 + 02 = 0B,
        // which gives 68 AA 08 00 01 02 0B 16.
        for (int i = 2; i < cmdDatas.Length - 2; i++)
        {
            totalChecK += Convert.ToInt32(cmdDatas[i], 16);
        }

        // Only the low byte is kept, as in the other builders, so a sum of 0x10B gives 0B.
        string totalCheckStr = totalChecK.ToString("X2");
        if (totalCheckStr.Length>2)
        {
            calibration = totalCheckStr.Substring(totalCheckStr.Length-2) + " ";
        }
        else
        {
            calibration = totalCheckStr + " ";
        }


        // The frame is rebuilt from its parts rather than joined from cmdDatas. Only the length
        // and checksum differ from the placeholder version, and the control byte stays 00.
        cmdData = headerStr + byteLenStr + ctrlCode + data + calibration + endCode;
        return cmdData;
    }

    /// <summary>
    /// Whether text holds at least one byte and only hex bytes separated by white space, as
    /// HexStringToByteArray reads them.
    /// </summary>
    private static bool IsHexBytes(string text)
    {
        // A null text is parsed as empty, and any exception from the parser counts as "not hex".
        // Input that yields no bytes, or that throws, returns false.
        try
        {
            return SerialPortHelper.HexStringToByteArray(text ?? string.Empty).Length > 0;
        }
        catch (Exception)
        {
            return false;
        }
    }
    /// <summary>
    /// 显示信息
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="icopack">图标</param>
    /// <param name="recvStr">数据</param>
    private void ShowListInfo(string type, string icopack, string recvStr,string notes)
    {
        // Invoke runs the update on the UI thread and waits for it, so the receive handler can log
        // from whatever thread raises the event.
        CurrhomeControl.Dispatcher.Invoke(new Action(() =>
        {
            CommandMessagesCollection.Add(
                new CommandMessage()
                {
                    MessageType = type,
                    IcoPackInfo = icopack,
                    SerialPortData = recvStr,
                    MessageDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    Notes=notes
                });
            // 按时间降序
            var ordermodels = CommandMessagesCollection.OrderByDescending(p => p.MessageDateTime).ToList();
            // The timestamp is year first with a 24-hour clock, so ordering the text also orders
            // by time. OrderByDescending is stable, so messages from the same second keep their
            // insertion order. Writing back by index keeps the bound collection instance.
            for (int i = 0; i < ordermodels.Count; i++)
            {
                CommandMessagesCollection[i] = ordermodels[i]; // 集合索引在UI进行绑定修改这样才能触发UI更新或者修改的值类实现INotifyPropertyChanged接口来更新UI
            }

            CommandMessagesCollection.Reverse();
        }));
    }
    #region PowerList List<SerialPortParam<int>>!

    /// <summary>
    /// 发射功率
    /// </summary>
    /// <returns></returns>
    private List<SerialPortParam<int>> GetPowerList()
    {
        List<SerialPortParam<int>> resultData = new List<SerialPortParam<int>>();
        try
        {
            // Twenty-three entries, 0 to 22 dBm. Each index equals its value, which reply 129
            // relies on.
            for (int i = 0; i <= 22; i++)
            {
                SerialPortParam<int> model = new SerialPortParam<int>();
                model.Name = i.ToString() + " dbm";
                model.Value = i;
                resultData.Add(model);
            }
        }
        catch (Exception ex)
        {
            // The failure path only reports the message a second later, and the list built so far
            // is still returned.
            Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith((t) =>
            {
                MainWindow.Snackbar.MessageQueue
                    ?.Enqueue(ex.Message);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        return resultData;
    }

    /// <summary>
    /// 通信频道
    /// </summary>
    /// <returns></returns>
    private List<SerialPortParam<int>> GetChannelList()
    {
        List<SerialPortParam<int>> resultData = new List<SerialPortParam<int>>();
        try
        {
            // 256 entries, one for every value a single received byte can hold, so reply 130 can
            // always map to an index.
            for (int i = 0; i <= 255; i++)
            {
                SerialPortParam<int> model = new SerialPortParam<int>();
                model.Name = i.ToString();
                model.Value = i;
                resultData.Add(model);
            }
        }
        catch (Exception ex)
        {
            Task.Factory.StartNew(() => Thread.Sleep(1000)).ContinueWith((t) =>
            {
                MainWindow.Snackbar.MessageQueue
                    ?.Enqueue(ex.Message);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        return resultData;
    }

    /// <summary>
    /// 无线通信速度
    /// </summary>
    /// <returns></returns>
    public List<SerialPortParam<int>> GetCommunicationRateList()
    {
        // Eleven fixed entries. The labels show rates, while Value is the code 0–10 that is
        // written with type 03 and read back in reply 131.
        List<SerialPortParam<int>> resultData = new List<SerialPortParam<int>>();
        resultData.Add(new SerialPortParam<int>(){Name = "0 (0.122 kbps)", Value = 0});
        resultData.Add(new SerialPortParam<int>(){Name = "1 (0.221 kbps)", Value = 1});
        resultData.Add(new SerialPortParam<int>(){Name = "2 (0.444 kbps)", Value = 2});
        resultData.Add(new SerialPortParam<int>(){Name = "3 (0.977 kbps)", Value = 3});
        resultData.Add(new SerialPortParam<int>(){Name = "4 (1.758 kbps)", Value = 4});
        resultData.Add(new SerialPortParam<int>(){Name = "5 (3.125 kbps)", Value = 5});
        resultData.Add(new SerialPortParam<int>(){Name = "6 (5.469 kbps)", Value = 6});
        resultData.Add(new SerialPortParam<int>(){Name = "7 (9.375 kbps)", Value = 7});
        resultData.Add(new SerialPortParam<int>(){Name = "8 (18.75 kbps)", Value = 8});
        resultData.Add(new SerialPortParam<int>(){Name = "9 (31.25 kbps)", Value = 9});
        resultData.Add(new SerialPortParam<int>(){Name = "10 (62.5 kbps)", Value = 10});
        return resultData;
    }

    #endregion

    #region Receive!

    /// <summary>
    /// 串口接收数据
    /// </summary>
    private void serialPortHelper_ReceiveDataEvent(object sender, SerialPortHelper.SerialPortRecvEventArgs e)
    {
        // Any exception drops the whole frame silently, and nothing is logged for it. That
        // includes a reply shorter than the indexes a case reads, or a combo box name that is not
        // found.
        try
        {
            // Copies at most RecvDataLength bytes. If RecvData is shorter, the rest of the array
            // stays zero.
            byte[] recvBytes = new byte[e.RecvDataLength];
            for (int i = 0; i < e.RecvData.Length && i < e.RecvDataLength; i++)
            {
                recvBytes[i] = e.RecvData[i];
            }

            // BitConverter gives dash-separated pairs such as 68-AA-07. Replacing the dashes gives
            // the same spaced form the send side logs, and splitting it yields one hex pair per
            // byte.
            string recvStr = BitConverter.ToString(recvBytes).Replace("-", " ");
            string notes = string.Empty;
            if (recvStr.Length > 0)
            {
                string[] recvDatas = recvStr.Split(' ');
                // Byte 3 is the command type, after 68 AA and the length. Each reply type handled
                // here is its query or write type plus 0x80, so 0x85 (133) answers type 05.
                int commandType = Convert.ToInt32(recvDatas[3], 16);
                switch (commandType)
                {
                    case 129:
                        int transmissionPower = Convert.ToInt32(recvDatas[4], 16);
                        notes = Unitity.LangResouorce.GetText("TransmissionPowerContent") + ":" + transmissionPower + "dBm";
                        // SetComboBoxIndex selects by position, so the raw byte is used as the
                        // index; power byte 0x14 selects index 20, the "20 dbm" entry.
                        SetComboBoxIndex("cmbPower", transmissionPower);
                        break;
                    case 130:
                        int channel = Convert.ToInt32(recvDatas[4], 16);
                        notes = Unitity.LangResouorce.GetText("Channel") + ":" + channel;
                        SetComboBoxIndex("cmbChannel", channel);
                        break;
                    case 131:
                        int communicationRate = Convert.ToInt32(recvDatas[4], 16);
                        notes = Unitity.LangResouorce.GetText("WirelessCommunicationspeedContent") + ":" + communicationRate;
                        SetComboBoxIndex("cmbCommunicationRate", communicationRate);
                        break;
                    case 132:
                        // Bytes 4 and 5 are shown as read, each as a number from 0 to 255.
                        int signalStrength = Convert.ToInt32(recvDatas[4], 16);
                        int signalToNoise = Convert.ToInt32(recvDatas[5], 16);
                        notes = Unitity.LangResouorce.GetText("SignalstrengthContent") + ":" + signalStrength + "dbm," +
                                Unitity.LangResouorce.GetText("SignalToNoiseRatio") + ":" + signalToNoise + "db";
                        break;
                    case 133:
                        int baund = Convert.ToInt32(recvDatas[4], 16);
                        // The note shows the converted rate, while the combo box gets the raw
                        // code, so 03 shows 38400 and selects index 3.
                        notes = Unitity.LangResouorce.GetText("Baud_Rate") + ":" + BaundValueConvert(baund);
                        SetComboBoxIndex("cmbSerialBaund", baund);
                        break;
                    case 134:
                        // Three bytes print as V major.minor.build, so 01 02 03 gives V1.2.3.
                        int majorVersion = Convert.ToInt32(recvDatas[4], 16);
                        int minorVersion = Convert.ToInt32(recvDatas[5], 16);
                        int buildVersion = Convert.ToInt32(recvDatas[6], 16);
                        notes = Unitity.LangResouorce.GetText("VersionContent") + " V" + majorVersion + "." + minorVersion + "." + buildVersion;
                        break;
                    case 135:
                        int ackState = Convert.ToInt32(recvDatas[4], 16);
                        notes = Unitity.LangResouorce.GetText("AckFunction") + ":" + GetStateText(ackState);
                        SetComboBoxIndex("cmbAckState", ackState);
                        break;
                    case 136:
                        int retransmissionsNumber = Convert.ToInt32(recvDatas[4], 16);
                        notes = Unitity.LangResouorce.GetText("FailedNumber") + ":" + retransmissionsNumber;
                        SetComboBoxIndex("cmbRetransmissionsNumber", retransmissionsNumber);
                        break;
                    case 137:
                        int sleepCycle = Convert.ToInt32(recvDatas[4], 16);
                        notes = Unitity.LangResouorce.GetText("SleepCycleContent") + ":" + sleepCycle + "s";
                        SetComboBoxIndex("cmbSleepCycle", sleepCycle);
                        break;
                    case 138:
                        int wakeupDuration = Convert.ToInt32(recvDatas[4], 16);
                        notes = Unitity.LangResouorce.GetText("WakeUpSignalDurationContent") + ":" + wakeupDuration + "s";
                        SetComboBoxIndex("cmbWakeupDuration", wakeupDuration);
                        break;
                    case 139:
                        int lowPowerState = Convert.ToInt32(recvDatas[4], 16);
                        // This reply and replies 143 and 144 show only the Close/Enable text.
                        // Values other than 0 or 1 give empty text but still select that index.
                        notes = GetStateText(lowPowerState);
                        SetComboBoxIndex("cmbLowPowerState", lowPowerState);
                        break;
                    case 140:
                        // Bytes 4 to 9 are joined with single spaces, the exact form case 120
                        // checks and GetWriteTagrtAddressCommand splits, so an address that was
                        // read can be written back unchanged.
                        MacAddress = recvDatas[4] + " " + recvDatas[5] + " " + recvDatas[6] + " " + recvDatas[7] + " " + recvDatas[8] + " " + recvDatas[9];
                        notes = Unitity.LangResouorce.GetText("MacAddressContent") + ":" + MacAddress;
                        break;
                    case 141:
                        int transparentMethod = Convert.ToInt32(recvDatas[4], 16);
                        string methodText = string.Empty;
                        // Values other than 0 and 1 leave methodText empty, so the note ends at
                        // the colon.
                        if (transparentMethod == 0)
                        {
                            methodText = Unitity.LangResouorce.GetText("AddressTransparentTransmission");
                        }
                        if (transparentMethod == 1)
                        {
                            methodText = Unitity.LangResouorce.GetText("PureTransmission");
                        }
                        notes = Unitity.LangResouorce.GetText("TransparentContent") + ":" + methodText;
                        SetComboBoxIndex("cmbTransparentMethod", transparentMethod);
                        break;
                    case 142:
                        // Same six-byte form as the MAC address, ready to pass case 106's checks
                        // when it is written back.
                        TargetAddress = recvDatas[4] + " " + recvDatas[5] + " " + recvDatas[6] + " " + recvDatas[7] + " " + recvDatas[8] + " " + recvDatas[9];
                        notes = Unitity.LangResouorce.GetText("TargetAddress") + ":" + TargetAddress;
                        break;
                    case 143:
                        int duallinemodestatus = Convert.ToInt32(recvDatas[4], 16);
                        notes = GetStateText(duallinemodestatus);
                        SetComboBoxIndex("cmbDuallinemodestatus", duallinemodestatus);
                        break;
                    case 144:
                        int stat = Convert.ToInt32(recvDatas[4], 16);
                        notes = GetStateText(stat);
                        SetComboBoxIndex("cmbSTAT", stat);
                        break;
                    case 145:
                        int netId = Convert.ToInt32(recvDatas[4], 16);
                        notes = "NETID:" + netId;
                        // NetID is shown in decimal, as the write path reads it with byte.TryParse.
                        NetID = netId.ToString();
                        break;
                    case 254:
                        // Replies 254 and 255 both report a result from byte 4. 254 gives text
                        // only for 0 or 1, while 255 treats any value other than 1 as failure.
                        int writeResult = Convert.ToInt32(recvDatas[4], 16);
                        string writeResultText = string.Empty;
                        if (writeResult == 0)
                        {
                            writeResultText = Unitity.LangResouorce.GetText("Failed");
                        }
                        if (writeResult == 1)
                        {
                            writeResultText = Unitity.LangResouorce.GetText("success");
                        }
                        notes = writeResultText;
                        break;
                    case 255:
                        int result = Convert.ToInt32(recvDatas[4], 16);
                        notes = result == 1
                            ? Unitity.LangResouorce.GetText("success")
                            : Unitity.LangResouorce.GetText("Failed");
                        break;
                }
            }

            // Every frame that parsed without an exception is logged, including those whose type
            // matched no case, which get an empty note.
            ShowListInfo(Unitity.LangResouorce.GetText("PeripheralView_Psam_RecvCmd"), "ArrowLeftThin", recvStr, notes);
        }
        catch
        {
        }
    }

    /// <summary>
    /// 开关状态文本
    /// </summary>
    private string GetStateText(int state)
    {
        // Only 0 and 1 have text, and any other state returns an empty string.
        string stateText = string.Empty;
        if (state == 0)
        {
            stateText = Unitity.LangResouorce.GetText("Close");
        }
        if (state == 1)
        {
            stateText = Unitity.LangResouorce.GetText("Enable");
        }
        return stateText;
    }

    /// <summary>
    /// 设置下拉框选中项
    /// </summary>
    private void SetComboBoxIndex(string comboBoxName, int index)
    {
        // Dispatcher.Invoke passes exceptions back to the caller. A name that FindName cannot
        // resolve, or an element that is not a ComboBox, throws into the receive handler's catch,
        // and that frame's log entry is then skipped.
        CurrhomeControl.Dispatcher.Invoke(new Action(() =>
        {
            ((System.Windows.Controls.ComboBox)CurrhomeControl.FindName(comboBoxName)).SelectedIndex = index;
        }));
    }

    /// <summary>
    /// 波特率索引转换
    /// </summary>
    public int BaundValueConvert(int baund)
    {
        // Codes 0 to 6 map to rates in increasing order, and any other code returns 0.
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

    #endregion

    #region command!

    #region ConnectionCommand

    /// <summary>
    /// Assigned once in the constructor, and get-only, so bindings always see the same command
    /// instance.
    /// </summary>
    public ICommand ConnectionCommand { get; }

    #endregion

    #region RefreshPortNameCommand

    public ICommand RefreshPortNameCommand { get; }

    #endregion

    #region ClearMessageListCommand

    public ICommand ClearMessageListCommand { get; }

    #endregion

    #region SendDataCommand

    public ICommand SendDataCommand { get; }

    #endregion


    #region ReaderCommand

    public ICommand ReaderCommand { get; }

    #endregion


    #region WriteCommand

    public ICommand WriteCommand { get; }

    #endregion

    #endregion

    #region  Whether to save the progress bar!

    /// <summary>
    /// True only while the two-second progress timer runs. It is set privately by ConnectionCommand
    /// and its timer tick.
    /// </summary>
    private bool _isSaving;

    public bool IsSaving
    {
        get => _isSaving;
        private set => SetProperty(ref _isSaving, value);
    }

    private bool _isSaveComplete;

    /// <summary>
    /// Besides marking the end of the animation, this flag is what ConnectionCommand treats as
    /// "connected". RefreshPortNameCommand and SelectSerialPort clear it when they close the port.
    /// </summary>
    public bool IsSaveComplete
    {
        get => _isSaveComplete;
        set => SetProperty(ref _isSaveComplete, value);
    }

    private double _saveProgress;

    /// <summary>
    /// Ranges from 0 to 100, and the last tick can overshoot before it is reset to 0. A value of 0
    /// also means no animation is running.
    /// </summary>
    public double SaveProgress
    {
        get => _saveProgress;
        private set => SetProperty(ref _saveProgress, value);
    }

    #endregion


    #region Message!

    //命令通讯列表
    private ObservableCollection<CommandMessage> commandMessagesCollection;
    /// <summary>
    /// Kept newest first by ShowListInfo. ClearMessageListCommand empties it in place, and only
    /// InitData replaces it.
    /// </summary>
    public ObservableCollection<CommandMessage> CommandMessagesCollection
    {
        get => commandMessagesCollection;
        set => SetProperty(ref commandMessagesCollection, value);
    }

    #endregion


    #region 串口连接参数配置列表!

    /// <summary>
    /// Reloaded by RefreshPortNameCommand. ConnectionCommand refuses to open a port while this list
    /// is empty.
    /// </summary>
    private List<SerialPortParam<string>> serialPortNameList;

    /// <summary>
    /// 串口名称列表
    /// </summary>
    public List<SerialPortParam<string>> SerialPortNameList
    {
        get => serialPortNameList;
        set => SetProperty(ref serialPortNameList, value);
    }

    private SerialPortParam<string> _selectSerialPort;

    /// <summary>
    /// 选择的串口名称
    /// </summary>
    public SerialPortParam<string> SelectSerialPort
    {
        get => _selectSerialPort;
        // The code below runs on every assignment, even to the same value or to null. It resets
        // IsSaveComplete and closes the port, so the user must connect again.
        set
        {
            SetProperty(ref _selectSerialPort, value);
            IsSaveComplete = false;
            MainWindowViewModel.HomeserialPortHelper.CloseSerialPort();
        }
    }

    /// <summary>
    /// Holds baud codes. Its third entry becomes the default connection baud in InitData.
    /// </summary>
    private ObservableCollection<SerialPortParam<int>> _serialBaudList;

    /// <summary>
    /// 波特率
    /// </summary>
    public ObservableCollection<SerialPortParam<int>> SerialBaudList
    {
        get => _serialBaudList;
        set => SetProperty(ref _serialBaudList, value);
    }

    /// <summary>
    /// The baud code written to the device by case 101. It is separate from
    /// SelectConnectionSerialBaud, which sets the rate this page opens the port at.
    /// </summary>
    private SerialPortParam<int> _selectSerialBaud;

    /// <summary>
    /// 选择波特率
    /// </summary>
    public SerialPortParam<int> SelectSerialBaud
    {
        get => _selectSerialBaud;
        set => SetProperty(ref _selectSerialBaud, value);
    }

    private SerialPortParam<int> _selectConnectionSerialBaud;

    /// <summary>
    /// 选择连接波特率
    /// </summary>
    public SerialPortParam<int> SelectConnectionSerialBaud
    {
        get => _selectConnectionSerialBaud;
        set => SetProperty(ref _selectConnectionSerialBaud, value);
    }

    /// <summary>
    /// Shared by the ACK, dual-line and serial-state selections, each of which writes its Value as
    /// one byte.
    /// </summary>
    private List<SerialPortParam<int>> _stateList;

    /// <summary>
    /// 状态列表
    /// </summary>
    public List<SerialPortParam<int>> StateList
    {
        get => _stateList;
        set => SetProperty(ref _stateList, value);
    }

    private SerialPortParam<int> _selectAckState;

    /// <summary>
    /// 选择ACK功能状态
    /// </summary>
    public SerialPortParam<int> SelectAckState
    {
        get => _selectAckState;
        set => SetProperty(ref _selectAckState, value);
    }

    private List<SerialPortParam<int>> _retransmissionsNumberList;

    /// <summary>
    /// 备选重传次数列表
    /// </summary>
    public List<SerialPortParam<int>> RetransmissionsNumberList
    {
        get => _retransmissionsNumberList;
        set => SetProperty(ref _retransmissionsNumberList, value);
    }

    private SerialPortParam<int> _selectRetransmissionsNumber;

    /// <summary>
    ///  选择的重传次数
    /// </summary>
    public SerialPortParam<int> SelectRetransmissionsNumber
    {
        get => _selectRetransmissionsNumber;
        set => SetProperty(ref _selectRetransmissionsNumber, value);
    }

    /// <summary>
    /// Written by case 104 with type 0B.
    /// </summary>
    private SerialPortParam<int> _selectPowerState;

    /// <summary>
    /// 选择的低功耗状态
    /// </summary>
    public SerialPortParam<int> SelectPowerState
    {
        get => _selectPowerState;
        set => SetProperty(ref _selectPowerState, value);
    }

    private List<SerialPortParam<int>> _transparentMethodList;

    /// <summary>
    /// 透传方式列表
    /// </summary>
    public List<SerialPortParam<int>> TransparentMethodList
    {
        get => _transparentMethodList;
        set => SetProperty(ref _transparentMethodList, value);
    }

    private SerialPortParam<int> _selectTransparentMethod;

    /// <summary>
    ///选择透传方式
    /// </summary>
    public SerialPortParam<int> SelectTransparentMethod
    {
        get => _selectTransparentMethod;
        set => SetProperty(ref _selectTransparentMethod, value);
    }

    /// <summary>
    /// Filled by reply 142 as six spaced bytes, and checked by case 106 before it is written.
    /// </summary>
    private string _targetAddress;

    /// <summary>
    /// 目标地址
    /// </summary>
    public string TargetAddress
    {
        get => _targetAddress;
        set => SetProperty(ref _targetAddress, value);
    }

    private SerialPortParam<int> _selectDuallinemodestatus;

    /// <summary>
    /// 选择双线模式状态
    /// </summary>
    public SerialPortParam<int> SelectDuallinemodestatus
    {
        get => _selectDuallinemodestatus;
        set => SetProperty(ref _selectDuallinemodestatus, value);
    }

    private SerialPortParam<int> _selectSerialPortState;

    /// <summary>
    /// 选择Serial端口状态
    /// </summary>
    public SerialPortParam<int> SelectSerialPortState
    {
        get => _selectSerialPortState;
        set => SetProperty(ref _selectSerialPortState, value);
    }

    /// <summary>
    /// Must hold sixteen hex bytes for case 109. None of the reply cases fills it.
    /// </summary>
    private string _keyData;

    /// <summary>
    /// 密钥
    /// </summary>
    public string KeyData
    {
        get => _keyData;
        set => SetProperty(ref _keyData, value);
    }
    private List<SerialPortParam<int>> _powerList;

    /// <summary>
    /// 功率列表
    /// </summary>
    public List<SerialPortParam<int>> PowerList
    {
        get => _powerList;
        set => SetProperty(ref _powerList, value);
    }

    private SerialPortParam<int> _selectPower;

    /// <summary>
    /// 选择功率
    /// </summary>
    public SerialPortParam<int> SelectPower
    {
        get => _selectPower;
        set => SetProperty(ref _selectPower, value);
    }

    private List<SerialPortParam<int>> _channelList;

    /// <summary>
    /// 通信频道
    /// </summary>
    public List<SerialPortParam<int>> ChannelList
    {
        get => _channelList;
        set => SetProperty(ref _channelList, value);
    }

    private SerialPortParam<int> _selectChannel;

    /// <summary>
    ///选择通信频道
    /// </summary>
    public SerialPortParam<int> SelectChannel
    {
        get => _selectChannel;
        set => SetProperty(ref _selectChannel, value);
    }

    private List<SerialPortParam<int>> _communicationRateList;

    /// <summary>
    /// 无线通信速度
    /// </summary>
    public List<SerialPortParam<int>> CommunicationRateList
    {
        get => _communicationRateList;
        set => SetProperty(ref _communicationRateList, value);
    }

    private SerialPortParam<int> _selectCommunicationRate;

    /// <summary>
    /// 选择无线通信速度
    /// </summary>
    public SerialPortParam<int> SelectCommunicationRate
    {
        get => _selectCommunicationRate;
        set => SetProperty(ref _selectCommunicationRate, value);
    }

    private List<SerialPortParam<int>> _sleepCycleList;

    /// <summary>
    /// 备选睡眠周期 秒
    /// </summary>
    public List<SerialPortParam<int>> SleepCycleList
    {
        get => _sleepCycleList;
        set => SetProperty(ref _sleepCycleList, value);
    }

    private SerialPortParam<int> _selectSleepCycle;

    /// <summary>
    /// 选择睡眠周期
    /// </summary>
    public SerialPortParam<int> SelectSleepCycle
    {
        get => _selectSleepCycle;
        set => SetProperty(ref _selectSleepCycle, value);
    }

    private SerialPortParam<int> _selectWakeupDuration;

    /// <summary>
    /// 选择唤醒信号持续时间
    /// </summary>
    public SerialPortParam<int> SelectWakeupDuration
    {
        get => _selectWakeupDuration;
        set => SetProperty(ref _selectWakeupDuration, value);
    }

    /// <summary>
    /// Filled by reply 140 and checked by case 120 with the same six-byte rules as TargetAddress.
    /// </summary>
    private string _macAddress;

    /// <summary>
    /// MAC地址
    /// </summary>
    public string MacAddress
    {
        get => _macAddress;
        set => SetProperty(ref _macAddress, value);
    }

    /// <summary>
    /// Decimal text from 0 to 255. Case 121 parses it with byte.TryParse, and reply 145 fills it in
    /// decimal.
    /// </summary>
    private string _netID;

    /// <summary>
    /// NetID： 
    /// </summary>
    public string NetID
    {
        get => _netID;
        set => SetProperty(ref _netID, value);
    }

    private List<SerialPortParam<int>> _workTypeList;

    /// <summary>
    ///工作类型列表
    /// </summary>
    public List<SerialPortParam<int>> WorkTypeList
    {
        get => _workTypeList;
        set => SetProperty(ref _workTypeList, value);
    }

    private SerialPortParam<int> _selectworkType;

    /// <summary>
    ///选择的工作类型
    /// </summary>
    public SerialPortParam<int> SelectWorkType
    {
        get => _selectworkType;
        // Value 0 shows the command-mode fields, and any other value shows the transparent fields.
        // Null hides both. The strings are names of WPF Visibility values.
        set
        {
            SetProperty(ref _selectworkType, value);
            if (SelectWorkType!=null)
            {
                if (SelectWorkType.Value == 0)
                {
                    CommandModeVisibility = "Visible";
                    TransparentModelVisibility = "Collapsed";
                }
                else
                {
                    CommandModeVisibility = "Collapsed";
                    TransparentModelVisibility = "Visible";
                }
            }
            else
            {
                CommandModeVisibility = "Collapsed";
                TransparentModelVisibility = "Collapsed";
            }
        }
    }
    /// <summary>
    /// 透传模式界面--富文本框带默认值  
    /// </summary>
    private string _richTextBoxContent;

    /// <summary>
    /// 透传模式界面--富文本框带默认值 
    /// </summary>
    public string RichTextBoxContent
    {
        // Free text that SendDataCommand sends only when it parses as hex bytes.
        // ClearMessageListCommand empties it.
        get => _richTextBoxContent;
        set => SetProperty(ref _richTextBoxContent, value);
    }

    /// <summary>
    /// 命令模式控制箱
    /// </summary>
    private string _commandModeVisibility = "Collapsed";

    /// <summary>
    /// 命令模式控制箱
    /// </summary>
    public string CommandModeVisibility
    {
        // Starts Collapsed, and only SelectWorkType's setter changes it.
        get => _commandModeVisibility;
        set => SetProperty(ref _commandModeVisibility, value);
    }
    

    /// <summary>
    /// 透传模式控制箱
    /// </summary>
    private string _transparentModelVisibility="Collapsed";

    /// <summary>
    /// 透传模式控制箱
    /// </summary>
    public string TransparentModelVisibility
    {
        get => _transparentModelVisibility;
        set => SetProperty(ref _transparentModelVisibility, value);
    }

    /// <summary>
    /// 透传-数据区
    /// </summary>
    private string _transParentVisibility="Collapsed";

    /// <summary>
    /// 透传-数据区
    /// </summary>
    public string TransParentVisibility
    {
        // Set only by SelectTranparentModel's setter. It is Visible for model 0, the raw data box.
        get => _transParentVisibility;
        set => SetProperty(ref _transParentVisibility, value);
    }
    /// <summary>
    /// 透传-地址对应文本框区
    /// </summary>
    private string _transParentAddressVisibility="Collapsed";

    /// <summary>
    /// 透传-地址对应文本框区
    /// </summary>
    public string TransParentAddressVisibility
    {
        get => _transParentAddressVisibility;
        set => SetProperty(ref _transParentAddressVisibility, value);
    }
    
    /// <summary>
    /// 备选网络连接模式列表
    /// </summary>
    private List<SerialPortParam<int>> _tranparentModelList;

    /// <summary>
    /// 备选网络连接模式列表
    /// </summary>
    public List<SerialPortParam<int>> TranparentModelList
    {
        get => _tranparentModelList;
        set => SetProperty(ref _tranparentModelList, value);
    }

    /// <summary>
    /// 选择网络连接模式
    /// </summary>
    private SerialPortParam<int> _selectTranparentModel;

    /// <summary>
    /// 选择网络连接模式
    /// </summary>
    public SerialPortParam<int> SelectTranparentModel
    {
        get => _selectTranparentModel;
        // Value 0 shows the raw data box, and any other value shows the address and data boxes.
        // Null hides both. Case 122 sends the pair that matches this value.
        set
        {
            SetProperty(ref _selectTranparentModel, value);
            if (SelectTranparentModel != null)
            {
                if (SelectTranparentModel.Value == 0)
                {
                    TransParentVisibility = "Visible";
                    TransParentAddressVisibility = "Collapsed";
                }
                else
                {
                    TransParentVisibility = "Collapsed";
                    TransParentAddressVisibility = "Visible";
                }
            }
            else
            {
                TransParentVisibility = "Collapsed";
                TransParentAddressVisibility = "Collapsed";
            }
        }
    }

    /// <summary>
    /// 输入（命令模式）--command
    /// </summary>
    private string _commandText;

    /// <summary>
    /// 输入（命令模式）--command
    /// </summary>
    public string CommandText
    {
        // Joined with CommandData by a space, then re-spaced byte by byte before framing in case
        // 122.
        get => _commandText;
        set => SetProperty(ref _commandText, value);
    }

    /// <summary>
    /// May be empty, as long as CommandText supplies at least one hex byte.
    /// </summary>
    private string _commandData;

    /// <summary>
    /// data数据
    /// </summary>
    public string CommandData
    {
        get => _commandData;
        set => SetProperty(ref _commandData, value);
    }

    /// <summary>
    /// 透传--数据区
    /// </summary>
    private string _tranparentcommandData;

    /// <summary>
    /// 透传--数据区
    /// </summary>
    public string TranparentcommandData
    {
        get => _tranparentcommandData;
        set => SetProperty(ref _tranparentcommandData, value);
    }
    /// <summary>
    /// 目标地址
    /// </summary>
    private string _commandAddress;

    /// <summary>
    /// 目标地址
    /// </summary>
    public string CommandAddress
    {
        // Sent raw in front of CommandAddressData when the transparent model is 1. Only the hex
        // form of the joined text is checked, not its length.
        get => _commandAddress;
        set => SetProperty(ref _commandAddress, value);
    }
    /// <summary>
    /// 数据内容
    /// </summary>
    private string _commandAddressData;

    /// <summary>
    /// 数据内容
    /// </summary>
    public string CommandAddressData
    {
        get => _commandAddressData;
        set => SetProperty(ref _commandAddressData, value);
    }
    #endregion
}
