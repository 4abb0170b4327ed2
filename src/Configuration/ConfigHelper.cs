using System.Configuration;

namespace Telerik.Localization.Configuration
{
    /// <summary>
    /// Represents a helper class for the localization configuration.
    /// </summary>
    public class ConfigHelper
    {
        /// <summary>
        /// Returns an instance of the configuration section declared through the config file.
        /// </summary>
        public static SectionHandler Handler
        {
            get
            {
                // The section is read once, when the type is first touched; later edits to the
                // config file are not seen by this value, and it is null if no
                // "telerik/localization" section is declared.
                return handler;
            }
        }

        /// <summary>
        /// Variable responsible for the configuration section. Represents an instance of the SectionHandler class.
        /// </summary>
        private static SectionHandler handler = (SectionHandler)System.Configuration.ConfigurationManager.GetSection("telerik/localization");
    }
}
