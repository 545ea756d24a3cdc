/*
 * Wraps native product license data. The map supports key lookup, key tests, counting and
 * iteration. Each override forwards its pointer to the matching native call, and the base classes
 * decide when each one runs. Iteration starts from the map object rather than a raw pointer. Each
 * iteration step yields a key/value pair wrapper that has its own native dispose.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace ConsoleUtils
{
    public class ProductLicense : IWrappedObject
    {
        private IntPtr m_Self;
        private DateTime m_ExpirationDate;
        private String m_ProductId;

        public DateTime ExpirationDate
        {
            get
            {
                return Utils.MarshalCachedDateTime(ref m_ExpirationDate,() =>
                {
                    return ProductLicensePlugin.ProductLicense_ExpirationDate(m_Self);
                });
            }
        }

        public bool IsActive
        {
            get
            {
                // Only a native value of exactly 1 reads as active.
                return ProductLicensePlugin.ProductLicense_IsActive(m_Self) == 1;
            }
        }

        public String ProductId
        {
            get
            {
                return Utils.MarshalCachedString(ref m_ProductId,() =>
                {
                    return ProductLicensePlugin.ProductLicense_ProductId(m_Self);
                });
            }
        }

        public ProductLicense(IntPtr self)
        {
            SetNativePtr(self);
        }

        public ProductLicense()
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
    }



    /// <summary>
    /// Wraps a single map entry. The key and value come back as raw pointers, and the base class
    /// turns them into a usable key and ProductLicense.
    /// </summary>
    public class ProductLicenseMapKeyValuePair : KeyValuePair<ProductLicense>
    {
        public ProductLicenseMapKeyValuePair(IntPtr self) : base(self) { }

        protected override IntPtr GetKeyImpl(IntPtr self)
        {
            // Returns the native key pointer unconverted; the base class does the marshalling.
            return LicenseInformationPlugin.LicenseInformation_ProductLicenses_KeyValuePair_Key(self);
        }

        protected override IntPtr GetValueImpl(IntPtr self)
        {
            return LicenseInformationPlugin.LicenseInformation_ProductLicenses_KeyValuePair_Value(self);
        }

        protected override void DisposeChildImpl(IntPtr self)
        {
            LicenseInformationPlugin.LicenseInformation_ProductLicenses_KeyValuePair_Dispose(self);
        }
    }

    /// <summary>
    /// Drives iteration over the native map. The base class calls First to get the native iterator,
    /// then MoveNext and Current on it, and finally the dispose hook.
    /// </summary>
    public class ProductLicenseMapEnumerator : FullWrappedCacheMapEnumerable<ProductLicense>
    {
        public ProductLicenseMapEnumerator(WrappedCachedMap<ProductLicense> map) : base(map) { }

        /// <summary>
        /// The native call reports whether another entry is available.
        /// </summary>
        protected override bool MoveNextImpl(IntPtr self)
        {
            return LicenseInformationPlugin.LicenseInformation_ProductLicenses_Iterator_MoveNext(self);
        }

        protected override IntPtr FirstImpl(IntPtr self)
        {
            return LicenseInformationPlugin.LicenseInformation_ProductLicenses_First(self);
        }

        protected override KeyValuePair<ProductLicense> CreateCurrentImpl(IntPtr self)
        {
            // Every Current read wraps the native entry in a new pair object.
            return new ProductLicenseMapKeyValuePair(LicenseInformationPlugin.LicenseInformation_ProductLicenses_Iterator_Current(self));
        }

        protected override void DisposeChildImpl(IntPtr self)
        {
            LicenseInformationPlugin.LicenseInformation_ProductLicenses_Iterator_Dispose(self);
        }
    }

    public class ProductLicenseMap : WrappedCachedMap<ProductLicense>
    {
        public ProductLicenseMap(IntPtr self) : base(self) { }
        public ProductLicenseMap() : base() { }

        protected override ProductLicense LookupElementImpl(IntPtr self, string key)
        {
            // Each lookup wraps the native result in a new ProductLicense instance.
            return new ProductLicense(LicenseInformationPlugin.LicenseInformation_ProductLicenses_Lookup(self, key));
        }

        protected override void SetupLengthImpl(IntPtr self)
        {
            // Length is filled from native for the base class to use.
            Length = LicenseInformationPlugin.LicenseInformation_ProductLicenses_Length(self);
        }

        /// <summary>
        /// The key test runs natively, with no marshalling of the value.
        /// </summary>
        protected override bool HasKeyImpl(IntPtr self, string key)
        {
            return LicenseInformationPlugin.LicenseInformation_ProductLicenses_HasKey(self, key);
        }

        protected override FullWrappedCacheMapEnumerable<ProductLicense> CreateIteratorImpl(IntPtr self)
        {
            // The enumerator receives this map rather than the pointer, so it reaches the native
            // map through the map object.
            return new ProductLicenseMapEnumerator(this);
        }

        protected override void DisposeChildImpl(IntPtr self)
        {
            // Releases the native map when the base class disposes this object.
            LicenseInformationPlugin.LicenseInformation_ProductLicenses_Dispose(self);
        }
    }
}
