using System;
using System.Collections;
using System.Globalization;

namespace Telerik.Localization
{
	/// <summary>
	/// A localized item: an id and a culture holding key/value data.
	/// </summary>
	public class LocalizedItem : ILocalizedItem
	{
		/// <summary>
		/// Creates a new item with no data.
		/// </summary>
		/// <param name="itemID">The identifier of the item.</param>
		/// <param name="culture">The culture of the item.</param>
		public LocalizedItem(Guid itemID, CultureInfo culture)
		{
			this.itemID = itemID;
			this.culture = culture;
		}

		/// <summary>
		/// Gets or sets the identifier of the item.
		/// </summary>
		public Guid ItemID
		{
			get
			{
				return this.itemID;
			}
			set
			{
				this.itemID = value;
			}
		}

		/// <summary>
		/// Gets or sets the culture of the item.
		/// </summary>
		public CultureInfo Culture
		{
			get
			{
				return this.culture;
			}
			set
			{
				this.culture = value;
			}
		}

		/// <summary>
		/// Gets the ILocalizedData objects of the item.
		/// </summary>
		public IList Data
		{
			get
			{
				return this.data;
			}
		}

		/// <summary>
		/// Gets the value of a key, or null when the item has no such key.
		/// </summary>
		/// <param name="key">The key of the data.</param>
		public string GetValue(string key)
		{
			ILocalizedData data = this.Find(key);
			return data == null ? null : data.Value;
		}

		/// <summary>
		/// Sets the value of a key, adding the key when the item does not have it.
		/// </summary>
		/// <param name="key">The key of the data.</param>
		/// <param name="value">The new value.</param>
		public void SetValue(string key, string value)
		{
			ILocalizedData data = this.Find(key);
			if (data == null)
				this.data.Add(new LocalizedData(this, key, value));
			else
				data.Value = value;
		}

		private ILocalizedData Find(string key)
		{
			foreach (ILocalizedData data in this.data)
			{
				if (data.Key == key)
					return data;
			}
			return null;
		}

		private Guid itemID;

		private CultureInfo culture;

		private ArrayList data = new ArrayList();
	}
}
