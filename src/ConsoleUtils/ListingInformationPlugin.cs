/*
 * Declares accessors on a native listing handle passed as self: age rating and string-pointer
 * fields, plus a ProductListings map with the same pattern as LicenseInformationPlugin. That
 * pattern is map pointer, Length, Lookup, HasKey and First for an iterator, then HasCurrent,
 * Current and MoveNext for key/value pairs. Map, iterator and pair are separate native objects,
 * each with its own Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace ConsoleUtils
{
	public class ListingInformationPlugin
	{
		/// <summary>
		/// Returned as a plain uint; the native side decides what the number means.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern uint ListingInformation_AgeRating(System.IntPtr self);
		/// <summary>
		/// The string fields come back as native pointers that the caller must marshal to managed
		/// strings.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ListingInformation_CurrentMarket(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ListingInformation_Description(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ListingInformation_FormattedPrice(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ListingInformation_Name(System.IntPtr self);
		/// <summary>
		/// Returns a map pointer that is separate from self and is released with
		/// ProductListings_Dispose.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ListingInformation_ProductListings(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern uint ListingInformation_ProductListings_Length(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ListingInformation_ProductListings_Lookup(System.IntPtr self,
				[MarshalAs(UnmanagedType.LPWStr)] string key);
		[DllImport("ConsoleUtils")]
		public static extern bool ListingInformation_ProductListings_HasKey(System.IntPtr self,
				[MarshalAs(UnmanagedType.LPWStr)] string key);
		[DllImport("ConsoleUtils")]
		public static extern void ListingInformation_ProductListings_Dispose(System.IntPtr self);
		/// <summary>
		/// The iterator is released with Iterator_Dispose, and each pair from Iterator_Current with
		/// KeyValuePair_Dispose.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ListingInformation_ProductListings_First(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern void ListingInformation_ProductListings_Iterator_Dispose(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ListingInformation_ProductListings_Iterator_Current(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern bool ListingInformation_ProductListings_Iterator_HasCurrent(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern bool ListingInformation_ProductListings_Iterator_MoveNext(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern void ListingInformation_ProductListings_KeyValuePair_Dispose(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ListingInformation_ProductListings_KeyValuePair_Key(System.IntPtr self);
		/// <summary>
		/// Key and Value return pointers taken from the pair, which the caller reads through the
		/// matching marshaling and wrapper code.
		/// </summary>
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ListingInformation_ProductListings_KeyValuePair_Value(System.IntPtr self);
	}
}
