using System;

namespace GooglePlayGames
{
    /// <summary>
    /// Contains various versions of the plugin.
    /// </summary>
    public class PluginVersion 
    {
        /// <summary>
        /// Integer version number of the plugin. Used in comparing versions.
        /// </summary>
        public const int VersionInt = 2306;

        /// <summary>
        /// String human readable name of this version of the plugin. Logged during initialization.
        /// </summary>
        public const string VersionString = "0.9.02";

        /// <summary>
        /// Minimum GmsCore version that this plugin will work with.
        /// </summary>
        public const long MinGmsCoreVersionCode = 4452000;
    }
}
