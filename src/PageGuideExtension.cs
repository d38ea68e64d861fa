/*
 * Defines the values a plugin guide supplies; GuideList creates each subclass marked with
 * PageGuideAttribute and copies these values into settings keyed by Name.
 */
using EPiServer.PlugIn;
using System.Collections.Generic;
using EPiServer.Core;

namespace EPiServer.Research
{
    public abstract class PageGuideExtension
    {
        public abstract string Name { get; }

        public abstract string Title { get; }

        public abstract string PageTypeName { get; }

        public abstract PageReference DestinationPage { get; }

        public abstract List<string> Properties { get; }
    }
}
