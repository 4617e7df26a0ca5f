// Stand-in for IBatisNet.DataMapper's SqlMapper, which no registry serves: own code, written from this
// project's callers. It runs the statements of sqlmap.config through ADO.NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace IBatisNet.DataMapper
{
    /// <summary>
    /// Runs the mapped statements of one sqlmap.config: "#Name#" becomes a command parameter and
    /// "$Name$" puts the value's text in place, each read from the parameter object.
    /// </summary>
    public class SqlMapper
    {
        private delegate object Execution(DbCommand command, XElement statement);

        private readonly XElement config;
        private readonly Type connectionType;
        private readonly string connectionString;
        /// <summary>
        /// Open from BeginTransaction to CommitTransaction; every statement between them runs on it.
        /// Each thread has its own, as the one mapper serves every request.
        /// </summary>
        private readonly ThreadLocal<DbConnection> transactionConnection = new ThreadLocal<DbConnection>();
        private readonly ThreadLocal<DbTransaction> transaction = new ThreadLocal<DbTransaction>();

        public SqlMapper(XElement config)
        {
            this.config = config;
            XElement database = config.Element("database");
            connectionType = Type.GetType((string)database.Attribute("connectionType"), true);
            connectionString = (string)database.Attribute("connectionString");
        }

        public IList<T> QueryForList<T>(string statementName, object parameterObject)
        {
            List<T> list = new List<T>();
            Run(statementName, parameterObject, (command, statement) =>
            {
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add((T)MapRow(reader, statement));
                    }
                }
                return null;
            });
            return list;
        }

        public object QueryForObject(string statementName, object parameterObject)
        {
            return QueryForList<object>(statementName, parameterObject).FirstOrDefault();
        }

        public T QueryForObject<T>(string statementName, object parameterObject)
        {
            return (T)QueryForObject(statementName, parameterObject);
        }

        /// <summary>
        /// With a selectKey, returns the new key, converted to its resultClass and set on the
        /// parameter object; otherwise the first value that the statement selects, or null.
        /// </summary>
        public object Insert(string statementName, object parameterObject)
        {
            return Run(statementName, parameterObject, (command, statement) =>
            {
                XElement selectKey = statement.Element("selectKey");
                if (selectKey == null)
                {
                    return command.ExecuteScalar();
                }
                command.ExecuteNonQuery();
                command.Parameters.Clear();
                command.CommandText = selectKey.Value;
                object key = ConvertTo(command.ExecuteScalar(), ResultClass(selectKey));
                SetValue(parameterObject, (string)selectKey.Attribute("property"), key);
                return key;
            });
        }

        /// <summary>
        /// Returns the number of rows affected.
        /// </summary>
        public int Update(string statementName, object parameterObject)
        {
            return (int)Run(statementName, parameterObject, (command, statement) => command.ExecuteNonQuery());
        }

        public int Delete(string statementName, object parameterObject)
        {
            return Update(statementName, parameterObject);
        }

        public void BeginTransaction()
        {
            transactionConnection.Value = OpenConnection();
            transaction.Value = transactionConnection.Value.BeginTransaction();
        }

        public void CommitTransaction()
        {
            transaction.Value.Commit();
            transactionConnection.Value.Close();
            transaction.Value = null;
        }

        private object Run(string statementName, object parameterObject, Execution execution)
        {
            XElement statement = Find(statementName);
            DbConnection connection = transaction.Value == null ? OpenConnection() : transactionConnection.Value;
            try
            {
                using (DbCommand command = connection.CreateCommand())
                {
                    command.Transaction = transaction.Value;
                    IEnumerable<XElement> parameterMap = MapEntries((string)statement.Attribute("parameterMap"));
                    if (statement.Name == "procedure")
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.CommandText = statement.Value.Trim();
                        foreach (XElement map in parameterMap)
                        {
                            DbParameter parameter = command.CreateParameter();
                            parameter.ParameterName = (string)map.Attribute("column");
                            parameter.Direction = (ParameterDirection)Enum.Parse(typeof(ParameterDirection), (string)map.Attribute("direction") ?? "Input");
                            parameter.Value = GetValue(parameterObject, (string)map.Attribute("property")) ?? DBNull.Value;
                            command.Parameters.Add(parameter);
                        }
                    }
                    else
                    {
                        // This stub builds the SQL only from the statement's own text nodes, so
                        // every child element drops out. For selectKey this matches IBatisNet, but
                        // dynamic tags such as isNotNull are dropped too, whereas IBatisNet
                        // evaluates them into the text.
                        string text = string.Concat(statement.Nodes().OfType<XText>().Select(t => t.Value));
                        command.CommandText = Regex.Replace(text, @"([#$])(\w+)\1", match => Substitute(command, match, parameterObject));
                    }
                    object result = execution(command, statement);
                    foreach (XElement map in parameterMap.Where(m => ((string)m.Attribute("direction") ?? "Input") != "Input"))
                    {
                        object value = command.Parameters[(string)map.Attribute("column")].Value;
                        SetValue(parameterObject, (string)map.Attribute("property"), ConvertTo(value, Type.GetType((string)map.Attribute("type"), true)));
                    }
                    return result;
                }
            }
            finally
            {
                if (transaction.Value == null)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// "$Name$" gives the value's text; "#Name#" gives a command parameter, added once per name.
        /// </summary>
        private static string Substitute(DbCommand command, Match match, object parameterObject)
        {
            object value = GetValue(parameterObject, match.Groups[2].Value);
            if (match.Groups[1].Value == "$")
            {
                return Convert.ToString(value);
            }
            string name = "@" + match.Groups[2].Value;
            if (!command.Parameters.Contains(name))
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = name;
                parameter.Value = value ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return name;
        }

        private object MapRow(DbDataReader reader, XElement statement)
        {
            string resultMapId = (string)statement.Attribute("resultMap");
            if (resultMapId == null)
            {
                // Without a resultMap this stub returns only the first column, converted to
                // resultClass. For a resultClass that is a class, IBatisNet instead fills its
                // properties from the columns of the same name.
                return ConvertTo(reader.GetValue(0), ResultClass(statement));
            }
            object result = Activator.CreateInstance(Type.GetType((string)Find(resultMapId).Attribute("class"), true));
            foreach (XElement map in MapEntries(resultMapId))
            {
                SetValue(result, (string)map.Attribute("property"), reader[(string)map.Attribute("column")]);
            }
            return result;
        }

        /// <summary>
        /// The statement or map of that id; null for none.
        /// </summary>
        private XElement Find(string id)
        {
            return config.Elements().FirstOrDefault(e => id != null && (string)e.Attribute("id") == id);
        }

        /// <summary>
        /// The entries of a result or parameter map, then those of the map that it extends.
        /// </summary>
        private IEnumerable<XElement> MapEntries(string id)
        {
            for (XElement map = Find(id); map != null; map = Find((string)map.Attribute("extends")))
            {
                foreach (XElement entry in map.Elements())
                {
                    yield return entry;
                }
            }
        }

        private DbConnection OpenConnection()
        {
            DbConnection connection = (DbConnection)Activator.CreateInstance(connectionType);
            connection.ConnectionString = connectionString;
            connection.Open();
            return connection;
        }

        private static Type ResultClass(XElement element)
        {
            return Type.GetType((string)element.Attribute("resultClass") ?? "System.Object", true);
        }

        /// <summary>
        /// A Hashtable's key, the object itself when it is a single value, or else its property.
        /// </summary>
        private static object GetValue(object parameterObject, string name)
        {
            if (parameterObject is IDictionary)
            {
                return ((IDictionary)parameterObject)[name];
            }
            if (parameterObject == null || Type.GetTypeCode(parameterObject.GetType()) != TypeCode.Object)
            {
                return parameterObject;
            }
            return parameterObject.GetType().GetProperty(name).GetValue(parameterObject, null);
        }

        private static void SetValue(object target, string name, object value)
        {
            if (target is IDictionary)
            {
                ((IDictionary)target)[name] = value;
                return;
            }
            System.Reflection.PropertyInfo property = target.GetType().GetProperty(name);
            property.SetValue(target, ConvertTo(value, property.PropertyType), null);
        }

        /// <summary>
        /// DBNull gives null; Nullable types convert to their underlying type.
        /// </summary>
        private static object ConvertTo(object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                return null;
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            return target.IsInstanceOfType(value) ? value : Convert.ChangeType(value, target);
        }
    }
}
