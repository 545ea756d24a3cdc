/*
 * Declares shared enum and delegate types. Each enum starts at zero, and the members after it take
 * the next integers.
 */
namespace ConsoleUtils
{
	public enum XboxOneOnlineState
	{
		Unknown = 0,
		/// <summary>
		/// Offline is 1 and Online is 2.
		/// </summary>
		Offline,
		Online
	}

	public enum MiniguideCommand
	{
		None = 0,
		ChannelDown,
		ChannelUp,
	}

	public delegate void OnOnlineStateChangedDelegate(int state);

	public delegate void OnConsoleUtilsPopupClosingCallback(uint resultType, uint resultCode);
    public delegate void OnBandwidthMeasurementRequestDelegate(float uploadBPS, float downloadBPS);
}
