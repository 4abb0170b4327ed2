/*
 * Runs LocalizationManager and its configured SQL provider against a SQLite file created from the
 * shipped schema script. The Database fixture rebuilds the file once for the "Database"
 * collection, so every test there shares it, and each test works on new Guid ids so that the rows
 * of one test do not affect another. The tests cover saving and replacing items, the neutral and
 * default fallback of GetLocal, deleting items, reading items by culture or id, and the
 * application-scoped and global variables.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Telerik.Localization;
using Xunit;

namespace Telerik.Localization.Tests
{
	/// <summary>
	/// Creates the tables of the SQL provider in a new SQLite file from the shipped schema script.
	/// </summary>
	public class Database
	{
		public Database()
		{
			ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["LocalizationDb"];
			// Deleting the file first means the schema script always runs on an empty database.
			File.Delete("localization-tests.db");
			using (DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection())
			{
				connection.ConnectionString = settings.ConnectionString;
				connection.Open();
				DbCommand command = connection.CreateCommand();
				command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "SqlClient", "Schema.sql"));
				command.ExecuteNonQuery();
			}
		}
	}

	/// <summary>
	/// xUnit creates the Database fixture once for every class in this collection and does not run
	/// those classes in parallel.
	/// </summary>
	[CollectionDefinition("Database")]
	public class DatabaseCollection : ICollectionFixture<Database>
	{
	}

	[Collection("Database")]
	public class ProviderTests
	{
		/// <summary>
		/// xUnit creates a new class instance per test, so each test gets its own manager.
		/// </summary>
		private readonly LocalizationManager manager = new LocalizationManager();

		private ILocalizedItem Save(Guid id, string culture, string message)
		{
			ILocalizedItem item = this.manager.CreateItem(id, new CultureInfo(culture));
			item.SetValue("message", message);
			this.manager.SaveItem(item);
			return item;
		}

		[Fact]
		public void SaveItemStoresTheNeutralCopyOnlyWhenMissing()
		{
			Guid id = Guid.NewGuid();
			ILocalizedItem item = this.Save(id, "fr-FR", "Bonjour");
			item.SetValue("title", "Accueil");
			item.SetValue("message", "Salut");
			this.manager.SaveItem(item);

			// The second save replaced the "fr-FR" item with both keys, but the neutral "fr" copy
			// kept its first message and never got "title".
			Assert.Equal("Salut", this.manager.GetItem(id, new CultureInfo("fr-FR")).GetValue("message"));
			ILocalizedItem neutral = this.manager.GetItem(id, new CultureInfo("fr"));
			Assert.Equal("Bonjour", neutral.GetValue("message"));
			Assert.Null(neutral.GetValue("title"));

			// Saving replaces what was stored for that id and culture.
			ILocalizedItem replacement = this.manager.CreateItem(id, new CultureInfo("fr-FR"));
			replacement.SetValue("title", "Titre");
			this.manager.SaveItem(replacement);
			ILocalizedItem stored = this.manager.GetItem(id, new CultureInfo("fr-FR"));
			// The replacement held only "title", so the earlier "message" row is gone.
			Assert.Equal(new[] { "title" }, stored.Data.Cast<ILocalizedData>().Select(d => d.Key).ToArray());
			// Data read back belongs to the item that holds it.
			Assert.Same(stored, ((ILocalizedData)stored.Data[0]).Parent);
		}

		[Fact]
		public void GetLocalFallsBackToTheNeutralThenTheDefaultCulture()
		{
			Guid id = Guid.NewGuid();
			this.Save(id, "en", "Hello");
			this.Save(id, "fr", "Bonjour");

			// "fr-CA" finds nothing and falls back to the neutral "fr", while "de-AT" and "de"
			// have no rows, so the default "en" is used.
			Assert.Equal("Bonjour", this.manager.GetLocal(id, new CultureInfo("fr-CA")).GetValue("message"));
			Assert.Equal("Hello", this.manager.GetLocal(id, new CultureInfo("de-AT")).GetValue("message"));

			// With no row in any culture, GetLocal returns an empty item in the neutral culture
			// and stores nothing.
			ILocalizedItem created = this.manager.GetLocal(Guid.NewGuid(), new CultureInfo("de-AT"));
			Assert.Equal("de", created.Culture.Name);
			Assert.Empty(created.Data);
			Assert.Null(this.manager.GetItem(created.ItemID, created.Culture));

			Assert.Throws<ArgumentNullException>(() => this.manager.GetLocal(Guid.Empty));
		}

		[Fact]
		public void DeleteItemRemovesOneOrEveryCulture()
		{
			Guid id = Guid.NewGuid();
			this.Save(id, "en", "Hello");
			this.Save(id, "de", "Hallo");
			ILocalizedItem fr = this.Save(id, "fr", "Bonjour");

			this.manager.DeleteItem(id, new CultureInfo("de"));
			Assert.Null(this.manager.GetItem(id, new CultureInfo("de")));
			this.manager.DeleteItem(fr);
			// Deleting by item removes only that item's culture; deleting by id alone then clears
			// the rest.
			Assert.Equal(new[] { "en" }, this.manager.GetItems(id).Cast<ILocalizedItem>().Select(i => i.Culture.Name).ToArray());
			this.manager.DeleteItem(id);
			Assert.Empty(this.manager.GetItems(id));
		}

		[Fact]
		public void GetItemsReadsTheCurrentUICultureOrOneIdInEveryCulture()
		{
			Guid first = Guid.NewGuid(), second = Guid.NewGuid();
			this.Save(first, "de", "Hallo");
			this.Save(first, "en", "Hello");
			this.Save(second, "de", "Tschüss");

			CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
			try
			{
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
				string[] messages = this.manager.GetItems().Cast<ILocalizedItem>()
					.Where(i => i.ItemID == first || i.ItemID == second).Select(i => i.GetValue("message")).OrderBy(m => m).ToArray();
				Assert.Equal(new[] { "Hallo", "Tschüss" }, messages);
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = saved;
			}
			Assert.Equal(new[] { "de", "en" }, this.manager.GetItems(first).Cast<ILocalizedItem>().Select(i => i.Culture.Name).OrderBy(n => n).ToArray());
		}

		[Fact]
		public void VariablesAreKeptPerApplicationOrGlobally()
		{
			LocalizationProvider provider = this.manager.Provider;
			Assert.Equal("Tests", provider.Application);
			Assert.Null(provider.GetVariable("version"));

			provider.SetVariable("version", "1");
			// The second set replaces the first, and the global set is stored apart from it under
			// the empty application name.
			provider.SetVariable("version", "2");
			provider.SetVariable("version", "global", true);

			Assert.Equal("2", provider.GetVariable("version"));
			Assert.Equal("2", provider.GetVariable("version", false));
			Assert.Equal("global", provider.GetVariable("version", true));
		}
	}
}
