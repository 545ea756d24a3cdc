/*
 * Wraps native product listing data with the same layered pattern used for licenses.
 * ProductListing lazily fetches and keeps each of its three strings. ProductListingMap forwards
 * lookups, key tests and length to native calls on its pointer. ProductListingMapEnumerator walks
 * the native map and hands each step to ProductListingMapKeyValuePair, which exposes the raw key
 * and value pointers. Each layer supplies only native hooks, and its base class decides when they
 * run and when to dispose.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace ConsoleUtils
{
    public class ProductListing : IWrappedObject
    {
        private IntPtr m_Self;
        private String m_FormattedPrice;
        private String m_Name;
        private String m_ProductId;

        public String FormattedPrice
        {
            get
            {
                // The price string is fetched from native once and then served from the field.
                return Utils.MarshalCachedString(ref m_FormattedPrice, () =>
                {
                    return ProductListingPlugin.ProductListing_FormattedPrice(m_Self);
                });
            }
        }

        public String Name
        {
            get
            {
                return Utils.MarshalCachedString(ref m_Name, () =>
                {
                    return ProductListingPlugin.ProductListing_Name(m_Self);
                });
            }
        }

        public String ProductId
        {
            get
            {
                return Utils.MarshalCachedString(ref m_ProductId, () =>
                {
                    return ProductListingPlugin.ProductListing_ProductId(m_Self);
                });
            }
        }

        /// <summary>
        /// Stores the pointer only; no native call runs until a property is read.
        /// </summary>
        public ProductListing(IntPtr self)
        {
            SetNativePtr(self);
        }

        /// <summary>
        /// Leaves the pointer empty for a later SetNativePtr call.
        /// </summary>
        public ProductListing()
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
    /// One native map entry. Its key and value pointers are handed over unconverted for the base
    /// class to turn into a key and a ProductListing.
    /// </summary>
    public class ProductListingMapKeyValuePair : KeyValuePair<ProductListing>
    {
        public ProductListingMapKeyValuePair(IntPtr self) : base(self) { }

        protected override IntPtr GetKeyImpl(IntPtr self)
        {
            return ListingInformationPlugin.ListingInformation_ProductListings_KeyValuePair_Key(self);
        }

        protected override IntPtr GetValueImpl(IntPtr self)
        {
            return ListingInformationPlugin.ListingInformation_ProductListings_KeyValuePair_Value(self);
        }

        protected override void DisposeChildImpl(IntPtr self)
        {
            // Releases this single entry's native object.
            ListingInformationPlugin.ListingInformation_ProductListings_KeyValuePair_Dispose(self);
        }
    }

    /// <summary>
    /// The base enumerator obtains a native iterator through FirstImpl, then steps it with
    /// MoveNextImpl and reads each entry through CreateCurrentImpl.
    /// </summary>
    public class ProductListingMapEnumerator : FullWrappedCacheMapEnumerable<ProductListing>
    {
        public ProductListingMapEnumerator(WrappedCachedMap<ProductListing> map) : base(map) { }

        protected override bool MoveNextImpl(IntPtr self)
        {
            // Returns false once the native iterator has no more entries.
            return ListingInformationPlugin.ListingInformation_ProductListings_Iterator_MoveNext(self);
        }

        protected override IntPtr FirstImpl(IntPtr self)
        {
            return ListingInformationPlugin.ListingInformation_ProductListings_First(self);
        }

        protected override KeyValuePair<ProductListing> CreateCurrentImpl(IntPtr self)
        {
            // A new pair wrapper is created for every read of Current.
            return new ProductListingMapKeyValuePair(ListingInformationPlugin.ListingInformation_ProductListings_Iterator_Current(self));
        }

        protected override void DisposeChildImpl(IntPtr self)
        {
            ListingInformationPlugin.ListingInformation_ProductListings_Iterator_Dispose(self);
        }
    }

    public class ProductListingMap : WrappedCachedMap<ProductListing>
    {
        public ProductListingMap(IntPtr self) : base(self) { }
        public ProductListingMap() : base() { }

        protected override ProductListing LookupElementImpl(IntPtr self, string key)
        {
            // Every lookup returns a new wrapper around the native listing pointer.
            return new ProductListing(ListingInformationPlugin.ListingInformation_ProductListings_Lookup(self, key));
        }

        protected override void SetupLengthImpl(IntPtr self)
        {
            // The entry count comes from native and is stored in the base class's Length.
            Length = ListingInformationPlugin.ListingInformation_ProductListings_Length(self);
        }

        protected override bool HasKeyImpl(IntPtr self, string key)
        {
            // Key existence is checked on the native side.
            return ListingInformationPlugin.ListingInformation_ProductListings_HasKey(self, key);
        }

        protected override FullWrappedCacheMapEnumerable<ProductListing> CreateIteratorImpl(IntPtr self)
        {
            // Built from this map instead of the raw pointer, so the enumerator reaches native
            // through the map object.
            return new ProductListingMapEnumerator(this);
        }

        protected override void DisposeChildImpl(IntPtr self)
        {
            // Frees the native map when the base class disposes this object.
            ListingInformationPlugin.ListingInformation_ProductListings_Dispose(self);
        }
    }
}
