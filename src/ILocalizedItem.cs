using System;
using System.Collections;
using System.Globalization;

namespace Telerik.Localization
{
	/// <summary>
	/// Provides the base implementation for accessing and managing localized item data 
	/// (in content, web service and other providers).
	/// </summary>
	public interface ILocalizedItem
	{
		/// <summary>
		/// Gets or sets the identifier  that identifies the item.
		/// </summary>
		Guid ItemID { get; set;	}

		/// <summary>
		/// Gets or sets the culture in the item.
		/// </summary>
		CultureInfo Culture { get; set; }

		/// <summary>
		/// Gets a collection of ILocalizedData objects, which are the key/value pairs that store the actual 
		/// item content.
		/// </summary>
		IList Data { get; }
			
		/// <summary>
		/// Gets the value of a data key/pair. A LocalizedItem can stores its actual value in a set of key/pair, 
		/// specific for that LocalizedItem.
		/// </summary>
		/// <param name="key">The name of the data in the data collection to retrieve.</param>
		string GetValue(string key);
		
		/// <summary>
		/// Sets the value of a data key/pair.
		/// </summary>
		/// <param name="key">The name of the data in the data collection to retrieve.</param>
		/// <param name="value">The new value to assign to the data.</param>
		void SetValue(string key, string value);

    }
}
