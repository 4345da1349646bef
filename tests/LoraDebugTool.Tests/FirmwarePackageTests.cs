/*
 * Checks the firmware page's package rules on a TransparentViewModel from
 * ViewModels.Uninitialized: the checksum of a hex word, padding an image to whole packages, and
 * turning an Intel HEX file into packages.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using LoraDebugTool.Domain;
using LoraDebugTool.Model;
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
            // Six hex digits fall short of a full word, so the checksum is empty.
            Assert.Equal("", _firmware.GetCheckSum("010203"));
        }

        [Fact]
        public void An_image_is_padded_with_FF_to_whole_packages_and_a_whole_one_is_kept()
        {
            // The byte values wrap at 256, so positions 256 to 299 hold 0 to 43.
            byte[] image = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();

            byte[] padded = _firmware.PadArrayToMultiple(image, 128);

            // 300 rounds up to the next multiple of 128: 3 × 128 = 384, so 84 bytes of 0xFF follow
            // the image.
            Assert.Equal(384, padded.Length);
            Assert.Equal(image, padded.Take(300));
            Assert.All(padded.Skip(300), b => Assert.Equal(0xFF, b));

            byte[] whole = new byte[256];
            // A length that is already a multiple of 128 returns the very same array, not a copy.
            Assert.Same(whole, _firmware.PadArrayToMultiple(whole, 128));
        }

        [Fact]
        public void A_hex_file_gives_only_its_data_records_to_the_image_even_across_a_64K_boundary()
        {
            // The first line is taken as the header; an extended address record stands between
            // the two data records, and a start address and the end record close the file.
            string file = Path.GetTempFileName();
            // After the extended addresses are applied, the two data records sit at 0x0800FFFC and
            // 0x08010000, so the second continues right after the first.
            File.WriteAllLines(file, new[]
            {
                ":020000040800F2",
                ":04FFFC0001020304F7",
                ":020000040801F1",
                ":0400000005060708E2",
                ":0400000508000000EF",
                ":00000001FF"
            });
            // GenerateFile as GenerateCommand runs it, once OpenFile has chosen a .hex file.
            typeof(TransparentViewModel).GetField("fileType", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(_firmware, ".hex");
            // Sets the state that GenerateFile reads, as the page would hold it by the time the
            // command runs.
            typeof(TransparentViewModel).GetField("hexstrList", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(_firmware, new List<string>());
            _firmware.OTAParamModel = new OTAParams();
            _firmware.UpgradePackageCollection = new ObservableCollection<UpgradePackageParams>();
            _firmware.BinFilePath = file;
            try
            {
                _firmware.GenerateFile();
            }
            finally
            {
                // The temporary file is removed even if GenerateFile throws.
                File.Delete(file);
            }

            UpgradePackageParams package = Assert.Single(_firmware.UpgradePackageCollection);
            // Each four-byte word appears with its bytes reversed (01 02 03 04 becomes
            // "04030201"), and FF padding fills out the single package.
            Assert.Contains("\"DATA\":[\"04030201\",\"08070605\",\"FFFFFFFF\",", package.PackageData);
        }
    }
}
