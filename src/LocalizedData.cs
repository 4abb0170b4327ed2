namespace Telerik.Localization
{
	/// <summary>
	/// A key/value pair of a localized item.
	/// </summary>
	public class LocalizedData : ILocalizedData
	{
		/// <summary>
		/// Creates a new key/value pair owned by the given item.
		/// </summary>
		public LocalizedData(ILocalizedItem parent, string key, string value)
		{
			this.parent = parent;
			this.key = key;
			this.value = value;
		}

		/// <summary>
		/// Gets or sets the key that identifies the data.
		/// </summary>
		public string Key
		{
			get
			{
				return this.key;
			}
			set
			{
				this.key = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the data.
		/// </summary>
		public string Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// Gets the item that owns the data.
		/// </summary>
		public ILocalizedItem Parent
		{
			get
			{
				return this.parent;
			}
		}

		private ILocalizedItem parent;

		private string key;

		private string value;
	}
}
