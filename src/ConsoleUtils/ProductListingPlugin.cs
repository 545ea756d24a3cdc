/*
 * Declares accessors on a native product listing handle; each returns a pointer to a native string
 * for price, name or product ID.
 */
using System;
using System.Runtime.InteropServices;

namespace ConsoleUtils
{
	public class ProductListingPlugin
	{
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ProductListing_FormattedPrice(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ProductListing_Name(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ProductListing_ProductId(System.IntPtr self);
	}
}
