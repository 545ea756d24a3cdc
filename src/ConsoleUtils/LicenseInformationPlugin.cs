/*
 * Declares accessors on a native license handle passed as self. The first group reads scalar
 * fields and the user string pointer. The ProductLicenses group walks a native map: get the map
 * pointer, then use Length, Lookup or HasKey on it, or call First to get an iterator. The iterator
 * gives key/value pair pointers through HasCurrent, Current and MoveNext. Map, iterator and pair
 * each have their own Dispose, so every pointer obtained needs its own release.
 */
using System;
using System.Runtime.InteropServices;

namespace ConsoleUtils
{
	public class LicenseInformationPlugin
	{
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr LicenseInformation_CurrentLicenseUserXuid(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern ulong LicenseInformation_ExpirationDate(System.IntPtr self);
		/// <summary>
		/// IsActive and IsTrial come back as int, not bool, so the caller converts them.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern int LicenseInformation_IsActive(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern int LicenseInformation_IsTrial(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr LicenseInformation_ProductLicenses(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern uint LicenseInformation_ProductLicenses_Length(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr LicenseInformation_ProductLicenses_Lookup(System.IntPtr self,
				[MarshalAs(UnmanagedType.LPWStr)] string key);
		/// <summary>
		/// HasKey lets a caller test for a product ID without fetching a value through Lookup.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern bool LicenseInformation_ProductLicenses_HasKey(System.IntPtr self,
				[MarshalAs(UnmanagedType.LPWStr)] string key);
		[DllImport("ConsoleUtils")]
		public static extern void LicenseInformation_ProductLicenses_Dispose(System.IntPtr self);
		/// <summary>
		/// First returns a separate iterator object. Disposing the map does not dispose it, or the
		/// other way round.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr LicenseInformation_ProductLicenses_First(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern void LicenseInformation_ProductLicenses_Iterator_Dispose(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr LicenseInformation_ProductLicenses_Iterator_Current(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern bool LicenseInformation_ProductLicenses_Iterator_HasCurrent(System.IntPtr self);
		/// <summary>
		/// MoveNext reports whether the iterator advanced, and HasCurrent is checked before reading
		/// Current.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern bool LicenseInformation_ProductLicenses_Iterator_MoveNext(System.IntPtr self);
		/// <summary>
		/// Each pair returned by Current is released on its own with this call, apart from the
		/// iterator.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern void LicenseInformation_ProductLicenses_KeyValuePair_Dispose(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr LicenseInformation_ProductLicenses_KeyValuePair_Key(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr LicenseInformation_ProductLicenses_KeyValuePair_Value(System.IntPtr self);
	}
}
