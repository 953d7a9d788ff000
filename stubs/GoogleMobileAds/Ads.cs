// Stand-in for the Google Mobile Ads SDK's types that src/ uses and does not hold. No ad is fetched: the banner
// keeps whether it was loaded and whether it shows.
namespace GoogleMobileAds.Api {
	public enum AdPosition { Bottom }

	public class AdSize {
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class BannerView {
		/// <summary>The banner made last, for the example and the tests to look at.</summary>
		public static BannerView last;
		public bool loaded;
		public bool showing;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			last = this;
		}

		public void LoadAd(AdRequest request) {
			loaded = true;
		}

		public void Show() {
			showing = true;
		}

		public void Hide() {
			showing = false;
		}
	}
}

namespace GoogleMobileAds.Common {
	public class CustomNativeTemplateAd {
	}
}
