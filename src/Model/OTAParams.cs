/*
 * Holds the fields of one firmware package as plain settable properties; every string property
 * starts empty rather than null, and every number starts at zero.
 */
namespace LoraDebugTool.Model
{
    /// <summary>
    /// The fields of the firmware package being built.
    /// </summary>
    public class OTAParams
    {
        public string COM { get; set; } = string.Empty;

        public int Type { get; set; }

        public int Index { get; set; }

        public int End_Flag { get; set; }

        public int Size { get; set; }

        public string CheckSum { get; set; } = string.Empty;

        public string Data { get; set; } = string.Empty;

        public long TickeTid { get; set; }

        public string Device_ID { get; set; } = string.Empty;
    }
}
