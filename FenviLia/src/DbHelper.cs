/*
 * Runs the SQL behind the database settings store: it checks that both tables exist, drops them,
 * creates them from the Sql resource script, and reads or rewrites the settings of one section.
 * Each method wraps its work in an ExecuteCommandDelegate lambda and passes it to
 * Utils.ExecuteCommand with a connection string; the lambda sets the command text and parameters
 * on the command it receives. A section is the row keyed by type name, context and application
 * name, and settings rows point to it through the section id column.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace FenviLia
{
	/// <summary>
	/// Callback shape handed to Utils.ExecuteCommand: it gets the command to fill in and run, plus
	/// an object array.
	/// </summary>
	internal delegate void ExecuteCommandDelegate(SqlCommand command, params object[] objects);
}

namespace FenviLia.Providers.DbSettings
{
	class DbHelper
	{
		public static bool SettingsDataBaseExists(string connection)
		{
			var exists = false;
			// The lambda captures exists, so it stays false unless Utils.ExecuteCommand invokes
			// the delegate before returning.
			var act = new ExecuteCommandDelegate((cmd, objs) =>
					{
					cmd.CommandText = DbConstants.CheckTablesExistense;
				
					using (var reader = cmd.ExecuteReader())
					{
					reader.Read();
					// The first row needs non-DBNull values in both the SectionsTable and
					// SettingsTable columns for true; if either is DBNull the result is false.
					exists = ((reader["SectionsTable"] != System.DBNull.Value) && 
					(reader["SettingsTable"] != System.DBNull.Value));
					}
				
					});

			Utils.ExecuteCommand(connection, false, act, new object[]{});

			return exists;
		}

		public static void ResetSettings(string connection)
		{
			var act = new ExecuteCommandDelegate((cmd,objs)=>
					{
					// Settings is dropped before Sections because Settings rows refer to Sections
					// through the section id column.
					cmd.CommandText = string.Format(@"DROP TABLE {0}
									DROP TABLE {1}", 
									DbConstants.Settings.TableName, DbConstants.Sections.TableName);

					cmd.ExecuteNonQuery();
					});

			Utils.ExecuteCommand(connection, false, act, new object[]{});
		}

		public static void CreateTable(string connection)
		{

			var act = new ExecuteCommandDelegate((cmd, objs)=>
					{
					cmd.CommandText = Sql.CreateDbSql;
					cmd.CommandType = CommandType.Text;

					cmd.ExecuteNonQuery();
					});

			Utils.ExecuteCommand(connection, false, act, new object[]{});
		}

		public static SettingsCollection GetSettingsCollection(string appName, string context, string typeName, string connection)
		{
			var collection = new SettingsCollection(typeName, context);

			var act = new ExecuteCommandDelegate((cmd, objs)=>
					{
					// Table and column names come from DbConstants through string.Format, while
					// the three filter values go through typed parameters.
					string get_query = @"SELECT Settings.{0} Name, Settings.{1} as Value
					FROM {2} Settings LEFT JOIN {3} Sections 
					ON Sections.{4} = Settings.{5}
					WHERE 
					Sections.{6} = @TypeName AND
					Sections.{7} = @Context AND
					Sections.{8} = @ApplicationName";

					get_query = string.Format(get_query, DbConstants.Settings.NameColumn, DbConstants.Settings.ValueColumn,
						DbConstants.Settings.TableName, DbConstants.Sections.TableName,
						DbConstants.Sections.IdColumn, DbConstants.Settings.SectionIdColumn,
						DbConstants.Sections.TypeNameColumn, DbConstants.Sections.ContextColumn,
						DbConstants.Sections.ApplicationNameColumn);

					cmd.CommandText = get_query;


					cmd.Parameters.Add(new SqlParameter("@TypeName", SqlDbType.NVarChar)).Value =
						typeName;

					cmd.Parameters.Add(new SqlParameter("@Context", SqlDbType.NVarChar)).Value =
						context;

					cmd.Parameters.Add(new SqlParameter("@ApplicationName", SqlDbType.NVarChar)).Value =
						appName;

					using (var reader = cmd.ExecuteReader())
					{
					while (reader.Read())
					{
				
					// A NULL Value is read as an empty string, and a repeated Name makes
					// collection.Add throw SettingsException.
					var val = reader["Value"] != System.DBNull.Value ? (string) reader["Value"] : string.Empty;
							collection.Add((string) reader["Name"], val);

						
					}
					}
					});

			Utils.ExecuteCommand(connection, false, act, new object[]{false});

			return collection;

		}

		public static void SaveSettingsCollection(SettingsCollection settings, string appName, string connection, bool useTrasaction)
		{
			var act = new ExecuteCommandDelegate((cmd, objs)=>
					{
					// 1. Удаляем Старые Значения
					cmd.CommandText = string.Format(@"
									DELETE FROM {4} WHERE {5} = (SELECT {6} FROM {0}
									WHERE 
									{1} = @Context AND 
									{2} = @TypeName AND
									{3} = @ApplicationName
									)
									DELETE FROM {0} WHERE 
									{1} = @Context AND 
									{2} = @TypeName AND
									{3} = @ApplicationName",
									DbConstants.Sections.TableName,
									DbConstants.Sections.ContextColumn,
									DbConstants.Sections.TypeNameColumn,
									DbConstants.Sections.ApplicationNameColumn, 
									DbConstants.Settings.TableName,
									DbConstants.Settings.SectionIdColumn,
									DbConstants.Sections.IdColumn);

					cmd.Parameters.Add(new SqlParameter("@Context", SqlDbType.NVarChar)).Value =
						settings.ContextName;

					cmd.Parameters.Add(new SqlParameter("@TypeName", SqlDbType.NVarChar)).Value =
						settings.TypeName;

					cmd.Parameters.Add(new SqlParameter("@ApplicationName", SqlDbType.NVarChar)).Value =
						appName;

					cmd.ExecuteNonQuery();
					// 2. Добавляем Новые Секцию
					cmd.CommandText = string.Format(@"INSERT INTO {0}({1}, {2}, {3})  VALUES(@Context, @TypeName, @ApplicationName) SELECT @@IDENTITY",
					DbConstants.Sections.TableName,
					DbConstants.Sections.ContextColumn,
					DbConstants.Sections.TypeNameColumn,
					DbConstants.Sections.ApplicationNameColumn);

					cmd.Parameters["@Context"].Value = settings.ContextName;

					cmd.Parameters["@TypeName"].Value = settings.TypeName;

					cmd.Parameters["@ApplicationName"].Value = appName;
				
					// @@IDENTITY comes back as a numeric value, so Convert.ToInt32 turns it into
					// the new section id that every settings row below uses.
					var insertedId = System.Convert.ToInt32(cmd.ExecuteScalar());

					// The insert below uses different parameter names, so the parameters from step
					// 1 are removed before the three new ones are added.
					cmd.Parameters.Clear();

					// 3. Добавляем Все Занчения

					cmd.CommandText = string.Format(@"INSERT INTO {0}({1}, {2}, {3}) VALUES(@SectionId, @Name, @Value)",
						DbConstants.Settings.TableName,
						DbConstants.Settings.SectionIdColumn,
						DbConstants.Settings.NameColumn,
						DbConstants.Settings.ValueColumn);

					cmd.Parameters.Add(new SqlParameter("@SectionId", SqlDbType.Int));
					cmd.Parameters.Add(new SqlParameter("@Name", SqlDbType.NVarChar));
					cmd.Parameters.Add(new SqlParameter("@Value", SqlDbType.NVarChar));

					// The parameters are created once and only their values change for each
					// setting, so three settings mean three inserts. An empty collection leaves
					// the new section with no rows.
					foreach (var setting in settings)
					{
					cmd.Parameters["@SectionId"].Value = insertedId;
					cmd.Parameters["@Name"].Value = setting.Name;
					cmd.Parameters["@Value"].Value = setting.Value;

					cmd.ExecuteNonQuery();
					}
					});

			// useTrasaction is passed through unchanged, while the other methods here always pass
			// false.
			Utils.ExecuteCommand(connection, useTrasaction, act, new object[]{});

		}
	}
}
