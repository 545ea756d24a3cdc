/*
 * Adapts a native list of strings to WrappedCachedList. The base class calls these overrides to
 * get the length, build element i, and release the native list.
 */
using System;
using System.Runtime.InteropServices;
using UnityAOT;

namespace ConsoleUtils
{
	public class PeopleList : WrappedCachedList<string>
	{
        public PeopleList(IntPtr self) : base(self) { }
        public PeopleList() : base() { }

        protected override string CreateIthElement(int i)
		{
			IntPtr result = ConsoleUtilsPlugin.PeopleList_GetAt(m_Self, (uint)i);
			// The native pointer is read as a null-terminated UTF-16 string.
			return Marshal.PtrToStringUni(result);
		}

		protected override void SetupLength()
		{
			Length = ConsoleUtilsPlugin.PeopleList_Length(m_Self);
		}

		protected override void DisposeChild()
		{
			ConsoleUtilsPlugin.PeopleList_Dispose(m_Self);
		}
	}
}
