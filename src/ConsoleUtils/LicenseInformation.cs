/*
 * Wraps a native license pointer. The user and expiration values are fetched once and kept in
 * fields through the Utils helpers. The two flags are queried fresh on each read. The product
 * license map is built on first access and disposed with this object.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace ConsoleUtils
{
	public class LicenseInformation : IWrappedObject, IDisposable
	{
		private IntPtr m_Self;
		private String m_CurrentLicenseUserXuid;
		private DateTime m_ExpirationDate;
		private ProductLicenseMap m_ProductLicenses;

		public String CurrentLicenseUserXuid
		{
			get
			{
				return Utils.MarshalCachedString(ref m_CurrentLicenseUserXuid,() =>
				{
					return LicenseInformationPlugin.LicenseInformation_CurrentLicenseUserXuid(m_Self);
				});
			}
		}

		public DateTime ExpirationDate
		{
			get
			{
				return Utils.MarshalCachedDateTime(ref m_ExpirationDate,() =>
				{
					return LicenseInformationPlugin.LicenseInformation_ExpirationDate(m_Self);
				});
			}
		}

		public bool IsActive
		{
			get
			{
				// The native flag counts as true only when it is exactly 1; any other value gives
				// false.
				return LicenseInformationPlugin.LicenseInformation_IsActive(m_Self) == 1;
			}
		}

		public bool IsTrial
		{
			get
			{
				return LicenseInformationPlugin.LicenseInformation_IsTrial(m_Self) == 1;
			}
		}

        public ProductLicenseMap ProductLicenses
        {
            get
            {
                // The map is created on first read and then reused. That is why Dispose only has
                // something to release once this property has been read.
                if (m_ProductLicenses == null)
                {
                    m_ProductLicenses = new ProductLicenseMap(LicenseInformationPlugin.LicenseInformation_ProductLicenses(m_Self));
                }
                return m_ProductLicenses;
            }
        }

		public LicenseInformation(IntPtr self)
		{
			SetNativePtr(self);
		}

		/// <summary>
		/// Leaves the pointer empty so that it can be supplied later through SetNativePtr.
		/// </summary>
		public LicenseInformation()
		{
			m_Self = IntPtr.Zero;
		}

		public void SetNativePtr(IntPtr self)
		{
			m_Self = self;
		}

		public IntPtr GetNativePtr()
		{
			return m_Self;
		}

		public void Dispose()
		{
			if (m_ProductLicenses != null) m_ProductLicenses.Dispose();
		}
	}
}
