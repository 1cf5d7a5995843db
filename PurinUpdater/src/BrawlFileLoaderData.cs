using System.Resources;

namespace PurinUpdater
{
    /// <summary>
    /// The bundled texture-pattern animations: a byte-array resource for each animation name.
    /// </summary>
    internal class BrawlFileLoaderData
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("PurinUpdater.BrawlFileLoaderData", typeof(BrawlFileLoaderData).Assembly);
                return resourceManager;
            }
        }
    }
}
