/*
 * Checks member pages after signing in: the rewards figures, every menu entry, profile validation
 * and saving, About links, the QR code and error reporting. The QR test reads the PNG that the
 * device wrote under its data folder. It decodes the file by hand, pulling raw RGBA pixels out of
 * the PNG chunks before passing them to ZXing.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;
using ZXing;
using ZXing.Common;

namespace ElsaRel.Tests.Jobs
{
    public class MemberTests
    {
        private static Device SignedIn()
        {
            var device = new Device();
            device.SignIn();
            device.Do("wait (RewardsPage)");
            return device;
        }

        [Fact]
        public void J07_RewardsShowPointsAndEachRewardsCostAndQuantity()
        {
            using var device = SignedIn();
            var screen = device.Screen;
            // Points are shown with a thousands separator, and each reward line pairs its cost
            // with how many the member holds.
            Assert.Contains("label \"1,320\" [#Rewards_AvailablePoints_Label]", screen);
            Assert.Contains("label \"180\" [#Rewards_PointsToNext_Label]", screen);
            Assert.Contains("Free Admission | Free | You have 2 Free Admission rewards", screen);
            Assert.Contains("Birthday $5 Off | Costs 1 point | You have 1 Birthday $5 Off reward", screen);
            Assert.Contains("$10 Off Any Purchase | Costs 500 points", screen);
        }

        [Fact]
        public void J08_MenuShowsTheMemberAndOpensEveryPage()
        {
            using var device = SignedIn();
            var menu = device.Do("menu");
            Assert.Contains("label \"jsmith\" [#HomePage_UserName_Label]", menu);
            Assert.Contains("label \"john.smith@example.com\"", menu);

            // Each menu item must lead to its own page.
            foreach (var (item, page) in new[]
            {
                ("My Garage", "(GaragePage)"), ("Search by Part", "(PartSearchPage)"), ("Sell My Car", "(WebViewPage)"),
                ("Profile", "(ProfilePage)"), ("Locations", "(LocationsPage)"), ("Alerts", "(AlertsPage)"),
                ("About", "(AboutPage)"), ("Rewards", "(RewardsPage)")
            })
            {
                Assert.Contains(page, device.Open(item));
            }

            // The Alerts entry at menu index 6 carries the unread count, 3 here.
            Assert.Contains("item 6: 3 | Alerts", device.Do("menu"));
        }

        [Fact]
        public void J17_ProfileValidatesAndSavesToTheServer()
        {
            using var device = SignedIn();
            device.Open("Profile");
            // A three-digit ZIP fails while a mixed-case email passes, so only the ZIP message
            // shows.
            device.Do("type ProfilePage_PostalCode_Entry 303");
            device.Do("type ProfilePage_Email_Entry John.Smith@Example.com");
            var invalid = device.Do("tap ProfilePage_Save_Button");
            Assert.Contains("Please enter a 5-digit ZIP code.", invalid);
            Assert.DoesNotContain("label \"Please enter a valid email address.\"", invalid);

            device.Do("type ProfilePage_PostalCode_Entry 30060");
            device.Do("type ProfilePage_City_Entry Marietta");
            device.Do("tap ProfilePage_Save_Button");

            // The city and ZIP are checked again after logging out and signing back in.
            device.Open("Log Out");
            device.SignIn();
            device.Do("wait (RewardsPage)");
            var profile = device.Open("Profile");
            Assert.Contains("entry \"Marietta\" placeholder \"City\"", profile);
            Assert.Contains("entry \"30060\"", profile);
        }

        [Fact]
        public void J18_AboutShowsTheVersionLinksAndCopyright()
        {
            using var device = SignedIn();
            var about = device.Open("About");
            Assert.Contains("label \"1.0.0\" [#AboutPage_Version_Label]", about);
            Assert.Contains("OBRENEX Corporation", about);
            // The Terms of Use link opens a web view, and it still does after going back.
            Assert.Contains("(WebViewPage)", device.Do("select AboutPage_Links_ListView Terms of Use"));
            device.Do("back");
            Assert.Contains("(WebViewPage)", device.Do("select AboutPage_Links_ListView Terms of Use"));
        }

        [Fact]
        public void J19_QrCodeIsThePhoneNumberOfTheMember()
        {
            using var device = SignedIn();
            device.Do("tap GaragePage_QRCode_ToolbarItem", "(QrCodePage)");
            // Single requires exactly one QR image in the device's images folder.
            var png = Directory.GetFiles(Path.Combine(device.DataDir, "images"), "QrCodePage_*.png").Single();

            Assert.Equal("404-555-0123", Decode(File.ReadAllBytes(png)));
        }

        [Fact]
        public void J20_SellMyCarOpensItsWebPage()
        {
            using var device = SignedIn();
            Assert.Contains("webview https://example.com/torrora/sellacar", device.Open("Sell My Car"));
        }

        [Fact]
        public void J24_ErrorsAreReportedToAppCenterAndTheAndroidLog()
        {
            using var device = new Device();
            // A wrong password raises an alert, and the error shows up both as a Crashes log line
            // and as a report line with the full type name.
            device.SignIn("jsmith", "wrong-password");
            device.Do("wait !! alert");
            Assert.Contains("[log] Crashes: AppError", device.Output);
            Assert.Contains("[log] report: ElsaRel.Objects.Exceptions.AppError", device.Output);
        }

        /// <summary>Reads the RGBA PNG the device saved and decodes its QR code.</summary>
        private static string Decode(byte[] png)
        {
            // A PNG starts with an 8-byte signature and then the IHDR chunk, whose 4-byte length
            // and 4-byte type put the width at byte 16 and the height at byte 20.
            int width = BigEndian(png, 16), height = BigEndian(png, 20);
            var data = new MemoryStream();
            // Each chunk is a 4-byte length, a 4-byte type, its data and a 4-byte CRC, so the next
            // chunk begins length + 12 bytes on; the IDAT data is joined in order.
            for (int at = 8; at < png.Length; at += BigEndian(png, at) + 12)
            {
                if (System.Text.Encoding.ASCII.GetString(png, at + 4, 4) == "IDAT")
                {
                    data.Write(png, at + 8, BigEndian(png, at));
                }
            }
            data.Position = 0;
            var raw = new MemoryStream();
            // The joined IDAT data is one zlib stream holding the scanlines.
            new ZLibStream(data, CompressionMode.Decompress).CopyTo(raw);
            var rows = raw.ToArray();
            // Each scanline is one filter byte followed by width * 4 RGBA bytes. For a
            // 100-pixel-wide image the stride is 401 bytes and row y starts at y * 401 + 1. The
            // bytes are taken as they stand, which matches the pixels only for rows using filter
            // type 0.
            var rgba = Enumerable.Range(0, height).SelectMany(y => rows.Skip(y * (width * 4 + 1) + 1).Take(width * 4)).ToArray();

            var source = new RGBLuminanceSource(rgba, width, height, RGBLuminanceSource.BitmapFormat.RGBA32);
            // The ?. turns a null decode result into a null string.
            return new MultiFormatReader().decode(new BinaryBitmap(new HybridBinarizer(source)))?.Text;
        }

        /// <summary>
        /// Reads four bytes, most significant first: 00 00 01 2C gives 300.
        /// </summary>
        private static int BigEndian(byte[] b, int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
    }
}
