/*
 * Registers GuideList as the CMS page guide settings provider during site initialization, after
 * InitializationModule, and declares the marker attribute GuideList searches for.
 */
using System;
using EPiServer.PlugIn;
using EPiServer.Core;
using EPiServer.Configuration;
using EPiServer.Web;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.Cms.Shell.PageGuide;

namespace EPiServer.Research
{
    public class PageGuideAttribute : PlugInAttribute
    {
    }

    [ModuleDependency(typeof(InitializationModule))]
    public class PageGuidePlugin : IInitializableModule
    {
        private bool _initialized = false;

        public void Initialize(InitializationEngine context)
        {
            if (!_initialized)
            {
                // Reading GuideList.Instance here builds the singleton, which scans plugins in its
                // constructor; the flag stops later Initialize calls from assigning again.
                PageGuideSettingsProvider.Instance = GuideList.Instance;
                _initialized = true;
            }
        }

        public void Uninitialize(InitializationEngine context)
        {
        }

        public void Preload(string[] parameters)
        {
            throw new NotImplementedException("No preload required");
        }
    }
}
