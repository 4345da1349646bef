/*
 * Runs SerialPortHelper against a socat pseudo-terminal pair to check three things: a sent frame
 * arrives intact, a reply written in two parts raises one ReceiveDataEvent, and a missing port
 * stays closed without throwing.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LoraDebugTool.Unitity.SerialPortUtil;
using Xunit;

namespace LoraDebugTool.Tests
{
    /// <summary>
    /// SerialPortHelper on a socat pseudo-terminal pair, as each page uses it.
    /// </summary>
    public class SerialTransportTests
    {
        [Fact]
        public void A_frame_sent_with_SendData_arrives_whole_at_the_device()
        {
            using var pair = new PseudoTerminalPair();
            var helper = new SerialPortHelper();
            helper.OpenSerialPort(pair.PortPath, 9600, 8, 0, 1);
            Assert.True(helper.IsOpen);

            helper.SendData(SerialPortHelper.HexStringToByteArray("68 AA 06 05 0B 16"));

            Assert.Equal(new byte[] { 0x68, 0xAA, 0x06, 0x05, 0x0B, 0x16 }, pair.ReadFromPeer(6));
            helper.CloseSerialPort();
            Assert.False(helper.IsOpen);
        }

        [Fact]
        public void A_reply_written_in_two_quick_parts_raises_one_event_with_the_whole_reply()
        {
            using var pair = new PseudoTerminalPair();
            var helper = new SerialPortHelper();
            var events = new List<byte[]>();
            using var firstEvent = new ManualResetEventSlim();
            helper.ReceiveDataEvent += (sender, e) =>
            {
                lock (events)
                {
                    // Copies only RecvDataLength bytes, so the recorded reply is exactly what the
                    // event reported.
                    events.Add(e.RecvData[..e.RecvDataLength]);
                }
                firstEvent.Set();
            };
            helper.OpenSerialPort(pair.PortPath, 9600, 8, 0, 1);

            // The second part goes out once the helper has taken in the first, as a slow device's would.
            pair.Peer.Write(new byte[] { 0x68, 0xAA, 0x07, 0x81 }, 0, 4);
            // Gives the first part time to reach the helper's port, so the next wait does not
            // succeed on a buffer that is still empty.
            Thread.Sleep(20);
            // An empty buffer shows the helper has read the first part and is sleeping through its
            // 100 ms gap, so the second part lands in the same burst.
            Assert.True(SpinWait.SpinUntil(() => helper.mySerialPort.BytesToRead == 0, 5000));
            pair.Peer.Write(new byte[] { 0x14, 0x9C, 0x16 }, 0, 3);

            Assert.True(firstEvent.Wait(5000));
            // Lets any further event arrive before the test checks that there was only one.
            Thread.Sleep(500);
            helper.CloseSerialPort();
            lock (events)
            {
                byte[] reply = Assert.Single(events);
                Assert.Equal(new byte[] { 0x68, 0xAA, 0x07, 0x81, 0x14, 0x9C, 0x16 }, reply);
            }
        }

        [Fact]
        public void Opening_a_missing_port_leaves_it_closed_and_SendData_does_nothing()
        {
            var helper = new SerialPortHelper();
            string missing = Path.Combine(Path.GetTempPath(), "no-such-port");

            // OpenSerialPort swallows the failure, so the only sign is that IsOpen stays false.
            helper.OpenSerialPort(missing, 9600, 8, 0, 1);
            Assert.False(helper.IsOpen);

            // SendData returns at once on a closed port, so no exception reaches the test.
            helper.SendData(new byte[] { 0x68 });
            Assert.False(helper.IsOpen);
        }
    }
}
