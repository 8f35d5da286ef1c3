/*
 * Checks a remote XML feed for a newer app version and offers it to the user. CheckForUpdatesAsync
 * downloads the feed, ParseUpdateXml picks an entry for this platform and language, and the result
 * is kept only if its version is higher than the app's. The kept result is stored in
 * lastUpdateInfo so the parameterless ShowUpdateDialog can show it again later. Showing goes
 * through the UI provider, which opens the download address in a browser if the user agrees.
 */
using SystemDialogs;
using PhotoTestTool2.Properties;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using SysLib;

namespace PhotoTestTool2.UpdateChecker
{
    public class UpdateChecker
    {
        private readonly Version version;
        private readonly IUpdaterUiProvider uiProvider;

        /// <summary>
        /// Holds the result of the most recent successful check; null when no newer version was
        /// found or the check failed.
        /// </summary>
        private UpdateInfo? lastUpdateInfo;

        /// <summary>
        /// Any platform other than Windows is reported as "mac" in the feed query and in platform
        /// matching.
        /// </summary>
        private static readonly string OS = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "win" : "mac";

        /// <summary>
        /// Read once when the type is first used, so later language changes in settings aren't seen
        /// by CheckLocaleValue.
        /// </summary>
        private static readonly int locale = Settings.Default.Language;

        public UpdateChecker(IUpdaterUiProvider uiProvider)
        {
            this.uiProvider = uiProvider;
            this.version = uiProvider.GetAppVersion();
        }

        /// <summary>
        /// With showDialog false, the check still runs and updates lastUpdateInfo, but nothing is
        /// shown.
        /// </summary>
        public async Task<UpdateInfo?> CheckForUpdatesAsync(bool showDialog=true)
        {
            var updateInfo = await GetUpdateInfoAsync();
            ShowUpdateDialog(updateInfo, showDialog);
            return updateInfo;
        }

        /// <summary>
        /// Shows nothing if no check has found a newer version yet.
        /// </summary>
        public void ShowUpdateDialog()
        {
            ShowUpdateDialog(this.lastUpdateInfo);
        }

        public void ShowUpdateDialog(UpdateInfo? info)
        {
            ShowUpdateDialog(info, true);
        }

        private async Task<UpdateInfo?> GetUpdateInfoAsync()
        {
            try
            {
                using var client = HappyEyeballs.CreateHttpClient();
                var xml = await client.GetStringAsync(GenerateUpdateXmlUrl());
                var updateInfo = ParseUpdateXml(xml);

                if (updateInfo == null)
                {
                    return null;
                }

                this.lastUpdateInfo = version.CompareTo(updateInfo.Version) < 0 ? updateInfo : null;
            }
            catch (Exception)
            {
                // Network, HTTP and parsing failures all end here, so the caller only ever sees
                // null rather than an exception.
                lastUpdateInfo = null;
            }

            return lastUpdateInfo;
        }

        private static UpdateInfo? ParseUpdateXml(string xmlText)
        {
            try
            {
                using var xmlStream = new StringReader(xmlText);
                // Significant whitespace is kept, and DTDs are ignored instead of being processed.
                using var xmlReader = new XmlTextReader(xmlStream)
                {
                    WhitespaceHandling = WhitespaceHandling.Significant,
                    DtdProcessing = DtdProcessing.Ignore
                };
                var doc = XDocument.Load(xmlReader);
                var versions = doc.Root?.Elements("version");
                if (versions == null)
                {
                    return null;
                }

                // Entries are tried in document order, and the first usable one is returned, not
                // necessarily the highest version.
                foreach (var version in versions)
                {
                    string? versionString = version?.Attribute("number")?.Value;
                    if (!string.IsNullOrWhiteSpace(versionString)) {
                        // A malformed number throws here, and the catch below turns that into null
                        // for the whole feed.
                        Version versionNumber = System.Version.Parse(versionString ?? "0.0.0.0");
                        string? url = version?.Elements("url")
                            .FirstOrDefault(x => CheckPlatformValue(x) && CheckLocaleValue(x))
                            ?.Value;

                        // An entry with no url for this platform and language is skipped, and the
                        // next entry is tried.
                        if (url == null)
                        {
                            continue;
                        }

                        // Details are optional, so WhatsNew may be null.
                        string? details = version?.Elements("details")
                        .FirstOrDefault(x => CheckPlatformValue(x) && CheckLocaleValue(x))
                        ?.Value;

                        return new UpdateInfo
                        {
                            Version = versionNumber,
                            WhatsNew = details,
                            Url = url
                        };
                    }
                }
                return null;
            }
            catch (Exception)
            {
            }
            return null;
        }

        private string GenerateUpdateXmlUrl()
        {
            return "https://updates.example/updates/template_creator.xml?version=" +
                version.ToString() + "&platform=" + OS;
        }

        private void ShowUpdateDialog(UpdateInfo? updateInfo, bool show)
        {
            if (!show || updateInfo == null)
            {
                return;
            }


            // The browser is opened only when the user answers Yes.
            if (uiProvider.ShowUpdateDialog(updateInfo) == UserResponse.Yes)
            {
                uiProvider.OpenUrlInBrowser(new Uri(updateInfo.Url));
            }
        }

        internal static bool CheckPlatformValue(XElement elem)
        {
            string? attributeValue = elem.Attribute("platform")?.Value;
            // An element with no platform attribute, or an empty one, matches every platform.
            return string.IsNullOrEmpty(attributeValue) || attributeValue == OS;
        }

        internal static bool CheckLocaleValue(XElement elem)
        {
            string? attributeValue = elem.Attribute("lang")?.Value;
            if (string.IsNullOrEmpty(attributeValue))
            {
                return true;
            }
            // A lang value that isn't an integer never matches; one that is must equal the saved
            // language setting.
            return int.TryParse(attributeValue, out int value) && value == locale;
        } 

    }
}
