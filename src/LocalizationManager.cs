using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Security.Permissions;
using System.Configuration;
using System.Configuration.Provider;

using Telerik.Localization;
using Telerik.Localization.Resources;
using Telerik.Localization.Configuration;


namespace Telerik.Localization
{
	/// <summary>
	/// Provides access to the Telerik Localization features. This is the entry class used by clients.
	/// </summary>
	/// <example>
	/// <code>
	/// [C#]
	/// [ASPX page]
	/// &lt;div id="HelloWorld">
	///     &lt;asp:Literal runat="server" id="Message"/>
	/// &lt;/div>
	/// 
	/// [Code-behind]
	/// using Telerik.Localization;
	///  
	/// protected void Page_Load(object sender, EventArgs e)
	/// {
	///     ILocalizedItem helloWorld = Telerik.Localization.LocalizationManager.Providers
	///             ["LocalizationProvider"].GetItem(new Guid("7D9C3A96-25F9-4bc6-A964-A8EE57ED7B27"), CultureInfo.CurrentUICulture);
	///     this.Message.Text = helloWorld.GetValue("message");
	/// }
	/// [/code]
	/// Following are Web.config settings of the 'HelloWorld' library.<br></br>
	/// First we have settings of the 'Localization' module, specifying various module level settings.<br></br>
	/// We set the PersistenceMode attribute to 'VirtualPath', and the application will treat the path of the resource as an individual one.<br></br>
	/// <code>
	/// [xml]
	/// &lt;configSections>
	///     &lt;section name="telerik/localization" type="Telerik.Localization.Configuration.SectionHandler"/>
	/// &lt;/configSections>
	/// &lt;telerik>
	///     &lt;localization persistenceMode="VirtualPath" 
	///                   allowSpecificCultures="True"
	///                   defaultCulture="en" 
	///                   cultures="en, SiteA[us], SiteB[en-US]"
	///                   autoSetClientLanguage="true"
	///                   defaultProvider="LocalizationProvider">
	/// 
	///         &lt;providers>
	///             &lt;add name="LocalizationProvider" type="Telerik.Localization.Data.SqlClient.LocalizationProvider" applicationName="SampleApp" connectionStringName="connection"/>
	///         &lt;/providers>
	///     &lt;/localization>
	/// &lt;/telerik>
	///     </code>
	/// The attribute value '<i>VirtualPath</i>' is set and the value of the 'name' attribute<br></br>
	///  in the add element, within the providers section is the 'applicationName'.<br></br>
	/// If we set the PersistenceMode to 'DomainName', then the 'applicationName' value will be optional.<br></br>
	/// <br></br>
	/// We have also set other attributes:<br></br>
	/// <i>defaultCulture</i> - Speificies who is the default culture of the application.<br></br>
	/// <i>cultures</i> - All avaible cultures that are exposed, separated by a common - 'en', 'SiteA[us]', 'SiteB[en-US]'.<br></br>
	/// As shown above we have also specified 3 cultures with different Ids in the web.config.<br></br>
	/// We have used two types of symbols for the culture keys in the configuration:<br></br>
	/// '<b>[</b>' (left sqare bracket) - means that the following value up to ']' will be the name of the culture that have been specified in the keys.<br></br>
	/// For example - the expression 'SiteA[<b>en-US</b>]' means that the name of the culture with a key 'SiteA' will be <b>'en-US'</b>.<br></br>
	/// '<b>:</b>' (colon) - means that whatever is the name of the culture specified in the key, the expression after the symbol ':' - will represent the culture itself.<br></br>
	/// For example - the expression 'SiteA<b>:en-US</b>' means that the culture with a key 'SiteA' will also have a <b>name 'SiteA'</b>.<br></br>
	/// 
	/// <i>autoSetClientLanguage</i> - Specifies if the language of the user agent sets the current culture.<br></br>
	/// <i>defaultProvider</i> - The name of the localization provider (nested in the 'providers' element) that will be in use within the application.<br></br>
	/// </example>
	public class LocalizationManager : ManagerBase<LocalizationProvider>
	{
		#region Static properties ------------------------- 

		/// <summary>
		/// Shared (static) constructor.
		/// </summary>
		static LocalizationManager()
		{

			// Creating one instance runs provider setup and OnInitialized, which fill
			// defaultCulture and cultures before any static member is read.
			new LocalizationManager();
		}

		/// <summary>
		/// Creates a new instance of the LocalizationManager class.
		/// </summary>
		public LocalizationManager()
			: base()
		{
		}

		/// <summary>
		/// Creates a new instance of the LocalizationManager class.
		/// </summary>
		public LocalizationManager(string providerName): base(providerName)
		{
		}

        ///<summary> Determines whether the current culture is a default culture of the site</summary>
        public static bool IsDefaultCulture
        {
            get
            {
                CultureInfo current;
               
                if (ConfigHelper.Handler.AllowSpecificCultures)
                {
                    // With specific cultures allowed, "en-US" and "en" count as different
                    // cultures.
                    current = System.Globalization.CultureInfo.CurrentUICulture;
                }
                else
                {
                    // Otherwise "en-US" is reduced to "en" before comparing, so it matches a
                    // default of "en".
                    current = GetNeutralCulture(System.Globalization.CultureInfo.CurrentUICulture);
                }

                return defaultCulture.Equals(current);
            }
        }

		/// <summary>
		/// Gets the persistence mode which provider will use to look for resources.
		/// </summary>
		public static PersistenceMode PersistenceMode
		{
			get 
			{
				return ConfigHelper.Handler.PersistenceMode;
			}
		}

		/// <summary>
		/// Gets a value of Culture that should be applied if content for the
		/// requested culture is not available.
		/// </summary>
		public static CultureInfo DefaultCulture
		{
			get 
			{
				return defaultCulture;
			}
		}

		/// <summary>
		/// Gets all available cultures for the site.
		/// </summary>
		public static IDictionary<string, CultureInfo> Cultures
		{
			get 
			{
				return cultures;
			}
		}

		/// <summary>
		/// Gets an attribute specifing if the CurrentCulture should be set according to the browser's language preferences.
		/// </summary>
		public static bool AutoSetClientLanguage
		{
			get
			{
				return ConfigHelper.Handler.AutoSetClientLanguage;
			}
		}

		/// <summary>
		/// Gets an attribute specifing if the culture used for rendering site content should be specific
		/// for the request (en-Us, fr-FR, etc.) or should only be its 2-letter ISO code (en, fr, etc.).
		/// </summary>
		public static bool AllowSpecificCultures
		{
			get
			{
				return ConfigHelper.Handler.AllowSpecificCultures;
			}
		}


		/// <summary>
		/// Gets the localization providers.
		/// </summary>
		public static IDictionary<string, LocalizationProvider> Providers
		{
			get
			{
				// Lazily built and not locked; two first requests may each build a set, and the
				// last one stored wins.
				if (providers == null)
				{
					providers = new LocalizationManager().GetProviders();
				}
				return providers;
			}
		}

		/// <summary>
		/// Holds a value of the cultureMappings, which represents a key -> culture mapping.
		/// </summary>
		private static IDictionary<string, string> CultureMappings
		{
			get
			{
				// Stays null when no mappings are configured, so the check re-runs on each access;
				// HasMapping relies on this null.
				if (cultureMappings == null && ConfigHelper.Handler.CultureMappings.Count > 0)
				{
					IDictionary<string, string> mappings = new Dictionary<string, string>();

					IDictionary<string, string> keys = new Dictionary<string, string>();

					foreach (Telerik.Localization.Configuration.CultureMappingElement element in ConfigHelper.Handler.CultureMappings)
					{
						// Keys are stored lower-case; a duplicate key throws ArgumentException
						// here.
						mappings.Add(element.Key.ToLower(), element.Culture);
						// When several keys map to one culture, only the first key becomes that
						// culture's reverse mapping.
						if (!keys.Keys.Contains(element.Culture.ToLower()))
						{
							keys.Add(element.Culture.ToLower(),element.Key);
						}
					}
					// Stored only when complete, the reverse map first, so a concurrent first
					// request never sees them half built.
					mappingKeys = keys;
					cultureMappings = mappings;
				}
				return cultureMappings;
			}

		}

		/// <summary>
		/// Gets the culture name mapped to a specific key.
		/// </summary>
		/// <param name="key">The key.</param>
		public static string GetMappingCultureName(string key)
		{
			string cultureName;
			// Mappings apply only in DomainName or DomainExtension mode; in any other mode the key
			// is returned unchanged.
			if (HasMapping && CultureMappings.TryGetValue(key.ToLower(), out cultureName))
			{
				return cultureName;
			}
			return key;
		} 

		/// <summary>
		/// Gets the mapping key for a culture name provided.
		/// </summary>
		/// <param name="cultureName">The name of the culture.</param>
		public static string GetMappingKey(string cultureName)
		{
			string key;
			// Reads mappingKeys directly; it is filled only as a side effect of CultureMappings,
			// which HasMapping reads first.
			if (HasMapping && mappingKeys.TryGetValue(cultureName.ToLower(), out key))
			{
				return key;
			}
			return cultureName;
		}

		/// <summary>
		/// Tries to get the CultureInfo object related to a specific mapping key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="culture">The CultureInfo object related to the passed key.</param>
		public static bool TryGetCulture(string key, out CultureInfo culture)
		{
			string cultureName = GetMappingCultureName(key);
			// Cultures is keyed in lower case, so "SiteA" and "sitea" find the same entry.
			return Cultures.TryGetValue(cultureName.ToLower(), out culture);
		}

        /// <summary>
        /// Tries to get the culture information by its LCID.
        /// </summary>
        /// <param name="cultureID">represents culture's LCID</param>
        /// <param name="culture">represents out parameter for setting the result of searching for culture's information</param>
        /// <returns>a bollean value indicating whether the culture's information is found or not</returns>
        public static bool TryGetCulture(int cultureID, out CultureInfo culture)
        {
            culture = null;

            // Linear scan; the first culture with that LCID wins, and null is returned when none
            // matches.
            foreach (CultureInfo cult in Cultures.Values)
            {
                if (cultureID == cult.LCID)
                {
                    culture = cult;
                    break;
                }
            }

            return culture != null;
            
        }

		/// <summary>
		/// Tells us if there are mapping settings in the web.config section or not.
		/// </summary>
		internal static bool HasMapping
		{
			get
			{
				// Evaluating CultureMappings here also fills mappingKeys the first time.
				return (PersistenceMode == PersistenceMode.DomainName || PersistenceMode == PersistenceMode.DomainExtension) && CultureMappings != null;
			}
		}

		#endregion

		#region Public Methods ------------------------- 

        /// <summary>
        /// Gets a <see cref="Telerik.Localization.ILocalizedItem"/> for the current UI culture.
        /// If a item for the current UI culture does not exist, the item for the default culture will then be created.
        /// </summary>
        /// <param name="id">The ID of the item.</param>
        /// <returns>Item in particular <see cref="Telerik.Localization.ILocalizedItem"/> language.</returns>
        public ILocalizedItem GetLocal(Guid id)
        {
            return GetLocal(id, System.Globalization.CultureInfo.CurrentUICulture);
        }


        /// <summary>
        /// Gets a <see cref="Telerik.Localization.ILocalizedItem"/> for the specific culture.
        /// If a localized item for the specified culture does not exist, the item for the default culture will then be created.
        /// </summary>
        /// <param name="id">The ID of the item.</param>
        /// <returns>Item in particular <see cref="Telerik.Localization.ILocalizedItem"/> language.</returns>
        public ILocalizedItem GetLocal(Guid id, CultureInfo culture)
        {
            if (id == Guid.Empty)
            {
                // An empty Guid is treated as a missing id.
                throw new ArgumentNullException("id");
            }
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            // Under neutral-only rendering "fr-FR" becomes "fr" before the lookup.
            culture = GetCulture(culture);
            ILocalizedItem item = GetItem(id, culture);

            if (item == null)
            {
                // Lookup order: requested culture, then its neutral parent, then the default
                // culture, then a new unsaved item in the requested culture.
                if (!culture.IsNeutralCulture)
                {
                    item = GetItem(id, GetNeutralCulture(culture));
                }

                // Skips a second lookup when the requested culture already is the default.
                if (item == null && !culture.Equals(DefaultCulture))
                {
                    item = GetItem(id, DefaultCulture);
                }

                if (item == null)
                {
                    // The created item is not persisted; the caller must call SaveItem to store
                    // it.
                    item = CreateItem(id, culture);
                }
            }

            return item;
        }


		/// <summary>
		/// Given a source item instance, its content is copied into a target item.
		/// </summary>
		/// <param name="source">The source item from which to copy data.</param>
		/// <param name="target">The target item in which to copy data.</param>
		public static void CopyValues(ILocalizedItem source, ILocalizedItem target)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			// A single static lock serialises all copies, but does not stop other code changing
			// either item meanwhile.
			lock (syncRoot)
			{
				for (int i = 0; i < source.Data.Count; i++)
				{
					ILocalizedData data = (ILocalizedData)source.Data[i];
					// Existing keys in the target are overwritten; keys only in the target are
					// left as they are.
					target.SetValue(data.Key, data.Value);
				}
			}	
		}

		/// <summary>
		/// Creates a new localized item entry, without persisting it to the data source. 
		/// Use the LocalizedItem.SetValue() method to set the values of the 
		/// localized data, and use Localization.SaveItem() to persist the 
		/// item to the data source.
		/// </summary>
		/// <param name="id">The ID of the item.</param>
		/// <returns>
		/// Returns a <see cref="Telerik.Localization.ILocalizedItem"/> object that represents the
		/// newly created item.
		/// </returns>
		public ILocalizedItem CreateItem(Guid id)
		{
			return Provider.CreateItem(id);
		}

		/// <summary>
		/// Creates a new localized item entry, without persisting it to the data source. 
		/// Use the LocalizedItem.SetValue() method to set the values of the 
		/// localized data, and use Localization.SaveItem() to persist the 
		/// item to the data source.
		/// </summary>
		/// <param name="id">The ID of the item.</param>
		/// <param name="culture">The culture of the item.</param>
		/// <returns>
		/// Returns a <see cref="Telerik.Localization.ILocalizedItem"/> object that represents the
		/// newly created entry.
		/// </returns>
		public ILocalizedItem CreateItem(Guid id, CultureInfo culture)
		{
			return Provider.CreateItem(id, culture);
		}

		/// <summary>
		/// Saves any changes made to the properties of a <see cref="Telerik.Localization.ILocalizedItem"/>
		/// object, thereby persisting the item to the datasource.
		/// If the item is from a non neutral culture at the same time the matching
		/// item (to the same id) of the neutral culture will also be saved to avoid
		/// inconsistencies.
		/// </summary>
		/// <param name="item">The item that needs to be saved.</param>
		public void SaveItem(ILocalizedItem item)
		{
			// The item is saved first, so a failure in the neutral step below leaves the specific
			// item already stored.
			Provider.SaveItem(item);

			if (!item.Culture.IsNeutralCulture)
			{
				CultureInfo neutralCulture = GetNeutralCulture(item.Culture);
				ILocalizedItem neutralItem = GetItem(item.ItemID, neutralCulture);
				// An existing neutral item is never overwritten; one is created from this item's
				// values only when missing.
				if (neutralItem == null)
				{
					neutralItem = CreateItem(item.ItemID, neutralCulture);
					CopyValues(item, neutralItem);
					// The recursion ends because the neutral item is neutral; an invariant culture
					// item also stops here.
					SaveItem(neutralItem);
				}
			}
		}

		/// <summary>
		/// Removes a localized item to the provided id from the data source.
		/// Will delete the matching items of all existing cultures.
		/// </summary>
		/// <param name="id">The unique identifier of the item that needs to be deleted.</param>
		public void DeleteItem(Guid id)
		{
			Provider.DeleteItem(id);
		}

		/// <summary>
		/// Removes a localized item with the provided id and culture from the data source.
		/// </summary>
		/// <param name="id">The unique identifier of the deleted item.</param>
		/// <param name="culture">The culture of the item.</param>
		public void DeleteItem(Guid id, CultureInfo culture)
		{
			Provider.DeleteItem(id, culture);
		}

		/// <summary>
		/// Removes a localized item with the provided id and culture from the data source.
		/// </summary>
		/// <param name="item">The <see cref="Telerik.Localization.ILocalizedItem"/> that needs to be deleted.</param>
		public void DeleteItem(ILocalizedItem item)
		{
			Provider.DeleteItem(item);
		}

		/// <summary>
		/// Returns a localized item with the specified id and in the specified culture.
		/// </summary>
		/// <param name="id">The unique identifier of the returned item.</param>
		/// <param name="culture">The culture of the item that needs to be returned.</param>
		/// <returns>
		/// A <see cref="Telerik.Localization.ILocalizedItem"/> object containing the properties
		/// for the requested item in the request culture. If no item for the
		/// specified culture is found, a null reference/> is returned.
		/// </returns>
		public ILocalizedItem GetItem(Guid id, CultureInfo culture)
		{
			return Provider.GetItem(id, culture);
		}

		/// <summary>
		/// Returns all localized items with the current culture in the datasource.
		/// </summary>
		/// <returns>
		/// A list of localized items with the current culture in the datasource.
		/// </returns>
		public IList GetItems()
		{
			return Provider.GetItems();
		}

		/// <summary>
		/// Returns all localized items with the provided id in the datasource.
		/// </summary>
		/// <param name="id">The ID of the localized item.</param>
		/// <returns>
		/// A list of localized items with the provided ID in the datasource.
		/// </returns>
		public IList GetItems(Guid id)
		{
			return Provider.GetItems(id);
		}

		#endregion

		#region helper methods ------------------------- 

        /// <summary>
        /// Returns the appriopriate CultureInfo instance, depending on whether the
        /// rendering mode is set to specific cultures or not.
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        private CultureInfo GetCulture(CultureInfo culture)
		{
			if (ConfigHelper.Handler.AllowSpecificCultures)
				return culture;
			else
				return LocalizationManager.GetNeutralCulture(culture);
		}

		/// <summary>
		/// Returns the neutral culture to a given if the culture provided has a specific one.
		/// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
		public static CultureInfo GetNeutralCulture(CultureInfo culture)
		{
			// Neutral and invariant cultures are returned as they are.
			if (culture.IsNeutralCulture || culture.Equals(CultureInfo.InvariantCulture))
				return culture;
			else
			{
				CultureInfo neutralCulture = culture.Parent;
				// Walks up parents until a neutral culture, stopping at the invariant culture,
				// whose parent is itself. For "zh-Hant-TW" it passes "zh-Hant" and stops at the
				// first neutral ancestor.
				while (!neutralCulture.IsNeutralCulture && neutralCulture.Parent != neutralCulture)
					neutralCulture = neutralCulture.Parent;

				return neutralCulture;
			}
		}

		#endregion

		#region Protected members --------------------------
		
		/// <summary>
		/// The name of the default provider.
		/// </summary>
		public override string DefaultProvider
		{
			get
			{
				return ConfigHelper.Handler.DefaultProvider;
			}
		}

		/// <summary>
		/// Gets the provider settings from the configuration section.
		/// </summary>
		protected override ProviderSettingsCollection ProvidersSettings
		{
			get
			{
				return ConfigHelper.Handler.Providers;
			}
		}

		/// <summary>
		/// Gets the name of the current module.
		/// </summary>
		public override string ModuleName
		{
			get
			{
				return "Localization";
			}
		}

		/// <summary>
		/// Called after all the providers are initialized.
		/// Useful for loading configuration data and internal state that depends
		/// on the providers.
		/// </summary>
		protected override void OnInitialized()
		{
			//
			// Load the default culture settings from config
			//
			string configValue = ConfigHelper.Handler.DefaultCulture;
			// Throws CultureNotFoundException for an unknown name, which stops manager
			// initialisation.
			defaultCulture = CultureInfo.GetCultureInfo(configValue);

			//
			// Load the available cultures from config
			//
			configValue = ConfigHelper.Handler.Cultures.ToLower();
			cultures = new Dictionary<string, CultureInfo>();
			// The default culture always comes first and is therefore first in the language bar.
			cultures.Add(defaultCulture.Name.ToLower(), defaultCulture);

            if (!String.IsNullOrEmpty(configValue))
            {
                foreach (string configCulture in configValue.Split(','))
                {
                    string culture = configCulture.Trim();
                    // Blank entries and duplicates, including the default culture, are skipped.
                    if (culture.Length > 0 && !cultures.Keys.Contains(culture))
                    {
                        CultureInfo cultureInfo = CultureInfo.GetCultureInfo(culture);
                        if (!ConfigHelper.Handler.AllowSpecificCultures && !cultureInfo.IsNeutralCulture)
                        {
                            // Under neutral-only rendering "en-us" is stored under its own key but
                            // maps to "en", so two keys can hold the same culture.
                            cultureInfo = LocalizationManager.GetNeutralCulture(cultureInfo);
                        }
                        cultures.Add(culture, cultureInfo);
                    }
                }
            }
		}

		#endregion

		/// <summary>
		/// IDictionary holding mapping key and culture name pairs.
		/// </summary>
		private static IDictionary<string, string> cultureMappings;
		
		/// <summary>
		/// IDictionary holding culture name and mapping key pairs.
		/// </summary>
		private static IDictionary<string, string> mappingKeys;

		/// <summary>
		/// Holds localization providers for the application.
		/// </summary>
		private static IDictionary<string, LocalizationProvider> providers;
		
		/// <summary>
		/// Object for syncronization.
		/// </summary>
		private static object syncRoot = new object();


		/// <summary>
		/// The default culture
		/// </summary>
		private static CultureInfo defaultCulture;
		
		/// <summary>
		/// Availalbe cultures.
		/// </summary>
		private static IDictionary<string, CultureInfo> cultures;
	}
}
