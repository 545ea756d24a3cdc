/*
 * Declares simulator versions of the current-app imports, using the same parameter marshaling as
 * CurrentAppPlugin. It adds ReloadSimulatorAsync, which loads simulator settings from a file path.
 * They are only declarations; no wrapper in these files calls them.
 */
using System;
using System.Runtime.InteropServices;

namespace ConsoleUtils
{
	/// <summary>
	/// Each import matches its CurrentApp_ counterpart in parameters, so a wrapper can switch
	/// between them by changing only the function it calls.
	/// </summary>
	public class CurrentAppSimulatorPlugin
	{
		[DllImport("ConsoleUtils")]
		public static extern IntPtr CurrentAppSimulator_LinkUri();
		[DllImport("ConsoleUtils")]
		public static extern IntPtr CurrentAppSimulator_LicenseInformation();
		[DllImport("ConsoleUtils")]
		public static extern Guid CurrentAppSimulator_AppId();
		[DllImport("ConsoleUtils")]
		public static extern bool CurrentAppSimulator_GetAppReceiptAsync(UnityAOT.GenericStringCallback callback, System.IntPtr userData);
		[DllImport("ConsoleUtils")]
		public static extern bool CurrentAppSimulator_GetProductReceiptAsync([MarshalAs(UnmanagedType.LPWStr)] string productId, UnityAOT.GenericStringCallback callback, System.IntPtr userData);
		[DllImport("ConsoleUtils")]
		public static extern bool CurrentAppSimulator_LoadListingInformationAsync(UnityAOT.ObjectResultCallback callback, System.IntPtr userData);
		[DllImport("ConsoleUtils")]
		public static extern bool CurrentAppSimulator_RequestAppPurchaseAsync([MarshalAs(UnmanagedType.I1)] bool includeReceipt, UnityAOT.GenericStringCallback callback, System.IntPtr userData);
		[DllImport("ConsoleUtils")]
		public static extern bool CurrentAppSimulator_RequestProductPurchaseAsync([MarshalAs(UnmanagedType.LPWStr)] string productId, [MarshalAs(UnmanagedType.I1)] bool includeReceipt, UnityAOT.GenericStringCallback callback, System.IntPtr userData);
		/// <summary>
		/// The settings path goes as a UTF-16 string. Completion arrives through
		/// GenericActionCallback with the given userData, as with the UI calls in
		/// ConsoleUtilsPlugin.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern bool CurrentAppSimulator_ReloadSimulatorAsync([MarshalAs(UnmanagedType.LPWStr)] string simulatorSettingsFilePath, UnityAOT.GenericActionCallback callback, System.IntPtr userData);
	}
}
