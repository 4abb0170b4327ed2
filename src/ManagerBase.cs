using System;
using System.Collections.Generic;
using System.Configuration;
using System.Configuration.Provider;
using System.Web.Configuration;

namespace Telerik.Localization
{
	/// <summary>
	/// Base class of the managers: creates the configured providers and picks the one in use.
	/// </summary>
	/// <typeparam name="T">The provider type of the module.</typeparam>
	public abstract class ManagerBase<T> where T : ProviderBase
	{
		/// <summary>
		/// Creates a manager that uses the default provider.
		/// </summary>
		protected ManagerBase()
			: this(null)
		{
		}

		/// <summary>
		/// Creates a manager that uses the named provider, or the default one when no name is given.
		/// </summary>
		/// <param name="providerName">The name of the provider.</param>
		protected ManagerBase(string providerName)
		{
			this.providers = new Dictionary<string, T>();
			foreach (ProviderSettings settings in this.ProvidersSettings)
			{
				this.providers.Add(settings.Name, (T)ProvidersHelper.InstantiateProvider(settings, typeof(T)));
			}

			// An unknown name leaves Provider null; the callers report it themselves.
			this.providers.TryGetValue(String.IsNullOrEmpty(providerName) ? this.DefaultProvider ?? String.Empty : providerName, out this.provider);
			this.OnInitialized();
		}

		/// <summary>
		/// Gets the name of the default provider.
		/// </summary>
		public abstract string DefaultProvider { get; }

		/// <summary>
		/// Gets the name of the module.
		/// </summary>
		public abstract string ModuleName { get; }

		/// <summary>
		/// Gets the provider settings from the configuration.
		/// </summary>
		protected abstract ProviderSettingsCollection ProvidersSettings { get; }

		/// <summary>
		/// Gets the provider in use.
		/// </summary>
		public T Provider
		{
			get
			{
				return this.provider;
			}
		}

		/// <summary>
		/// Returns every configured provider by name.
		/// </summary>
		public IDictionary<string, T> GetProviders()
		{
			return this.providers;
		}

		/// <summary>
		/// Called after all the providers are initialized.
		/// </summary>
		protected virtual void OnInitialized()
		{
		}

		private IDictionary<string, T> providers;

		private T provider;
	}
}
