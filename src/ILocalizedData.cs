namespace Telerik.Localization
{
	/// <summary>
	/// Provides the base interface for accessing and managing item entry 
	/// data.
	/// </summary>
	public interface ILocalizedData
	{
		/// <summary>
		/// Gets or sets the key that identifies the data.
		/// </summary>
		string Key { get; set; }
		/// <summary>
		/// Gets or sets the value of the data.
		/// </summary>
		string Value { get; set; }
		/// <summary>
		/// Gets the <see cref="Telerik.Localization.ILocalizedItem"/> object that owns the current instance.
		/// </summary>
		ILocalizedItem Parent { get;}
    }
}
