/*
 * Lets the configuration system read culture mapping entries: it creates an empty
 * CultureMappingElement for each entry and identifies every element by its Key attribute.
 */
using System.Configuration;

namespace Telerik.Localization.Configuration
{
	/// <summary>
	/// Represents a CultureMapping elements collection.
	/// </summary>
	public class CultureMappingElementCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new CultureMappingElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((CultureMappingElement)element).Key;
		}
	}
}
