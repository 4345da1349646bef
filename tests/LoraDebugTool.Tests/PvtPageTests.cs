/*
 * Checks two PvtToolViewModel helpers: the XOR checksum of a command's body and the numeric test
 * applied to threshold text.
 */
using System.Text;
using LoraDebugTool.Domain;
using Xunit;

namespace LoraDebugTool.Tests
{
    /// <summary>
    /// The PVT page's command checksum and threshold rule.
    /// </summary>
    public class PvtPageTests
    {
        private readonly PvtToolViewModel _pvt = ViewModels.Uninitialized<PvtToolViewModel>();

        [Fact]
        public void The_command_checksum_is_the_xor_of_the_commands_bytes()
        {
            // The *64 of $PVTDEBUG,COM,UPLOADPAR,DEVICE_ID*64
            Assert.Equal(0x64, _pvt.GetXor(Encoding.UTF8.GetBytes("PVTDEBUG,COM,UPLOADPAR,DEVICE_ID")));
        }

        [Fact]
        public void A_threshold_is_numeric_only_with_digits_on_both_sides_of_its_point()
        {
            // A leading minus sign is accepted; a decimal point needs digits on both sides.
            Assert.True(_pvt.IsNumeric("-3.5"));
            Assert.False(_pvt.IsNumeric("3."));
            Assert.False(_pvt.IsNumeric(".5"));
            // A null input gives false rather than an exception.
            Assert.False(_pvt.IsNumeric(null!));
        }
    }
}
