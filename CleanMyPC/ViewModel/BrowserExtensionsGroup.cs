using System.Collections.Generic;

namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// A browser and its extensions, one branch of the Extensions screen's tree.
    /// </summary>
    public class BrowserExtensionsGroup
    {
        public BrowserExtensionsGroup(string name, List<BrowserExtensionItem> extensions)
        {
            Name = name;
            Extensions = extensions;
        }

        public string Name { get; private set; }

        public List<BrowserExtensionItem> Extensions { get; private set; }
    }
}
