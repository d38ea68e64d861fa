/*
 * Tests page-guide start-up against a test configuration file. Each test points the app domain at
 * that file, starts the engine and takes the provider it installed. The asserts expect the list to
 * merge code guides such as ReportGuide with configured guides, with a configured guide replacing
 * a code guide of the same name, and a guide named Broken left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Cms.Shell.PageGuide;
using EPiServer.Core;
using EPiServer.Framework.Initialization;
using EPiServer.Research;
using Xunit;

namespace Tests
{
    [PageGuide]
    public class ReportGuide : PageGuideExtension
    {
        public override string Name => "Report";

        public override string Title => "Report";

        public override string PageTypeName => "ReportPage";

        public override PageReference DestinationPage => new PageReference(7);

        public override List<string> Properties => new List<string> { "Summary", "Author", "Body" };
    }

    /// <summary>
    /// Named like the example's configured guide.
    /// </summary>
    [PageGuide]
    public class EventGuide : ReportGuide
    {
        public override string Name => "Event";
    }

    public class GuideTests
    {
        private static IPageGuideSettingsProvider StartCms()
        {
            // Points the configuration system at the test assembly's own .config file, which holds
            // the configured guides these asserts rely on; ConfigurationManager, used for the site
            // section, then reads from it.
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", typeof(GuideTests).Assembly.Location + ".config");
            new InitializationEngine().Start();
            return PageGuideSettingsProvider.Instance;
        }

        [Fact]
        public void StartInstallsGuideListWithCodeAndConfiguredGuides()
        {
            IList<PageGuideSettings> guides = StartCms().ListGuides();

            PageGuideSettings code = guides.Single(g => g.Name == "Report");
            Assert.Equal(("Report", "ReportPage", 7), (code.Title, code.PageTypeName, code.DestinationPageId.ID));
            PageGuideSettings configured = guides.Single(g => g.Name == "Event");
            // EventGuide in code would give ReportPage and page 7, so these values show that the
            // configured Event entry won over the code guide of the same name.
            Assert.Equal(("Event", "EventPage", 12), (configured.Title, configured.PageTypeName, configured.DestinationPageId.ID));
            Assert.Equal(new[] { "EventDate", "Location" }, configured.Properties);
        }

        [Fact]
        public void TryLoadFindsGuideByName()
        {
            IPageGuideSettingsProvider provider = StartCms();

            Assert.True(provider.TryLoad("Report", out PageGuideSettings report));
            Assert.Equal(new[] { "Summary", "Author", "Body" }, report.Properties);
            Assert.False(provider.TryLoad("Nothing", out _));
            // A GuideList created directly, not obtained through the provider, is also expected to
            // load the configured Event guide.
            Assert.True(new GuideList().TryLoad("Event", out PageGuideSettings configured));
            Assert.Equal("EventPage", configured.PageTypeName);
        }

        [Fact]
        public void ConfiguredGuideNeedsPageIdAndReplacesCodeGuide()
        {
            IList<PageGuideSettings> guides = StartCms().ListGuides();

            Assert.DoesNotContain(guides, g => g.Name == "Broken");
            // Only Report and Event remain: the code and configured Event guides become one entry,
            // and Broken is dropped.
            Assert.Equal(2, guides.Count);
        }
    }
}
