// Stand-in for SQL Server, which these machines do not have: an Entity Framework 6 provider that
// keeps the program's database in a SQLite file through Mono.Data.Sqlite (Mono's own ADO.NET
// provider, registered by Mono under the invariant name Mono.Data.Sqlite). It covers only what EF
// calls for this program: reading a table with a filter and a limit, inserting a row and reading
// back its identity, updating and deleting by key, and creating the tables of a new database file.
// Every value goes into the SQL as a parameter.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;

namespace SqliteEntityFramework
{
    public class SqliteProviderServices : DbProviderServices
    {
        public const string InvariantName = "Mono.Data.Sqlite";

        public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

        /// <summary>
        /// Returns a fixed token whatever the connection, while SQL Server's provider derives its
        /// token from the server version.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "SQLite";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new SqliteProviderManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            DbCommand command = DbProviderFactories.GetFactory(InvariantName).CreateCommand();
            var generator = new SqlGenerator(command);

            foreach (var parameter in commandTree.Parameters)
                generator.AddParameter(parameter.Key, null);

            command.CommandText = generator.Generate(commandTree);
            return CreateCommandDefinition(command);
        }

        /// <summary>
        /// Only checks that the Data Source file exists and ignores commandTimeout, whereas SQL
        /// Server's provider asks the server whether the database exists.
        /// </summary>
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return File.Exists(DataSource(connection));
        }

        /// <summary>
        /// Creates only the tables, in the file SQLite opens, rather than a database on a server,
        /// and builds the script with no manifest token.
        /// </summary>
        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            connection.Open();
            try
            {
                DbCommand command = connection.CreateCommand();
                command.CommandText = DbCreateDatabaseScript(null, storeItemCollection);
                command.ExecuteNonQuery();
            }
            finally
            {
                connection.Close();
            }
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            var tables = storeItemCollection.GetItems<EntityContainer>()
                .SelectMany(c => c.BaseEntitySets.OfType<EntitySet>())
                .Select(CreateTable);
            return string.Join("\n", tables);
        }

        private static string CreateTable(EntitySet set)
        {
            var keys = set.ElementType.KeyProperties;
            bool identity = keys.Count == 1 && keys[0].StoreGeneratedPattern == StoreGeneratedPattern.Identity;

            var columns = set.ElementType.Properties.Select(p => identity && p == keys[0]
                ? Quote(p.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT"
                : Quote(p.Name) + " " + p.TypeUsage.EdmType.Name + (p.Nullable ? "" : " NOT NULL")).ToList();
            if (!identity)
                columns.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(k => Quote(k.Name))) + ")");

            return "CREATE TABLE " + Quote(set.Table ?? set.Name) + " (" + string.Join(", ", columns) + ");";
        }

        private static string DataSource(DbConnection connection)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connection.ConnectionString };
            return (string)builder["Data Source"];
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Turns EF's command trees into SQLite SQL. Each relational expression becomes a whole
        /// SELECT, nested as a subquery under the name that EF binds it to.
        /// </summary>
        private class SqlGenerator
        {
            private readonly DbCommand _command;
            private bool _dml;

            public SqlGenerator(DbCommand command)
            {
                _command = command;
            }

            public string AddParameter(string name, object value)
            {
                DbParameter parameter = _command.CreateParameter();
                parameter.ParameterName = name;
                parameter.Value = value ?? DBNull.Value;
                _command.Parameters.Add(parameter);
                return "@" + name;
            }

            public string Generate(DbCommandTree tree)
            {
                switch (tree)
                {
                    case DbQueryCommandTree query:
                        return Select(query.Query);
                    case DbInsertCommandTree insert:
                        _dml = true;
                        string table = Table(insert.Target);
                        string sql = "INSERT INTO " + table + " (" + string.Join(", ", insert.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Property))) +
                            ") VALUES (" + string.Join(", ", insert.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Value))) + ");";
                        if (insert.Returning != null)
                            sql += " SELECT " + Columns(insert.Returning) + " FROM " + table + " WHERE rowid = last_insert_rowid();";
                        return sql;
                    case DbUpdateCommandTree update:
                        _dml = true;
                        return "UPDATE " + Table(update.Target) + " SET " +
                            string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Property) + " = " + Scalar(c.Value))) +
                            " WHERE " + Scalar(update.Predicate) + ";";
                    case DbDeleteCommandTree delete:
                        _dml = true;
                        return "DELETE FROM " + Table(delete.Target) + " WHERE " + Scalar(delete.Predicate) + ";";
                    default:
                        throw new NotSupportedException(tree.GetType().Name);
                }
            }

            private static string Table(DbExpressionBinding target)
            {
                EntitySetBase set = ((DbScanExpression)target.Expression).Target;
                return Quote(((EntitySet)set).Table ?? set.Name);
            }

            private string From(DbExpressionBinding input)
            {
                return " FROM (" + Select(input.Expression) + ") AS " + Quote(input.VariableName);
            }

            /// <summary>
            /// Only scans, filters, projections and limits become SQL. Sorting, joins, grouping and
            /// any other expression throw NotSupportedException, whereas SQL Server's provider
            /// translates them.
            /// </summary>
            private string Select(DbExpression expression)
            {
                switch (expression)
                {
                    case DbScanExpression scan:
                        return "SELECT * FROM " + Quote(((EntitySet)scan.Target).Table ?? scan.Target.Name);
                    case DbFilterExpression filter:
                        return "SELECT *" + From(filter.Input) + " WHERE " + Scalar(filter.Predicate);
                    case DbProjectExpression project:
                        return "SELECT " + Columns(project.Projection) + From(project.Input);
                    case DbLimitExpression limit:
                        return Select(limit.Argument) + " LIMIT " + Scalar(limit.Limit);
                    default:
                        throw new NotSupportedException(expression.ExpressionKind.ToString());
                }
            }

            private string Columns(DbExpression projection)
            {
                var row = (DbNewInstanceExpression)projection;
                var names = ((RowType)row.ResultType.EdmType).Properties;
                return string.Join(", ", row.Arguments.Select((a, i) => Scalar(a) + " AS " + Quote(names[i].Name)));
            }

            /// <summary>
            /// Only column references, constants, null, parameters and equality are handled. AND,
            /// other comparisons and function calls throw here, unlike SQL Server's provider.
            /// </summary>
            private string Scalar(DbExpression expression)
            {
                switch (expression)
                {
                    case DbPropertyExpression property:
                        var variable = (DbVariableReferenceExpression)property.Instance;
                        return (_dml ? "" : Quote(variable.VariableName) + ".") + Quote(property.Property.Name);
                    case DbConstantExpression constant:
                        return AddParameter("p" + _command.Parameters.Count, constant.Value);
                    case DbNullExpression _:
                        return "NULL";
                    case DbParameterReferenceExpression parameter:
                        return "@" + parameter.ParameterName;
                    case DbComparisonExpression equals when equals.ExpressionKind == DbExpressionKind.Equals:
                        return "(" + Scalar(equals.Left) + " = " + Scalar(equals.Right) + ")";
                    default:
                        throw new NotSupportedException(expression.ExpressionKind.ToString());
                }
            }
        }
    }
}
