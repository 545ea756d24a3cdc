/*
 * Declares accessors on a native product license handle: expiration as a ulong, active state as an
 * int, and the product ID as a native string pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace ConsoleUtils
{
	public class ProductLicensePlugin
	{
		[DllImport("ConsoleUtils")]
		public static extern ulong ProductLicense_ExpirationDate(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern int ProductLicense_IsActive(System.IntPtr self);
		[DllImport("ConsoleUtils")]
		public static extern System.IntPtr ProductLicense_ProductId(System.IntPtr self);
	}
}
