using System.Linq;
using System.Reflection;
using System.Threading;
using LoraDebugTool.Domain;
using LoraDebugTool.Unitity.SerialPortUtil;
using Xunit;

namespace LoraDebugTool.Tests
{
    /// <summary>
    /// The LoRa module page's write frames, as WriteConfigure builds them, and its lists.
    /// </summary>
    public class HomePageTests
    {
        private readonly HomeViewModel _home = ViewModels.Uninitialized<HomeViewModel>();

        [Fact]
        public void A_one_byte_write_frame_sums_length_type_and_value_into_its_low_byte()
        {
            Assert.Equal("68 AA 07 05 02 0E 16", _home.GetWriteSendCommand("68 AA ", "07", "05", 2));
            // 0x07 + 0x02 + 0xFF = 0x108
            Assert.Equal("68 AA 07 02 FF 08 16", _home.GetWriteSendCommand("68 AA ", "07", "02", 255));
        }

        [Fact]
        public void An_address_frame_carries_the_six_bytes_and_the_low_byte_of_their_sum()
        {
            // 0x0C + 0x0E + 0x01 + ... + 0x06 = 0x2F
            Assert.Equal("68 AA 0C 0E 01 02 03 04 05 06 2F 16",
                _home.GetWriteTagrtAddressCommand("68 AA ", "0C", "0E", "01 02 03 04 05 06"));
            // 0x0C + 0x0E + 6 * 0xFF = 0x614
            Assert.Equal("68 AA 0C 0E FF FF FF FF FF FF 14 16",
                _home.GetWriteTagrtAddressCommand("68 AA ", "0C", "0E", "FF FF FF FF FF FF"));
        }

        [Fact]
        public void A_command_mode_frame_counts_the_whole_frame_and_sums_from_length_to_last_data_byte()
        {
            // Command 10 and data FF FF, as WriteConfigure joins them: nine bytes in all, and
            // 0x09 + 0x00 + 0x10 + 0xFF + 0xFF = 0x217.
            Assert.Equal("68 AA 09 00 10 FF FF 17 16", _home.DataCommunicationCommand("68 AA ", "10 FF FF "));
        }

        [Fact]
        public void A_write_frame_reaches_the_module_byte_for_byte()
        {
            using var pair = new PseudoTerminalPair();
            SerialPortHelper port = MainWindowViewModel.HomeserialPortHelper;
            port.OpenSerialPort(pair.PortPath, 9600, 8, 0, 1);
            try
            {
                port.SendData(SerialPortHelper.HexStringToByteArray(_home.GetWriteSendCommand("68 AA ", "07", "05", 2)));

                Assert.Equal(new byte[] { 0x68, 0xAA, 0x07, 0x05, 0x02, 0x0E, 0x16 }, pair.ReadFromPeer(7));
            }
            finally
            {
                port.CloseSerialPort();
            }
        }

        [Fact]
        public void A_write_of_a_value_that_is_no_byte_sends_nothing_and_throws_nothing()
        {
            using var pair = new PseudoTerminalPair();
            SerialPortHelper port = MainWindowViewModel.HomeserialPortHelper;
            port.OpenSerialPort(pair.PortPath, 9600, 8, 0, 1);
            try
            {
                // A cleared NetID box, a target address with a double space, and command mode
                // with no command or data: each leaves the frame empty, so the page shows a tip.
                _home.NetID = "";
                Write("121");
                _home.TargetAddress = "01  02 03 04 05 06";
                Write("106");
                _home.SelectWorkType = new SerialPortParam<int>() { Value = 0 };
                Write("122");

                Thread.Sleep(300);
                Assert.Equal(0, pair.Peer.BytesToRead);
            }
            finally
            {
                port.CloseSerialPort();
            }
        }

        /// <summary>
        /// WriteConfigure as WriteCommand runs it, with the view's CommandParameter.
        /// </summary>
        private void Write(string code) =>
            typeof(HomeViewModel).GetMethod("WriteConfigure", BindingFlags.NonPublic | BindingFlags.Instance)!
                .Invoke(_home, new object[] { code });

        [Fact]
        public void Each_baud_entry_converts_to_the_rate_it_shows_on_every_page()
        {
            var pvt = ViewModels.Uninitialized<PvtToolViewModel>();
            var firmware = ViewModels.Uninitialized<TransparentViewModel>();
            foreach (var entry in SerialPortHelper.SetBaudRateValues())
            {
                int rate = int.Parse(entry.Name);
                Assert.Equal(rate, _home.BaundValueConvert(entry.Value));
                Assert.Equal(rate, pvt.BaundValueConvert(entry.Value));
                Assert.Equal(rate, firmware.BaundValueConvert(entry.Value));
            }
        }

        [Fact]
        public void The_rate_list_keeps_index_equal_to_value_for_the_reply_decoder()
        {
            var rates = _home.GetCommunicationRateList();

            Assert.All(rates.Select((rate, index) => (rate, index)), pair => Assert.Equal(pair.index, pair.rate.Value));
            Assert.Equal("10 (62.5 kbps)", rates.Last().Name);
        }
    }
}
