namespace LoraDebugTool.Model
{
    /// <summary>
    /// A row of a page's message list: a frame sent or received.
    /// </summary>
    public class CommandMessage
    {
        public string MessageType { get; set; } = string.Empty;

        public string IcoPackInfo { get; set; } = string.Empty;

        public string SerialPortData { get; set; } = string.Empty;

        public string MessageDateTime { get; set; } = string.Empty;

        public string Notes { get; set; } = string.Empty;

        /// <summary>
        /// The row's background colour, such as "#FF13B576".
        /// </summary>
        public string RowBgGround { get; set; } = string.Empty;
    }
}
