using System;
using System.Globalization;

namespace Telerik.Localization.WebControls
{
    /// <summary>
    /// Provides data for the LanguageChanged event of the language bar.
    /// </summary>
    public class LanguageChangedEventArgs : EventArgs
    {
        #region Constructor
        /// <summary>
        /// Initialize a new instance of the <see cref="Telerik.Localization.WebControls.LanguageChangedEventArgs"/>
        /// class using the specified parameters.
        /// </summary>
        /// <param name="culture">The culture information for the content that should be rendered.</param>
        public LanguageChangedEventArgs(CultureInfo culture)
            : this(culture, string.Empty)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Telerik.Localization.WebControls.LanguageChangedEventArgs"/>
        /// class.
        /// </summary>
        /// <param name="culture">The culture information for the content that should be rendered.</param>
        /// <param name="commandName">The command name of the event.</param>
        public LanguageChangedEventArgs(CultureInfo culture, string commandName)
        {
            // Neither argument is checked; a null culture reaches the handlers as it is.
            this.culture = culture;
            // Stored but not exposed by any member here.
            this.commandName = commandName;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the value of the culture that was selected in the language bar.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                return this.culture;
            }
        }
        #endregion

        /// <summary>
        /// Variable containing the culture information for the current request
        /// </summary>
        private CultureInfo culture;

        /// <summary>
        /// Variable containing the command name of the event.
        /// </summary>
        private string commandName;
    }
}
