/*
 * Stand-in for the support library's text manager: looks texts up by key in the registered
 * resource managers. A key that none of them holds stands for itself.
 */
using System.Collections.Generic;
using System.Resources;

namespace Syrofen.Support.Support
{
    public class TextManager
    {
        private readonly List<ResourceManager> m_resourceManagers = new List<ResourceManager>();

        public static TextManager Current { get; } = new TextManager();

        public void RegisterResourceManager(ResourceManager resourceManager)
        {
            lock (m_resourceManagers)
            {
                if (!m_resourceManagers.Contains(resourceManager))
                {
                    m_resourceManagers.Add(resourceManager);
                }
            }
        }

        public string this[string key]
        {
            get
            {
                lock (m_resourceManagers)
                {
                    foreach (ResourceManager resourceManager in m_resourceManagers)
                    {
                        string text = resourceManager.GetString(key);
                        if (text != null)
                        {
                            return text;
                        }
                    }
                }
                return key;
            }
        }

        public string this[string key, params object[] args]
        {
            get { return string.Format(this[key], args); }
        }
    }
}
