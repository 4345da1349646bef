using System.Linq;
using LoraDebugTool.Domain;
using Xunit;

namespace LoraDebugTool.Tests
{
    /// <summary>
    /// The firmware page's package rules.
    /// </summary>
    public class FirmwarePackageTests
    {
        private readonly TransparentViewModel _firmware = ViewModels.Uninitialized<TransparentViewModel>();

        [Fact]
        public void The_checksum_inverts_the_xor_of_the_words_halves_and_is_empty_for_a_short_word()
        {
            // 0x0102 ^ 0x0304 = 0x0206, inverted 0xFDF9
            Assert.Equal("FDF9", _firmware.GetCheckSum("01020304"));
            Assert.Equal("", _firmware.GetCheckSum("010203"));
        }

        [Fact]
        public void An_image_is_padded_with_FF_to_whole_packages_and_a_whole_one_is_kept()
        {
            byte[] image = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();

            byte[] padded = _firmware.PadArrayToMultiple(image, 128);

            Assert.Equal(384, padded.Length);
            Assert.Equal(image, padded.Take(300));
            Assert.All(padded.Skip(300), b => Assert.Equal(0xFF, b));

            byte[] whole = new byte[256];
            Assert.Same(whole, _firmware.PadArrayToMultiple(whole, 128));
        }
    }
}
