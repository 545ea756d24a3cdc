/*
 * Declares the managed entry points into the native ConsoleUtils library: plugin setup and update,
 * online-state and bandwidth callbacks, system UI launchers, identity getters, snapping, and
 * access to native people lists. Most UI calls take a callback plus a userData pointer, which the
 * native side is handed so it can report back later. The bool result is the immediate answer of
 * the call itself; completion comes through the callback. Identity getters and PeopleList_GetAt
 * return raw IntPtr values, so converting or freeing them is up to the caller.
 */
using System;
using System.Runtime.InteropServices;

namespace ConsoleUtils
{
	public class ConsoleUtilsPlugin
	{
		/// <summary>
		/// The creation flags go to the native side unchanged, and the Int32 result is returned as
		/// is.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern Int32 InitializePlugin(Int32 creationFlags);
		[DllImport("ConsoleUtils")]
		public static extern Int32 UpdatePlugin();
		[DllImport("ConsoleUtils")]
		public static extern Int32 GetConsoleOnlineState();
		/// <summary>
		/// The marshaled function pointer does not keep the delegate alive, so the caller must keep
		/// a reference to it for as long as it stays registered.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern void RegisterOnlineStateChangedCallback(OnOnlineStateChangedDelegate callback);
		[DllImport("ConsoleUtils")]
		public static extern void RemoveOnlineStateChangedCallback(OnOnlineStateChangedDelegate callback);
		[DllImport("ConsoleUtils")]
		public static extern bool RequestBandwidthMeasurement(OnBandwidthMeasurementRequestDelegate callback);
		[DllImport("ConsoleUtils")]
		public static extern bool ShowMiniGuide(int userid, UnityAOT.GenericActionCallback callback, System.IntPtr userData);
		[DllImport("ConsoleUtils")]
		public static extern bool ShowEpg(int userid, UnityAOT.GenericActionCallback callback, System.IntPtr userData);
		/// <summary>
		/// These return a native pointer, not a managed string, so the caller has to marshal the
		/// text it points to.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr PrimaryServiceConfigId();
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr SandboxId();
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr TitleId();
		[DllImport("ConsoleUtils")]
		public static extern bool ShowHelp(int userId, UnityAOT.GenericActionCallback callback, System.IntPtr userData);
		/// <summary>
		/// LPWStr sends appContext as a null-terminated UTF-16 string.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern bool ShowForError([MarshalAs(UnmanagedType.LPWStr)] string appContext,
			uint hResult,
			UnityAOT.GenericActionCallback callback, System.IntPtr userData);
		/// <summary>
		/// These imports take userId as uint, while ShowMiniGuide, ShowEpg and others take int.
		/// Each call must use the type its declaration gives.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern bool LaunchKinectSetupUIAsync(uint userId,
			UnityAOT.GenericActionCallback callback, System.IntPtr userData);
		[DllImport("ConsoleUtils")]
		public static extern bool LaunchPartyUIAsync(uint userId,
			UnityAOT.GenericActionCallback callback, System.IntPtr userData);
		/// <summary>
		/// The native side receives only a pointer to the array of UTF-16 string pointers, so the
		/// count tells it how many entries to read. For example, three recipient IDs means passing
		/// 3.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern bool ShowComposeMessageUIAsync(uint userId,
			[MarshalAs(UnmanagedType.LPWStr)] string defaultMessageText,
			[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] [In] string[] recipientUserIdList,
			int numRecipientUserIdList,
			UnityAOT.GenericActionCallback callback, System.IntPtr userData);

		[DllImport("ConsoleUtils")]
		public static extern bool ShowMiniGuideWithCommandUIAsync(int userId, MiniguideCommand command,
			UnityAOT.GenericActionCallback callback, System.IntPtr userData);

		[DllImport("ConsoleUtils")]
		public static extern bool ShowProfileCardUIAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string targetXuid,
			UnityAOT.GenericActionCallback callback, System.IntPtr userData);
		[DllImport("ConsoleUtils")]
		public static extern bool ShowSendInvitesUIAsync(int userId,
			UnityAOT.GenericActionCallback callback, System.IntPtr userData);
		[DllImport("ConsoleUtils")]
		public static extern bool SnapDefaultBroadcastApp(int userId,
			UnityAOT.GenericActionCallback callback, System.IntPtr userData);

		[DllImport("ConsoleUtils")]
		public static extern bool LaunchAchievementsUIAsync(uint userId, uint titleId,
			UnityAOT.GenericActionCallback callback, System.IntPtr userData);

		[DllImport("ConsoleUtils")]
		public static extern bool LaunchRecentPlayersUIAsync(uint userId,
			UnityAOT.GenericActionCallback callback, System.IntPtr userData);

		/// <summary>
		/// This call reports through ObjectResultCallback, whose thunks receive an IntPtr result
		/// object as well as the status. Each list is paired with its own count, read the same way
		/// as in ShowComposeMessageUIAsync.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern bool ShowPeoplePickerUIAsync(uint userId,
			[MarshalAs(UnmanagedType.LPWStr)] string promptText,
			[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] [In] string[] selectFromUserIdList,
			int numSelectFrom,
			[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] [In] string[] preselectedUserIdList,
			int numPreselected,
			uint minimumSelectionCount,
			uint maximumSelectionCount,
			UnityAOT.ObjectResultCallback callback, System.IntPtr userData);
		
		/// <summary>
		/// I1 marshals lresult as a single byte instead of the default four-byte BOOL, which is
		/// what the native signature uses.
		/// </summary>
		public delegate void SnapThunk(uint result, [MarshalAs(UnmanagedType.I1)] bool lresult, System.IntPtr userData);

		[DllImport("ConsoleUtils")]
		public static extern bool TrySnapOther(uint userId,
			[MarshalAs(UnmanagedType.LPWStr)] string uri,
			SnapThunk callback, System.IntPtr userData);

		[DllImport("ConsoleUtils")]
		public static extern bool TrySnapSelf(SnapThunk callback, System.IntPtr userData);
		
		// PeopleList
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr PeopleList_GetAt(System.IntPtr self,
			uint idx);
		/// <summary>
		/// Valid indices for PeopleList_GetAt run from 0 to Length - 1. For example, a length of 3
		/// allows 0, 1 and 2.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern uint PeopleList_Length(System.IntPtr self);
		/// <summary>
		/// Releases the native list, so the handle must not be passed to GetAt or Length
		/// afterwards.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern void PeopleList_Dispose(System.IntPtr self);
	}
}
