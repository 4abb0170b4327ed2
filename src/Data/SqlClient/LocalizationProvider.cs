/*
 * Stores localized items, their key/value data and named variables in database tables through
 * ADO.NET's provider-independent factory classes. Initialize must run first, since it sets the
 * application name, connection string and factory that every other method relies on. Each public
 * call opens its own connection, and each write runs delete-then-insert inside one transaction, so
 * saving replaces what was stored. Every row is scoped by application: CreateCommand adds an @app
 * parameter holding this application unless the caller supplies one, as the variable methods do
 * for global variables.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Provider;
using System.Data.Common;
using System.Globalization;

namespace Telerik.Localization.Data.SqlClient
{
	/// <summary>
	/// Localization provider that keeps items and variables in a database reached through ADO.NET.
	/// The tables are created by Schema.sql, shipped beside this provider.
	/// </summary>
	/// <remarks>
	/// Attributes: <i>applicationName</i> scopes items and variables; <i>connectionStringName</i>
	/// names an entry of &lt;connectionStrings>, whose providerName gives the ADO.NET provider
	/// (System.Data.SqlClient when empty).
	/// </remarks>
	public class LocalizationProvider : Telerik.Localization.LocalizationProvider
	{
		/// <summary>
		/// Reads the provider's attributes from the configuration.
		/// </summary>
		public override void Initialize(string name, NameValueCollection config)
		{
			// ProviderBase.Initialize records the provider name and rejects a null config, so the
			// indexer reads below never get a null collection.
			base.Initialize(name, config);

			// A missing attribute gives the empty name, which VariableApplication also uses for
			// global variables, so such a provider's own variables and the global ones are the
			// same rows.
			this.applicationName = config["applicationName"] ?? String.Empty;
			// A missing connectionStringName looks up the entry named "", so it reaches the
			// exception below unless such an entry exists.
			ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[config["connectionStringName"] ?? String.Empty];
			if (settings == null)
				throw new ProviderException("The connection string \"" + config["connectionStringName"] + "\" is not configured.");

			this.connectionString = settings.ConnectionString;
			// The factory is resolved once here; GetFactory throws when the invariant name is not
			// registered.
			this.factory = DbProviderFactories.GetFactory(String.IsNullOrEmpty(settings.ProviderName) ? "System.Data.SqlClient" : settings.ProviderName);
		}

		/// <summary>
		/// Gets the name of the application that scopes the items and variables.
		/// </summary>
		public override string Application
		{
			get
			{
				return this.applicationName;
			}
		}

		#region Variables

		public override string GetVariable(string name)
		{
			return this.GetVariable(name, false);
		}

		public override string GetVariable(string name, bool global)
		{
			using (DbConnection connection = this.OpenConnection())
			using (DbCommand command = this.CreateCommand(connection, "SELECT Value FROM LocalizationVariables WHERE Application = @app AND Name = @name",
				"@app", this.VariableApplication(global), "@name", name))
			{
				// ExecuteScalar gives null when no row matches and DBNull for a NULL Value; "as
				// string" turns both into null.
				return command.ExecuteScalar() as string;
			}
		}

		public override void SetVariable(string name, string value)
		{
			this.SetVariable(name, value, false);
		}

		public override void SetVariable(string name, string value, bool global)
		{
			// The same pairs serve both statements; because @app is given here, CreateCommand does
			// not replace it with the application name, which lets global variables use the empty
			// name.
			object[] parameters = new object[] { "@app", this.VariableApplication(global), "@name", name, "@value", value };
			using (DbConnection connection = this.OpenConnection())
			using (DbTransaction transaction = connection.BeginTransaction())
			{
				// Deleting first turns the insert into a replace, so setting "version" to "1" and
				// then "2" leaves one row holding "2"; both steps commit together or not at all.
				this.Execute(transaction, "DELETE FROM LocalizationVariables WHERE Application = @app AND Name = @name", parameters);
				this.Execute(transaction, "INSERT INTO LocalizationVariables (Application, Name, Value) VALUES (@app, @name, @value)", parameters);
				transaction.Commit();
			}
		}

		#endregion

		#region Items

		public override ILocalizedItem CreateItem(Guid id)
		{
			// Nothing is read or stored here; the item starts empty in the current UI culture.
			return this.CreateItem(id, CultureInfo.CurrentUICulture);
		}

		public override ILocalizedItem CreateItem(Guid id, CultureInfo culture)
		{
			return new LocalizedItem(id, culture);
		}

		public override void SaveItem(ILocalizedItem item)
		{
			// No @app pair is given, so CreateCommand adds this application. Ids are stored as
			// Guid.ToString() text and parsed back with new Guid in ReadItems.
			object[] parameters = new object[] { "@id", item.ItemID.ToString(), "@culture", item.Culture.Name };
			using (DbConnection connection = this.OpenConnection())
			using (DbTransaction transaction = connection.BeginTransaction())
			{
				// Clearing the old rows first means keys no longer on the item disappear from the
				// store.
				this.Delete(transaction, "ItemID = @id AND Culture = @culture", parameters);
				this.Execute(transaction, "INSERT INTO LocalizedItems (Application, ItemID, Culture) VALUES (@app, @id, @culture)", parameters);
				foreach (ILocalizedData data in item.Data)
				{
					// Each pair gets its own command; a null value becomes DBNull in AddParameter.
					this.Execute(transaction, "INSERT INTO LocalizedData (Application, ItemID, Culture, DataKey, DataValue) VALUES (@app, @id, @culture, @key, @value)",
						"@id", item.ItemID.ToString(), "@culture", item.Culture.Name, "@key", data.Key, "@value", data.Value);
				}
				transaction.Commit();
			}
		}

		public override void DeleteItem(Guid id)
		{
			// Without a culture the filter matches the item in every culture.
			this.Delete("ItemID = @id", "@id", id.ToString());
		}

		public override void DeleteItem(Guid id, CultureInfo culture)
		{
			this.Delete("ItemID = @id AND Culture = @culture", "@id", id.ToString(), "@culture", culture.Name);
		}

		public override void DeleteItem(ILocalizedItem item)
		{
			this.DeleteItem(item.ItemID, item.Culture);
		}

		public override ILocalizedItem GetItem(Guid id, CultureInfo culture)
		{
			// The "i." prefix is needed because ReadItems joins two tables with the same column
			// names.
			IList items = this.ReadItems("i.ItemID = @id AND i.Culture = @culture", "@id", id.ToString(), "@culture", culture.Name);
			return items.Count == 0 ? null : (ILocalizedItem)items[0];
		}

		public override IList GetItems()
		{
			// The culture name must match exactly: under "de-DE" rows stored as "de" are not
			// returned.
			return this.ReadItems("i.Culture = @culture", "@culture", CultureInfo.CurrentUICulture.Name);
		}

		public override IList GetItems(Guid id)
		{
			return this.ReadItems("i.ItemID = @id", "@id", id.ToString());
		}

		#endregion

		#region Data access

		/// <summary>
		/// Reads this application's items that match the filter, with their data.
		/// </summary>
		private IList ReadItems(string filter, params object[] parameters)
		{
			// The LEFT JOIN keeps items with no data, giving one row whose DataKey is NULL.
			// Sorting by id and culture puts all rows of one item next to each other, so a new
			// LocalizedItem starts whenever the pair changes. For example, rows (A, fr, message),
			// (A, fr, title), (A, fr-FR, message) give two items.
			ArrayList items = new ArrayList();
			using (DbConnection connection = this.OpenConnection())
			using (DbCommand command = this.CreateCommand(connection,
				"SELECT i.ItemID, i.Culture, d.DataKey, d.DataValue FROM LocalizedItems i " +
				"LEFT JOIN LocalizedData d ON d.Application = i.Application AND d.ItemID = i.ItemID AND d.Culture = i.Culture " +
				"WHERE i.Application = @app AND " + filter + " ORDER BY i.ItemID, i.Culture", parameters))
			using (DbDataReader reader = command.ExecuteReader())
			{
				LocalizedItem item = null;
				while (reader.Read())
				{
					Guid id = new Guid(reader.GetString(0));
					string culture = reader.GetString(1);
					if (item == null || item.ItemID != id || item.Culture.Name != culture)
					{
						item = new LocalizedItem(id, CultureInfo.GetCultureInfo(culture));
						items.Add(item);
					}
					// A NULL key comes only from an item with no data, which is then returned with
					// an empty Data list.
					if (!reader.IsDBNull(2))
						item.SetValue(reader.GetString(2), reader.IsDBNull(3) ? null : reader.GetString(3));
				}
			}
			return items;
		}

		/// <summary>
		/// Deletes this application's items that match the filter, with their data.
		/// </summary>
		private void Delete(string filter, params object[] parameters)
		{
			// The data rows and item rows are removed in one transaction of their own.
			using (DbConnection connection = this.OpenConnection())
			using (DbTransaction transaction = connection.BeginTransaction())
			{
				this.Delete(transaction, filter, parameters);
				transaction.Commit();
			}
		}

		private void Delete(DbTransaction transaction, string filter, params object[] parameters)
		{
			// Data rows go first. The filter is appended unaliased to both tables, so it may name
			// only columns they share, such as ItemID and Culture.
			this.Execute(transaction, "DELETE FROM LocalizedData WHERE Application = @app AND " + filter, parameters);
			this.Execute(transaction, "DELETE FROM LocalizedItems WHERE Application = @app AND " + filter, parameters);
		}

		private void Execute(DbTransaction transaction, string sql, params object[] parameters)
		{
			using (DbCommand command = this.CreateCommand(transaction.Connection, sql, parameters))
			{
				// Providers such as SqlClient reject a command on a connection with a pending
				// transaction unless its Transaction is set.
				command.Transaction = transaction;
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Creates a command with the given name/value pairs as parameters; @app is this application
		/// unless the pairs give it.
		/// </summary>
		private DbCommand CreateCommand(DbConnection connection, string sql, params object[] parameters)
		{
			DbCommand command = connection.CreateCommand();
			command.CommandText = sql;
			// The values are read as name/value pairs, so an odd count throws at parameters[i +
			// 1].
			for (int i = 0; i < parameters.Length; i += 2)
			{
				this.AddParameter(command, (string)parameters[i], parameters[i + 1]);
			}
			// @app is checked by name after the caller's pairs, so an @app given by the caller
			// always wins.
			if (!command.Parameters.Contains("@app"))
				this.AddParameter(command, "@app", this.applicationName);
			return command;
		}

		private void AddParameter(DbCommand command, string name, object value)
		{
			DbParameter parameter = command.CreateParameter();
			parameter.ParameterName = name;
			// A null Value would leave the parameter without a value; DBNull sends SQL NULL.
			parameter.Value = value ?? DBNull.Value;
			command.Parameters.Add(parameter);
		}

		private DbConnection OpenConnection()
		{
			// Each call gets a new open connection that the caller must dispose.
			DbConnection connection = this.factory.CreateConnection();
			connection.ConnectionString = this.connectionString;
			connection.Open();
			return connection;
		}

		/// <summary>
		/// Global variables are kept under an empty application name.
		/// </summary>
		private string VariableApplication(bool global)
		{
			return global ? String.Empty : this.applicationName;
		}

		#endregion

		/// <summary>
		/// applicationName, connectionString and factory are set only by Initialize.
		/// </summary>
		private string applicationName;

		private string connectionString;

		private DbProviderFactory factory;
	}
}
