/*
 * Exposes the native store simulator through static members. Properties call the native side
 * directly on every read. Each async method first creates an op object that holds the caller's
 * callback. It then passes a static thunk and the op's handle to the native call as user data, and
 * returns the native call's result run through the op's Validate. When the native side finishes,
 * it invokes the thunk with that handle. The thunk finds the op, completes it with the result, and
 * frees the handle.
 */
using System;
using System.Runtime.InteropServices;
using UnityPlugin;

namespace ConsoleUtils
{
	public class CurrentAppSimulator
	{
		public static Uri LinkUri
		{
			get
			{
				// Nothing is cached, so every read marshals the URI from native again.
				return Utils.MarshalUri(CurrentAppSimulatorPlugin.CurrentAppSimulator_LinkUri);
			}
		}

        public static LicenseInformation LicenseInformation
        {
            get
            {
                // Each read builds a new wrapper around the returned pointer. Its cached strings
                // and product map therefore belong to that one instance only.
                return new LicenseInformation(CurrentAppSimulatorPlugin.CurrentAppSimulator_LicenseInformation());
            }
        }

        public static Guid AppId
        {
            get
            {
                return CurrentAppSimulatorPlugin.CurrentAppSimulator_AppId();
            }
        }

        public static UnityAOT.GetStringAsyncOp GetAppReceiptAsync(UnityAOT.GetStringAsyncOp.GetStringAsyncCallback callback)
        {
            UnityAOT.GetStringAsyncOp op = new UnityAOT.GetStringAsyncOp(callback);
            // The op has to exist before the native call, because its handle is the user data the
            // native side passes back to the thunk.
            return op.Validate(CurrentAppSimulatorPlugin.CurrentAppSimulator_GetAppReceiptAsync(UnityAOT.GetStringAsyncOp.GetStringAsyncThunk, op.GetHandle()));
        }

        public static UnityAOT.GetStringAsyncOp GetProductReceiptAsync(String productId, UnityAOT.GetStringAsyncOp.GetStringAsyncCallback callback)
        {
            UnityAOT.GetStringAsyncOp op = new UnityAOT.GetStringAsyncOp(callback);
            return op.Validate(CurrentAppSimulatorPlugin.CurrentAppSimulator_GetProductReceiptAsync(productId, UnityAOT.GetStringAsyncOp.GetStringAsyncThunk, op.GetHandle()));
        }

        public static UnityAOT.GetObjectAsyncOp<ListingInformation> LoadListingInformationAsync(UnityAOT.GetObjectAsyncOp<ListingInformation>.GetObjectAsyncCallback callback)
        {
            UnityAOT.GetObjectAsyncOp<ListingInformation> op = new UnityAOT.GetObjectAsyncOp<ListingInformation>(callback);
            // Listing results are objects, not strings, so this call uses the thunk defined below
            // instead of the generic string thunk.
            return op.Validate(CurrentAppSimulatorPlugin.CurrentAppSimulator_LoadListingInformationAsync(ObjectLoadListingInformationAsyncThunk, op.GetHandle()));
        }

        public static UnityAOT.GetStringAsyncOp RequestAppPurchaseAsync(bool includeReceipt, UnityAOT.GetStringAsyncOp.GetStringAsyncCallback callback)
        {
            UnityAOT.GetStringAsyncOp op = new UnityAOT.GetStringAsyncOp(callback);
            return op.Validate(CurrentAppSimulatorPlugin.CurrentAppSimulator_RequestAppPurchaseAsync(includeReceipt, UnityAOT.GetStringAsyncOp.GetStringAsyncThunk, op.GetHandle()));
        }

        public static UnityAOT.GetStringAsyncOp RequestProductPurchaseAsync(String productId, bool includeReceipt, UnityAOT.GetStringAsyncOp.GetStringAsyncCallback callback)
        {
            UnityAOT.GetStringAsyncOp op = new UnityAOT.GetStringAsyncOp(callback);
            return op.Validate(CurrentAppSimulatorPlugin.CurrentAppSimulator_RequestProductPurchaseAsync(productId, includeReceipt, UnityAOT.GetStringAsyncOp.GetStringAsyncThunk, op.GetHandle()));
        }

        public static UnityAOT.ActionAsyncOp ReloadSimulatorAsync(String simulatorSettingsFilePath, UnityAOT.ActionAsyncOp.ActionAsyncCallback callback)
        {
            // Unlike the string ops, the action op is given the logger as well, for exceptions
            // thrown by the callback.
            UnityAOT.ActionAsyncOp op = new UnityAOT.ActionAsyncOp(callback, ConsoleUtilsLog.LogCallbackException);
            return op.Validate(CurrentAppSimulatorPlugin.CurrentAppSimulator_ReloadSimulatorAsync(simulatorSettingsFilePath, UnityAOT.ActionAsyncOp.GenericActionThunk, op.GetHandle()));
        }

        /// <summary>
        /// The attribute lets this static method be handed to native code as a callback under
        /// ahead-of-time compilation.
        /// </summary>
        [UnityAOT.MonoPInvokeCallback(typeof(UnityAOT.ObjectResultCallback))]
        public static void ObjectLoadListingInformationAsyncThunk(System.UInt32 result, IntPtr lresult, IntPtr userData)
        {
            try
            {
                UnityAOT.GetObjectAsyncOp<ListingInformation> op = UnityAOT.GetObjectAsyncOp<ListingInformation>.GetMyObject(userData);
                // If the handle no longer resolves to an op, the result is dropped.
                if (op != null)
                {
                    op.Complete(result, lresult);
                    // The handle is freed only after Complete has run, so the op stays reachable
                    // while its callback executes.
                    op.FreeHandle();
                }
            }
            catch (Exception e)
            {
                // The exception is logged here so that it does not propagate back into the native
                // caller.
                ConsoleUtilsLog.LogCallbackException(Utils.FormatException(e));
            }
        }
	}
}
