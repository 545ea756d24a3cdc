/*
 * Wraps the native current-app store calls in managed properties and async operations. Each async
 * method creates an op object around the caller's callback and passes a static thunk plus
 * op.GetHandle() as userData to the native call. It then hands the call's bool to op.Validate and
 * returns the op. When the native side finishes, a thunk turns userData back into the op,
 * completes it and frees its handle. For listing information, that thunk is
 * ObjectLoadListingInformationAsyncThunk in this file.
 */
using System;
using System.Runtime.InteropServices;

namespace ConsoleUtils
{
	/// <summary>
	/// Raw imports only. Booleans are sent as one byte (I1), and product IDs as UTF-16 strings.
	/// </summary>
	public class CurrentAppPlugin
	{
		[DllImport("ConsoleUtils")]
		public static extern IntPtr CurrentApp_LinkUri();
		[DllImport("ConsoleUtils")]
		public static extern IntPtr CurrentApp_LicenseInformation();
		[DllImport("ConsoleUtils")]
		public static extern Guid CurrentApp_AppId();
		[DllImport("ConsoleUtils")]
		public static extern bool CurrentApp_GetAppReceiptAsync(UnityAOT.GenericStringCallback callback, System.IntPtr userData);
		[DllImport("ConsoleUtils")]
		public static extern bool CurrentApp_GetProductReceiptAsync([MarshalAs(UnmanagedType.LPWStr)] string productId, UnityAOT.GenericStringCallback callback, System.IntPtr userData);
		[DllImport("ConsoleUtils")]
		public static extern bool CurrentApp_LoadListingInformationAsync(UnityAOT.ObjectResultCallback callback, System.IntPtr userData);
		[DllImport("ConsoleUtils")]
		public static extern bool CurrentApp_RequestAppPurchaseAsync([MarshalAs(UnmanagedType.I1)] bool includeReceipt, UnityAOT.GenericStringCallback callback, System.IntPtr userData);
		[DllImport("ConsoleUtils")]
		public static extern bool CurrentApp_RequestProductPurchaseAsync([MarshalAs(UnmanagedType.LPWStr)] string productId, [MarshalAs(UnmanagedType.I1)] bool includeReceipt, UnityAOT.GenericStringCallback callback, System.IntPtr userData);
	}

	public class CurrentApp
	{
		/// <summary>
		/// The import is passed as a delegate and not called here, so MarshalUri decides when to
		/// call it and how to read the returned pointer.
		/// </summary>
		public static System.Uri LinkUri {
			get {
				return UnityPlugin.Utils.MarshalUri(CurrentAppPlugin.CurrentApp_LinkUri);
			}
		}
		/// <summary>
		/// Each read calls native code again and wraps the fresh pointer in a new
		/// LicenseInformation, because nothing is cached.
		/// </summary>
		public static LicenseInformation LicenseInformation {
			get {
				return new LicenseInformation(CurrentAppPlugin.CurrentApp_LicenseInformation());
			}
		}
		public static System.Guid AppId {
			get {
				return CurrentAppPlugin.CurrentApp_AppId();
			}
		}
		/// <summary>
		/// The handle lets the shared thunk find this op when the native call completes. The op
		/// must exist before the native call, because its handle is an argument.
		/// </summary>
		public static UnityAOT.GetStringAsyncOp GetAppReceiptAsync(UnityAOT.GetStringAsyncOp.GetStringAsyncCallback callback) {
			var op = new UnityAOT.GetStringAsyncOp(callback);
			return op.Validate(CurrentAppPlugin.CurrentApp_GetAppReceiptAsync(
				UnityAOT.GetStringAsyncOp.GetStringAsyncThunk, op.GetHandle()));
		}
		public static UnityAOT.GetStringAsyncOp GetProductReceiptAsync(string productId, UnityAOT.GetStringAsyncOp.GetStringAsyncCallback callback) {
			var op = new UnityAOT.GetStringAsyncOp(callback);
			return op.Validate(CurrentAppPlugin.CurrentApp_GetProductReceiptAsync(
				productId, UnityAOT.GetStringAsyncOp.GetStringAsyncThunk, op.GetHandle()));
		}
		/// <summary>
		/// Needs its own thunk because the op is generic over ListingInformation, while the string
		/// calls share GetStringAsyncThunk.
		/// </summary>
		public static UnityAOT.GetObjectAsyncOp<ListingInformation> LoadListingInformationAsync(UnityAOT.GetObjectAsyncOp<ListingInformation>.GetObjectAsyncCallback callback) {
			var op = new UnityAOT.GetObjectAsyncOp<ListingInformation>(callback);
			return op.Validate(CurrentAppPlugin.CurrentApp_LoadListingInformationAsync(
				ObjectLoadListingInformationAsyncThunk, op.GetHandle()));
		}
		public static UnityAOT.GetStringAsyncOp RequestAppPurchaseAsync(bool includeReceipt, UnityAOT.GetStringAsyncOp.GetStringAsyncCallback callback) {
			var op = new UnityAOT.GetStringAsyncOp(callback);
			return op.Validate(CurrentAppPlugin.CurrentApp_RequestAppPurchaseAsync(
				includeReceipt, UnityAOT.GetStringAsyncOp.GetStringAsyncThunk, op.GetHandle()));
		}
		public static UnityAOT.GetStringAsyncOp RequestProductPurchaseAsync(string productId, bool includeReceipt, UnityAOT.GetStringAsyncOp.GetStringAsyncCallback callback) {
			var op = new UnityAOT.GetStringAsyncOp(callback);
			return op.Validate(CurrentAppPlugin.CurrentApp_RequestProductPurchaseAsync(
				productId, includeReceipt, UnityAOT.GetStringAsyncOp.GetStringAsyncThunk, op.GetHandle()));
		}

		/// <summary>
		/// The attribute marks the method as a native-callable callback for ahead-of-time compiled
		/// runtimes, which is why it is static.
		/// </summary>
		[UnityAOT.MonoPInvokeCallback (typeof(UnityAOT.ObjectResultCallback))]
		public static void ObjectLoadListingInformationAsyncThunk(uint result, System.IntPtr lresult, System.IntPtr userData) {
			try {
				// If userData no longer maps to a live op, the callback is ignored.
				var op = UnityAOT.GetObjectAsyncOp<ListingInformation>.GetMyObject (userData);
				if (op != null) {
					op.Complete (result, lresult);
					// The handle is freed only after Complete, so it stays valid while the
					// callback runs; afterwards this userData no longer leads to the op.
					op.FreeHandle ();
				}
			} catch (Exception ex) {
				// Exceptions are logged rather than rethrown, so that they never unwind into the
				// native caller.
				UnityPlugin.ConsoleUtilsLog.LogCallbackException(UnityPlugin.Utils.FormatException(ex));
			}
		}
	}
}
