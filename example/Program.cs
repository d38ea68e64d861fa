/*
 * Declares one page guide in code, NewsGuide, and then acts as the host would. It starts the
 * initialization engine and reads the page-guide provider that start-up is expected to install. It
 * prints every listed guide, then tries to load each command-line argument as a guide name. Start
 * must run first, because the provider comes from a static property that nothing here sets.
 */
using System;
using System.Collections.Generic;
using EPiServer.Cms.Shell.PageGuide;
using EPiServer.Core;
using EPiServer.Framework.Initialization;
using EPiServer.Research;

namespace Example
{
    /// <summary>
    /// A guide as a site developer writes one.
    /// </summary>
    [PageGuide]
    public class NewsGuide : PageGuideExtension
    {
        public override string Name => "News";

        public override string Title => "News item";

        public override string PageTypeName => "NewsPage";

        public override PageReference DestinationPage => new PageReference(5);

        public override List<string> Properties => new List<string> { "Heading", "MainIntro", "MainBody" };
    }

    /// <summary>
    /// Does the CMS's part: starts its modules, then asks the page-guide provider.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            new InitializationEngine().Start();
            // This property is a plain settable static, so if start-up installed no provider it is
            // null and the ListGuides call below throws.
            IPageGuideSettingsProvider provider = PageGuideSettingsProvider.Instance;
            foreach (PageGuideSettings guide in provider.ListGuides())
            {
                Print("Listed", guide);
            }
            foreach (string name in args)
            {
                if (provider.TryLoad(name, out PageGuideSettings guide))
                {
                    Print("Loaded", guide);
                }
                else
                {
                    Console.WriteLine("No guide named " + name);
                }
            }
        }

        private static void Print(string verb, PageGuideSettings guide)
        {
            Console.WriteLine($"{verb} {guide.Name}: {guide.Title}, {guide.PageTypeName} under page "
                + $"{guide.DestinationPageId.ID}, properties {string.Join(", ", guide.Properties)}");
        }
    }
}
