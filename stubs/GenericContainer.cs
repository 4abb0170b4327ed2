// Stand-in for the hosting CMS's GenericContainer<T>: the members that the language controls call.
using System;
using System.Web.UI;

namespace Telerik.Cms.Web.UI
{
	/// <summary>
	/// Naming container that a control instantiates its templates in.
	/// </summary>
	public class GenericContainer<T> : Control, INamingContainer where T : Control
	{
		/// <summary>
		/// Creates a new container for the given owner.
		/// </summary>
		public GenericContainer(T owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Returns the child control with the given ID; throws when there is none of that type.
		/// </summary>
		public TControl FindRequiredControl<TControl>(string id) where TControl : Control
		{
			TControl control = this.FindControl(id) as TControl;
			if (control == null)
				throw new InvalidOperationException(String.Format("The template of {0} must hold a {1} with ID \"{2}\".", this.owner.GetType().Name, typeof(TControl).Name, id));
			return control;
		}

		private T owner;
	}
}
