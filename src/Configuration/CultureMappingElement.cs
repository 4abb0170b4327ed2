using System.Configuration;

namespace Telerik.Localization.Configuration
{
	/// <summary>
	/// Represents a CultureMapping element of the CultureMappingElementCollection class.
	/// </summary>
	public class CultureMappingElement : ConfigurationElement
	{
		/// <summary>
		/// Holds a value of a culture mapping key.
		/// </summary>
		[ConfigurationProperty("key", IsRequired = true, DefaultValue = "", IsKey = true)]
		public string Key
		{
			// Part of the collection key, so two mappings with the same key in one collection are
			// rejected by the configuration system.
			get { return (string)this["key"]; }
		}


		/// <summary>
		/// Holds a value of the culture mapping.
		/// </summary>
		[ConfigurationProperty("culture", IsRequired = true, DefaultValue = "")]
		public string Culture
		{
			// Culture name the key stands for; the manager looks it up case-insensitively by
			// lowering it.
			get { return (string)this["culture"]; }
		}
	}
}
