/*
 * Both methods open native help UI asynchronously. An ActionAsyncOp holds the optional callback
 * and logs exceptions the callback throws. Its handle goes to native with the generic thunk as
 * user data, and the native call's return value is run through Validate.
 */
using System;
using UnityPlugin;

namespace ConsoleUtils
{
	public class Help
	{
        public static UnityAOT.ActionAsyncOp ShowHelp(int userId, UnityAOT.ActionAsyncOp.ActionAsyncCallback callback = null)
		{
            UnityAOT.ActionAsyncOp op = new UnityAOT.ActionAsyncOp(callback, ConsoleUtilsLog.LogCallbackException);
            return op.Validate(ConsoleUtilsPlugin.ShowHelp(userId, UnityAOT.ActionAsyncOp.GenericActionThunk, op.GetHandle()));
		}

		/// <summary>
		/// Even when the callback is left null, an op and handle are still created and passed to
		/// native.
		/// </summary>
		public static UnityAOT.ActionAsyncOp ShowForError(string appContext, UInt32 hResult, UnityAOT.ActionAsyncOp.ActionAsyncCallback callback = null)
		{
			UnityAOT.ActionAsyncOp op = new UnityAOT.ActionAsyncOp(callback, ConsoleUtilsLog.LogCallbackException);
            return op.Validate(ConsoleUtilsPlugin.ShowForError(appContext, hResult, UnityAOT.ActionAsyncOp.GenericActionThunk, op.GetHandle()));
		}
	}
}
