using System;

namespace Telerik.Localization
{
	/// <summary>
	/// Description attribute whose text is looked up in the assembly's message resources.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class WebSysDescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		/// <summary>
		/// Creates a new instance of the attribute.
		/// </summary>
		/// <param name="description">The resource key of the description.</param>
		internal WebSysDescriptionAttribute(string description) : base(description)
		{
		}
		/// <summary>
		/// Gets the description read from the resources.
		/// </summary>
		public override string Description
		{
			get
			{
				// The lookup runs once; later reads return the stored result.
				if (!this.replaced)
				{
					this.replaced = true;
					// If the resource key is missing, GetString returns null and the description
					// becomes null.
					this.DescriptionValue = Telerik.Localization.Resources.Messages.ResourceManager.GetString(base.Description);
				}
				return base.Description;
			}
		}
		/// <summary>
		/// Type Identifier
		/// </summary>
		public override object TypeId
		{
			get
			{
				// Reported as DescriptionAttribute so it replaces, not adds to, a plain
				// description on the same member.
				return typeof(System.ComponentModel.DescriptionAttribute);
			}
		}
		private bool replaced = false;
	}
}
