/*
 * Wraps a native store listing pointer. Its four string properties are each marshalled once and
 * then held in their own field through Utils.MarshalCachedString. The age rating is read from
 * native on every access. The product listing map is created lazily, kept for later reads, and
 * disposed together with this object. The class implements IWrappedObject so the pointer can be
 * set after construction.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace ConsoleUtils
{
    public class ListingInformation : IWrappedObject, IDisposable
	{
		private IntPtr m_Self;
		private String m_CurrentMarket;
        private String m_Description;
        private String m_FormattedPrice;
        private String m_Name;

        private ProductListingMap m_ProductListings;

		public UInt32 AgeRating
		{
			get
			{
				// The rating is not cached; each read is a native call.
				return ListingInformationPlugin.ListingInformation_AgeRating(m_Self);
			}
		}

		public String CurrentMarket
		{
			get
			{
				// The helper takes the field by ref and calls the lambda to marshal the value from
				// native; the field is the store for the result.
				return Utils.MarshalCachedString(ref m_CurrentMarket,() =>
				{
					return ListingInformationPlugin.ListingInformation_CurrentMarket(m_Self);
				});
			}
		}

        public String Description
        {
            get
            {
                return Utils.MarshalCachedString(ref m_Description, () =>
                {
                    return ListingInformationPlugin.ListingInformation_Description(m_Self);
                });
            }
        }

        public String FormattedPrice
        {
            get
            {
                return Utils.MarshalCachedString(ref m_FormattedPrice, () =>
                {
                    return ListingInformationPlugin.ListingInformation_FormattedPrice(m_Self);
                });
            }
        }

        public String Name
        {
            get
            {
                return Utils.MarshalCachedString(ref m_Name, () =>
                {
                    return ListingInformationPlugin.ListingInformation_Name(m_Self);
                });
            }
        }

        public ProductListingMap ProductListings
        {
            get
            {
                // The map is built once and reused; later reads return the same instance.
                if (m_ProductListings == null)
                {
                    m_ProductListings = new ProductListingMap(ListingInformationPlugin.ListingInformation_ProductListings(m_Self));
                }
                return m_ProductListings;
            }
        }

		public ListingInformation(IntPtr self)
		{
			SetNativePtr(self);
		}

		public ListingInformation()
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
			// Only the map is disposed here. If ProductListings was never read, Dispose does
			// nothing.
			if (m_ProductListings != null) m_ProductListings.Dispose();
		}
	}
}
