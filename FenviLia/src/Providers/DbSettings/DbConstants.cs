/*
 * Table, column and constraint names for the SQL settings store, already bracket-quoted for direct
 * use in SQL text. Sections rows identify a type, context and application by Id. Settings rows
 * hold name/value pairs linked to a section through SectionId.
 */
using System.Data.SqlClient;

namespace FenviLia.Providers.DbSettings
{
    class DbConstants
    {
        #region Ctors

        public DbConstants() {
        }
        #endregion

        #region Sections

        internal class Sections
        {
            #region Constants

            public const string TableName = "[FenviLia_Sections]";

            public const string TypeNameColumn = "[TypeName]";

            public const string ContextColumn = "[Context]";

            public const string ApplicationNameColumn = "[ApplicationName]";

            public const string IdColumn = "[Id]";

            public const string PrimaryKey = "[Primary_FenviLia_Sections_Id]";
            #endregion
            #region Ctors
            public Sections() {
            }
            #endregion

        }
        #endregion

        #region Settings

        internal class Settings
        {
            #region Constants

            public const string TableName = "[FenviLia_Settings]";

            public const string NameColumn = "[Name]";

            public const string ValueColumn = "[Value]";

            public const string SectionIdColumn = "[SectionId]";

            public const string IdColumn = "[Id]";

            public const string ForeingKey = "[Fk_Settings_SectionId_Sections_Id]";
            #endregion
            #region Ctors
            public Settings() {
            }
            #endregion

        }
        #endregion

        /// <summary>
        /// Returns one row with two columns, each holding the table's object id or NULL when that
        /// table does not exist. The 'U' type limits the lookup to user tables.
        /// </summary>
        public static string CheckTablesExistense = string.Format(@"SELECT OBJECT_ID('{0}', 'U') SectionsTable
							,OBJECT_ID('{1}', 'U') SettingsTable", Sections.TableName, Settings.TableName);
    }
}
