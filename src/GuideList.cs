/*
 * Collects page guide settings from two sources into one dictionary keyed by guide name. The
 * constructor creates each plugin type marked with PageGuideAttribute, casts it to
 * PageGuideExtension and copies its values. ListGuides then merges in the guides from site
 * configuration, overwriting plugin entries that share a name. TryLoad runs that merge before its
 * lookup, and both methods lock on the instance.
 */
using System;
using EPiServer.Cms.Shell.PageGuide;
using System.Collections.Generic;
using EPiServer.Configuration;
using EPiServer.Configuration.PageGuide;
using EPiServer.Core;
using EPiServer.PlugIn;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace EPiServer.Research
{
    public class GuideList : IPageGuideSettingsProvider
    {
        /// <summary>
        /// Created on the first read of Instance; once the setter assigns another provider, the
        /// getter returns that one instead.
        /// </summary>
        private static IPageGuideSettingsProvider _instance;
        private Dictionary<string, PageGuideSettings> _guides;

        /// <summary>
        /// Gets the current instance of the IPageGuideSettings generator.
        /// </summary>
        public static IPageGuideSettingsProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GuideList();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        public GuideList()
        {
            _guides = new Dictionary<string, PageGuideSettings>();

            PlugInDescriptor[] descriptors = PlugInLocator.Search(new PageGuideAttribute());

            for (int d = 0; d < descriptors.Length; d++)
            {
                PlugInDescriptor descriptor = descriptors[d];
                System.Type type = descriptor.PlugInType;
                // Each found type must derive from PageGuideExtension and have a public
                // parameterless constructor, or the creation or the cast throws and the whole
                // constructor fails.
                PageGuideExtension pageGuide = (PageGuideExtension)Assembly.GetAssembly(type).CreateInstance(type.FullName);

                PageGuideSettings settings = new PageGuideSettings
                {
                    DestinationPageId = pageGuide.DestinationPage,
                    Name = pageGuide.Name,
                    PageTypeName = pageGuide.PageTypeName,
                    Title = pageGuide.Title
                };

                foreach (string property in pageGuide.Properties)
                {
                    settings.Properties.Add(property);
                }

                // Add throws on a second plugin with the same Name, so plugin names must be
                // unique; a null Name also throws.
                _guides.Add(pageGuide.Name, settings);
            }
        }

        /// <summary>
        /// Lists the available pagemode settings
        /// </summary>
        /// <returns>List with PageMode settings</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public IList<PageGuideSettings> ListGuides()
        {
            foreach (PageGuideElement element in EPiServer.Configuration.Settings.Instance.Parent.PageGuides)
            {
                var settings = new PageGuideSettings();
                PageReference pr;
                // A destination id that PageReference cannot parse drops the whole entry, so no
                // configured guide is stored without a destination.
                if (PageReference.TryParse(element.DestinationPageId, out pr))
                {
                    settings.DestinationPageId = pr;
                }
                else
                {
                    continue;
                }
                settings.Title = element.Title;
                settings.PageTypeName = element.PageTypeName;
                settings.Name = element.Name;
                foreach (PagePropertyElement property in element.VisibleProperties)
                {
                    settings.Properties.Add(property.PropertyName);
                }

                // The indexer replaces rather than adds, so configuration wins over a plugin of
                // the same name, and repeated calls update entries instead of failing on
                // duplicates.
                _guides[settings.Name] = settings;
            }

            // Returns a new list, so callers can change it without touching the dictionary.
            return _guides.Values.ToList();
        }

        /// <summary>
        /// Tries to load pagemode settings based on name.
        /// </summary>
        /// <param name="guideName">Name of the preset.</param>
        /// <param name="settings">Instance of PageGuideSettings to be retrieved.</param>
        /// <returns>true if settings are found, false if not.</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool TryLoad(string guideName, out PageGuideSettings settings)
        {
            // Merges the configuration guides first, as ListGuides does.
            ListGuides();
            // The default string comparer makes names match case-sensitively; settings is null
            // when this returns false.
            return _guides.TryGetValue(guideName, out settings);
        }
    }
}
