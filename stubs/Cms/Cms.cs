// Stand-in for the CMS that hosts the plug-in, with only the types the plug-in uses;
// the CMS itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using EPiServer.Configuration.PageGuide;
using EPiServer.Core;
using EPiServer.Framework;
using EPiServer.PlugIn;

namespace EPiServer.Core
{
    public class PageReference
    {
        public PageReference(int id)
        {
            ID = id;
        }

        public int ID { get; }

        public static bool TryParse(string value, out PageReference reference)
        {
            reference = int.TryParse(value, out int id) ? new PageReference(id) : null;
            return reference != null;
        }
    }
}

namespace EPiServer.PlugIn
{
    public class PlugInAttribute : Attribute
    {
    }

    public class PlugInDescriptor
    {
        public Type PlugInType { get; set; }
    }

    public static class PlugInLocator
    {
        /// <summary>
        /// Finds every type of the application that carries the given attribute's own type.
        /// </summary>
        public static PlugInDescriptor[] Search(PlugInAttribute attribute)
        {
            return ApplicationTypes().Where(type => type.IsDefined(attribute.GetType(), false))
                .Select(type => new PlugInDescriptor { PlugInType = type }).ToArray();
        }

        /// <summary>
        /// The types of each assembly in the application's folder, as the CMS scans its bin folder.
        /// </summary>
        internal static IEnumerable<Type> ApplicationTypes()
        {
            foreach (string path in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.Load(AssemblyName.GetAssemblyName(path)).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(type => type != null).ToArray();
                }
                foreach (Type type in types)
                {
                    yield return type;
                }
            }
        }
    }
}

namespace EPiServer.Framework
{
    public class ModuleDependencyAttribute : Attribute
    {
        /// <summary>
        /// This stub discards the dependency argument, so it records no order between modules,
        /// unlike the CMS, where ModuleDependency names modules that must initialize before the
        /// marked one.
        /// </summary>
        public ModuleDependencyAttribute(Type dependency)
        {
        }
    }
}

namespace EPiServer.Framework.Initialization
{
    public interface IInitializableModule
    {
        void Initialize(InitializationEngine context);

        void Uninitialize(InitializationEngine context);

        void Preload(string[] parameters);
    }

    public class InitializationEngine
    {
        /// <summary>
        /// Starts the CMS's modules: each class of the application that carries [ModuleDependency].
        /// </summary>
        public void Start()
        {
            // This stub creates each module with its parameterless constructor and initializes it
            // in file and type order, never calling Uninitialize or Preload. The CMS engine
            // instead sorts modules so that their declared dependencies initialize first.
            foreach (Type type in PlugInLocator.ApplicationTypes().Where(type =>
                type.IsDefined(typeof(ModuleDependencyAttribute), false) && typeof(IInitializableModule).IsAssignableFrom(type)))
            {
                ((IInitializableModule)Activator.CreateInstance(type)).Initialize(this);
            }
        }
    }
}

namespace EPiServer.Web
{
    public class InitializationModule
    {
    }
}

namespace EPiServer.Cms.Shell.PageGuide
{
    public interface IPageGuideSettingsProvider
    {
        IList<PageGuideSettings> ListGuides();

        bool TryLoad(string guideName, out PageGuideSettings settings);
    }

    public class PageGuideSettings
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public string PageTypeName { get; set; }

        public PageReference DestinationPageId { get; set; }

        public List<string> Properties { get; } = new List<string>();
    }

    public static class PageGuideSettingsProvider
    {
        public static IPageGuideSettingsProvider Instance { get; set; }
    }
}

namespace EPiServer.Configuration
{
    public class Settings
    {
        public static Settings Instance { get; } = new Settings();

        /// <summary>
        /// The "site" section of the application's config file.
        /// </summary>
        public SiteSection Parent => (SiteSection)ConfigurationManager.GetSection("site");
    }

    public class SiteSection : ConfigurationSection
    {
        [ConfigurationProperty("pageGuides")]
        public ElementList<PageGuideElement> PageGuides => (ElementList<PageGuideElement>)this["pageGuides"];
    }
}

namespace EPiServer.Configuration.PageGuide
{
    /// <summary>
    /// A configured list, in the file's order; each element is its own key.
    /// </summary>
    public class ElementList<T> : ConfigurationElementCollection where T : ConfigurationElement, new()
    {
        protected override ConfigurationElement CreateNewElement() => new T();

        protected override object GetElementKey(ConfigurationElement element) => element;
    }

    public class PageGuideElement : ConfigurationElement
    {
        [ConfigurationProperty("name")]
        public string Name => (string)this["name"];

        [ConfigurationProperty("title")]
        public string Title => (string)this["title"];

        [ConfigurationProperty("pageTypeName")]
        public string PageTypeName => (string)this["pageTypeName"];

        [ConfigurationProperty("destinationPageId")]
        public string DestinationPageId => (string)this["destinationPageId"];

        [ConfigurationProperty("visibleProperties")]
        public ElementList<PagePropertyElement> VisibleProperties => (ElementList<PagePropertyElement>)this["visibleProperties"];
    }

    public class PagePropertyElement : ConfigurationElement
    {
        [ConfigurationProperty("propertyName")]
        public string PropertyName => (string)this["propertyName"];
    }
}
