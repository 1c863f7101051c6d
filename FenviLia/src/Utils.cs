/*
 * Reflection and data helpers used across the settings code: typed attribute lookup that ignores
 * inherited attributes, accessor and indexer checks on properties, an object's context name, and
 * running a SqlCommand on a new connection with an optional transaction.
 */
using System.Data.SqlClient;
using System.Reflection;

namespace FenviLia
{
    class Utils
    {
        /// <summary>
        /// Returns the first matching attribute declared directly on the member, or default(T) when
        /// there is none, which is null for attribute classes.
        /// </summary>
        internal static T GetAttribute<T>(ICustomAttributeProvider attributeProvider)
        {
            T []attributes = GetAttributes<T>(attributeProvider);
            return attributes.Length > 0 ? attributes[0] : default(T);
        }

        internal static T[] GetAttributes<T>(ICustomAttributeProvider attributeProvider) {
            // With inherit set to false, attributes on base classes or overridden members are not
            // seen.
            object[] rawAttributes = attributeProvider.GetCustomAttributes(typeof(T), false);
            T[] attributes = new T[rawAttributes.Length];
            for (int i = 0; i < rawAttributes.Length; i++)
                attributes[i] = (T)rawAttributes[i];

            return attributes;
        }

        /// <summary>
        /// Accessor visibility does not matter: a private getter counts as present because the
        /// second call includes non-public accessors.
        /// </summary>
        internal static bool HasGetter(PropertyInfo info) {
            if (info.GetGetMethod() == null && info.GetGetMethod(true) == null)
                return false;

            return true;
        }

        internal static bool HasSetter(PropertyInfo info) {
            if (info.GetSetMethod() == null && info.GetSetMethod(true) == null)
                return false;

            return true;
        }

        /// <summary>
        /// An indexer's getter takes parameters. This is called only after HasGetter succeeds,
        /// because with no getter the lookup would be null.
        /// </summary>
        internal static bool IsIndexer(PropertyInfo info) {
            MethodInfo getter = info.GetGetMethod() == null ? info.GetGetMethod(true) : info.GetGetMethod();
            if (getter.GetParameters().Length > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Objects that do not implement ISettingsContext all share the empty context.
        /// </summary>
        internal static string GetContextName(object obj)
        {
            if (obj is ISettingsContext)
                return (obj as ISettingsContext).ContextName;

            return string.Empty;
        }

        /// <summary>
        /// Opens a new connection for each call and passes the command and the extra arguments to
        /// procedure. With useTransaction, the procedure runs in one transaction that commits on
        /// success, and on any exception it rolls back and rethrows, so partial writes are undone.
        /// Without it, each statement takes effect as it runs.
        /// </summary>
        internal static void ExecuteCommand(string connection, bool useTransaction, ExecuteCommandDelegate procedure, params object[] objects)
        {
            using (SqlConnection cnn = new SqlConnection(connection))
            {
                cnn.Open();
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = cnn;
                    if (useTransaction)
                    {
                        using (SqlTransaction transaction = cnn.BeginTransaction())
                        {
                            try
                            {
                                cmd.Transaction = transaction;

                                procedure(cmd, objects);

                                transaction.Commit();
                            }
                            catch
                            {
                                transaction.Rollback();
                                throw;
                            }
                        }
                    }
                    else
                    {
                        procedure(cmd, objects);
                    }
                }
            }

        }
    }
}
