using System.Configuration;

namespace Telerik.Localization.Configuration
{
	/// <summary>
	/// Represents a localization configuration section, responsible for the
	/// localization behavior within an application.
	/// </summary>
	public class SectionHandler : ConfigurationSection
	{
		public SectionHandler()
		{
			
		}

		#region ConfigSection properties  // --------------------------------

		/// <summary>
		/// Gets or sets an attribute specifing which PersistenceMode to be applied.<br></br>
		/// </summary>
		[ConfigurationProperty("persistenceMode")]
		public PersistenceMode PersistenceMode
		{
			get
			{
				// No default is declared, so an absent attribute yields the enum's zero value.
				return (PersistenceMode)this["persistenceMode"];
			}
			set
			{
				this["persistenceMode"] = value;
			}
		}

		/// <summary>
		/// If set to <b></b>true</b></br>, web content will be rendered in the selected culture. Otherwise
		/// - in the neutral culture.<br></br>
		/// Default value is 'False'.
		/// 
		/// </summary>
		[ConfigurationProperty("allowSpecificCultures", DefaultValue="False", IsRequired=false)]
		public bool AllowSpecificCultures
		{
			get
			{
				// Decides whether content keeps the requested specific culture or is reduced to
				// its neutral parent.
				return (bool)this["allowSpecificCultures"];
			}
			set
			{
				this["allowSpecificCultures"] = value;
			}
		}

		/// <summary>
		/// Gets or sets an attribute specifing the Culture that should be applied if content for the
		/// requested culture is not available.<br></br>
		/// Default value is 'en'.
		/// 
		/// </summary>
		[ConfigurationProperty("defaultCulture", DefaultValue="en", IsRequired=false)]
		public string DefaultCulture
		{
			get
			{
				// Must be a name CultureInfo.GetCultureInfo accepts, or manager initialisation
				// throws.
				return (string)this["defaultCulture"];
			}
			set
			{
				this["defaultCulture"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a comma - separated list of culture definitions that will be available for exposure.<br></br>
		/// Default value is 'en'.
		/// 
		/// </summary>
		[ConfigurationProperty("cultures", DefaultValue="en", IsRequired=false)]
		public string Cultures
		{
			get
			{
				// Parsed by the manager as a comma-separated list; the default culture is always
				// added as well, so an empty list still yields one culture.
				return (string)this["cultures"];
			}
			set
			{
				this["cultures"] = value;
			}
		}


		/// <summary>
		/// Gets or sets an attribute specifing if the CurrentCulture should be set according to the browser's language preferences.<br></br>
		/// If this attribute is false, the value of the 'defaultCulture' attribute will be applied.<br></br>
		/// Default value is 'true'.
		/// 
		/// </summary>
		[ConfigurationProperty("autoSetClientLanguage", DefaultValue = true, IsRequired = false)]
		public bool AutoSetClientLanguage
		{
			get
			{
				return (bool)this["autoSetClientLanguage"];
			}
			set
			{
				this["autoSetClientLanguage"] = value;
			}
		}

		/// <summary>
		/// Gets or sets an attribute specifing which localization providers will be used..<br></br>
		/// 
		/// </summary>
		[ConfigurationProperty("defaultProvider"), StringValidator()]
		public string DefaultProvider
		{
			get
			{
				// Must name an entry in Providers; the language bar throws
				// InvalidOperationException when it does not.
				return (string)this["defaultProvider"];
			}
			set
			{
				this["defaultProvider"] = value;
			}
		}

		/// <summary>
		/// Gets a collection of all ProviderSettings objects.<br></br>
		/// The ProviderSettingsCollection represents the list of providers that are applicable<br></br>
		/// to features which contain provider properties.
		/// </summary>
		[ConfigurationProperty("providers")]
		public ProviderSettingsCollection Providers
		{
			get
			{
				return (ProviderSettingsCollection)this["providers"];
			}
		}

		/// <summary>
		/// Gets a collection of CultureMapping key -> culture elements.<br></br>
		/// <br></br>
		/// </summary>
		[ConfigurationProperty("cultureMappings", IsRequired = false)]
		public CultureMappingElementCollection CultureMappings
		{
			get
			{
				return (CultureMappingElementCollection)this["cultureMappings"];
			}
		}

		#endregion
	}
}
