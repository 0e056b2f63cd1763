// Stand-in for the Google Mobile Ads service: an interstitial that loads and shows nothing but says
// so, and raises AdClosed when it is shown; AdSize and AdRequest as the game's interfaces name them.
using System;

namespace GoogleMobileAds.Api {
    public sealed class AdSize {
    }

    public sealed class AdRequest {
        public sealed class Builder {
            public AdRequest Build() {
                return new AdRequest();
            }
        }
    }

    public sealed class InterstitialAd {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId) {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) {
            loaded = true;
            Console.WriteLine("ad: loaded " + adUnitId);
        }

        public bool IsLoaded() {
            return loaded;
        }

        public void Show() {
            loaded = false;
            Console.WriteLine("ad: shown " + adUnitId);
            if (AdClosed != null) {
                AdClosed(this, EventArgs.Empty);
            }
        }
    }
}
