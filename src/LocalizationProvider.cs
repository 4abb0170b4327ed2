using System;
using System.Globalization;
using System.Collections;
using System.Configuration.Provider;

using Telerik.Localization;

namespace Telerik.Localization
{
	/// <summary>
	/// Abstract provider class that handles data layer concerns for our
	/// ASP.NET configuration management.
	/// </summary>
	public abstract class LocalizationProvider: ProviderBase
	{
		/// <summary>
		/// The name of the application the user is logged into. Gets the application name for the 
		/// current provider instance.
		/// </summary>
		public abstract string Application { get;	}
		

		/// <summary>
		/// Gets a variable value based on its name
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public abstract string GetVariable(string name);

		/// <summary>
		/// Gets a variable value based on its name and the application
        /// If the argument is true, it will ignore the provider application and get the value of the global variable
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public abstract string GetVariable(string name, bool global);

		/// <summary>
		/// Sets a variable value based on its name
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public abstract void SetVariable(string name, string value);

        /// <summary>
        /// Sets a variable value based on its name and the application
        /// If the argument global is true, it will ignore the provider application and set the value of the global variable
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public abstract void SetVariable(string name, string value, bool global);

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
		public abstract ILocalizedItem CreateItem(Guid id);
			
		/// <summary>
		/// Creates a new localized item entry, without persisting it to the data source. 
		/// Use the <see cref="Telerik.Localization.ILocalizedItem"/> method to set the values of the 
		/// localized data, and use Localization.SaveItem() to persist the 
		/// item to the data source.
		/// </summary>
		/// <param name="id">The ID of the item.</param>
		/// <param name="culture">The culture information of the item.</param>
		/// <returns>
		/// Returns a <see cref="Telerik.Localization.ILocalizedItem"/> object that represents the
		/// newly created entry.
		/// </returns>
		public abstract ILocalizedItem CreateItem(Guid id, CultureInfo culture);

		/// <summary>
		/// Saves any changes made to the properties of a <see cref="Telerik.Localization.ILocalizedItem"/>
		/// object, thereby persisting the item to the datasource.
		/// If the item is from a non neutral culture at the same time the matching
		/// item (to the same id) of the neutral culture will also be saved to avoid
		/// inconsistencies.
		/// </summary>
		/// <param name="item">The item that needs to be saved.</param>
		public abstract void SaveItem(ILocalizedItem item);


		/// <summary>
		/// Removes a <see cref="Telerik.Localization.ILocalizedItem"/> to the provided id from the data source.
		/// Will delete the matching items of all existing cultures.
		/// </summary>
		/// <param name="id">The unique identifier of the item that needs to be deleted.</param>
		public abstract void DeleteItem(Guid id);

		/// <summary>
		/// Removes a <see cref="Telerik.Localization.ILocalizedItem"/> with the provided id and culture from the data source.
		/// </summary>
		/// <param name="id">The unique identifier of the deleted item.</param>
		/// <param name="culture">The culture of the item.</param>
		public abstract void DeleteItem(Guid id, CultureInfo culture);

        /// <summary>
        /// Removes a <see cref="Telerik.Localization.ILocalizedItem"/> with the provided id and culture from the data source.
		/// </summary>
		/// <param name="item">The <see cref="Telerik.Localization.ILocalizedItem"/> that needs to be deleted.</param>
        public abstract void DeleteItem(ILocalizedItem item);

		/// <summary>
		/// Returns a localized item with the specified id and in the specified culture.
		/// </summary>
		/// <param name="id">The unique identifier of the item that need to be returned.</param>
		/// <param name="culture">The culture of the item that needs to be returned.</param>
		/// <returns>
		/// A <see cref="Telerik.Localization.ILocalizedItem"/> object containing the properties
		/// for the requested item in the request culture. If no entry for the
		/// specified culture is found, a null reference is returned.
		/// </returns>
		public abstract ILocalizedItem GetItem(Guid id, CultureInfo culture);

		/// <summary>
		/// Returns all localized items for the current culture in the datasource.
		/// </summary>
		/// <returns>
		/// A list of localized items for the current culture in the datasource.
		/// </returns>
		public abstract IList GetItems();

		/// <summary>
		/// Returns all localized items with the provided id in the datasource.
		/// </summary>
		/// <param name="id">The ID of the localized items.</param>
		/// <returns>
		/// A list of localized items with the provided ID in the datasource.
		/// </returns>
		public abstract IList GetItems(Guid id);
	}
}
