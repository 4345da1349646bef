using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace LoraDebugTool.Unitity.SerialPortUtil
{
    /// <summary>
    /// One serial port of a page: opens and closes it, sends bytes and raises ReceiveDataEvent once
    /// for each burst of bytes that comes in, because every handler parses one whole reply per event.
    /// </summary>
    public class SerialPortHelper
    {
        /// <summary>
        /// A burst ends when the line has been quiet this long.
        /// </summary>
        private const int BurstGapMilliseconds = 100;

        private readonly object _receiveLock = new object();

        public SerialPort mySerialPort = new SerialPort();

        public event EventHandler<SerialPortRecvEventArgs>? ReceiveDataEvent;

        public SerialPortHelper()
        {
            mySerialPort.DataReceived += MySerialPort_DataReceived;
        }

        public bool IsOpen => mySerialPort.IsOpen;

        /// <summary>
        /// Closes the port if it is open and opens portName. Never throws: callers read IsOpen afterwards.
        /// </summary>
        public void OpenSerialPort(string portName, int baudRate, int dataBits, int parity, int stopBits)
        {
            try
            {
                CloseSerialPort();
                mySerialPort.PortName = portName;
                mySerialPort.BaudRate = baudRate;
                mySerialPort.DataBits = dataBits;
                mySerialPort.Parity = (Parity)parity;
                mySerialPort.StopBits = (StopBits)stopBits;
                mySerialPort.Open();
            }
            catch (Exception)
            {
            }
        }

        public void CloseSerialPort()
        {
            try
            {
                if (mySerialPort.IsOpen)
                {
                    mySerialPort.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes data to the port; does nothing while the port is closed.
        /// </summary>
        public void SendData(byte[] data)
        {
            if (!mySerialPort.IsOpen)
            {
                return;
            }
            try
            {
                mySerialPort.Write(data, 0, data.Length);
            }
            catch (Exception)
            {
            }
        }

        private void MySerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            byte[] received;
            lock (_receiveLock)
            {
                using (var burst = new MemoryStream())
                {
                    try
                    {
                        // Reads until no byte has come in for the gap, so one reply gives one event.
                        while (mySerialPort.IsOpen && mySerialPort.BytesToRead > 0)
                        {
                            byte[] buffer = new byte[mySerialPort.BytesToRead];
                            int count = mySerialPort.Read(buffer, 0, buffer.Length);
                            burst.Write(buffer, 0, count);
                            Thread.Sleep(BurstGapMilliseconds);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    received = burst.ToArray();
                }
            }
            if (received.Length > 0)
            {
                ReceiveDataEvent?.Invoke(this, new SerialPortRecvEventArgs(received, received.Length));
            }
        }

        /// <summary>
        /// The ports of this machine; Name and Value are both the port name.
        /// </summary>
        public static List<SerialPortParam<string>> GetPortList()
        {
            return SerialPort.GetPortNames()
                .Select(name => new SerialPortParam<string>() { Name = name, Value = name })
                .ToList();
        }

        /// <summary>
        /// The baud rates that the module knows; Value is the index that BaundValueConvert maps and
        /// that the module's baud command carries.
        /// </summary>
        public static List<SerialPortParam<int>> SetBaudRateValues()
        {
            int[] rates = { 2400, 4800, 9600, 38400, 115200, 512000, 921600 };
            return rates.Select((rate, index) => new SerialPortParam<int>() { Name = rate.ToString(), Value = index })
                .ToList();
        }

        /// <summary>
        /// Space-separated hex bytes such as "68 AA 06 05 0B 16" to bytes; "" gives an empty array.
        /// </summary>
        public static byte[] HexStringToByteArray(string hex)
        {
            return hex.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries)
                .Select(part => Convert.ToByte(part, 16))
                .ToArray();
        }

        public class SerialPortRecvEventArgs : EventArgs
        {
            public SerialPortRecvEventArgs(byte[] recvData, int recvDataLength)
            {
                RecvData = recvData;
                RecvDataLength = recvDataLength;
            }

            public byte[] RecvData { get; }

            public int RecvDataLength { get; }
        }
    }
}
