// Stand-in for ZXing.Net.Mobile.Forms: the scanner page and its options. The camera is a device,
// so the stand-in phone hands the scanned code in through Scan.
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool AutoRotate { get; set; }

        public bool UseFrontCameraIfAvailable { get; set; }

        public bool TryHarder { get; set; }

        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public ZXingScannerPage(MobileBarcodeScanningOptions options)
        {
            Options = options;
            Title = "Scan";
        }

        public MobileBarcodeScanningOptions Options { get; }

        public bool IsScanning { get; set; } = true;

        public void Scan(string code)
        {
            if (IsScanning)
                OnScanResult?.Invoke(new Result(code, null, null, Options.PossibleFormats[0]));
        }
    }
}
