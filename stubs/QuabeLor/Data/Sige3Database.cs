// Stand-in for the maker's framework: the database handle. The data live in one SQLite file,
// reached through Mono.Data.Sqlite; rows map to the properties of the same name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Mono.Data.Sqlite;

namespace QuabeLor.Data.Sige3
{
    public class Sige3Database
    {
        readonly SqliteConnection cn;
        SqliteTransaction tr;
        readonly Stack<bool> opened = new Stack<bool>();
        readonly Dictionary<string, HashSet<string>> columns = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Opens the file; a new file is created from schema.sql and data.sql of scriptsFolder.</summary>
        public Sige3Database(string file, string scriptsFolder)
        {
            bool isNew = !File.Exists(file);
            cn = new SqliteConnection("Data Source=" + file);
            cn.Open();
            if (!isNew) return;
            foreach (string script in new[] { "schema.sql", "data.sql" })
                Execute(File.ReadAllText(Path.Combine(scriptsFolder, script)));
        }

        public void StartTransactionIfStartedByMe(bool b = false)
        {
            opened.Push(tr == null);
            if (tr == null) tr = cn.BeginTransaction();
        }

        public void CommitIfStartedByMe(bool b = false)
        {
            if (opened.Count == 0 || !opened.Pop()) return;
            tr.Commit();
            tr = null;
        }

        public void RollbackIfStartedByMe(bool b = false)
        {
            if (opened.Count == 0 || !opened.Pop()) return;
            tr.Rollback();
            tr = null;
        }

        SqliteCommand Command(string sql, object[] args)
        {
            SqliteCommand cmd = cn.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = tr;
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.Add(new SqliteParameter("@p" + i, ToDb(args[i])));
            return cmd;
        }

        public int Execute(string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(sql, args)) return cmd.ExecuteNonQuery();
        }

        public object Scalar(string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(sql, args))
            {
                object v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }

        /// <summary>Rows of the query as new T, each column written to the property of its name.</summary>
        public List<T> Select<T>(string sql, params object[] args) where T : new()
        {
            List<T> list = new List<T>();
            using (SqliteCommand cmd = Command(sql, args))
            using (SqliteDataReader rd = cmd.ExecuteReader())
                while (rd.Read())
                {
                    T row = new T();
                    for (int c = 0; c < rd.FieldCount; c++)
                    {
                        PropertyInfo p = typeof(T).GetProperty(rd.GetName(c), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        if (p != null && p.CanWrite && !rd.IsDBNull(c)) p.SetValue(row, FromDb(rd.GetValue(c), p.PropertyType));
                    }
                    list.Add(row);
                }
            return list;
        }

        /// <summary>The first row of the query, or default.</summary>
        public T SelectOne<T>(string sql, params object[] args) where T : new()
        {
            List<T> l = Select<T>(sql, args);
            return l.Count == 0 ? default(T) : l[0];
        }

        /// <summary>Clears list and fills it with the rows of the query.</summary>
        public void Fill<T>(List<T> list, string sql, params object[] args) where T : new()
        {
            list.Clear();
            list.AddRange(Select<T>(sql, args));
        }

        HashSet<string> Columns(string table)
        {
            HashSet<string> set;
            if (columns.TryGetValue(table, out set)) return set;
            set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (SqliteCommand cmd = Command("PRAGMA table_info(" + table + ")", new object[0]))
            using (SqliteDataReader rd = cmd.ExecuteReader())
                while (rd.Read()) set.Add(rd.GetString(1));
            columns[table] = set;
            return set;
        }

        List<PropertyInfo> ColumnProperties(string table, object row)
        {
            List<PropertyInfo> list = new List<PropertyInfo>();
            HashSet<string> cols = Columns(table);
            foreach (PropertyInfo p in row.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                if (p.CanRead && p.GetIndexParameters().Length == 0 && cols.Contains(p.Name) && !p.Name.Equals("ID", StringComparison.OrdinalIgnoreCase))
                    list.Add(p);
            return list;
        }

        /// <summary>Inserts the row's column properties and returns the new ID.</summary>
        public long Insert(string table, object row)
        {
            List<PropertyInfo> props = ColumnProperties(table, row);
            List<string> names = new List<string>();
            List<object> args = new List<object>();
            foreach (PropertyInfo p in props) { names.Add(p.Name); args.Add(p.GetValue(row)); }
            string[] marks = new string[names.Count];
            for (int i = 0; i < marks.Length; i++) marks[i] = "@p" + i;
            Execute("INSERT INTO " + table + " (" + string.Join(",", names) + ") VALUES (" + string.Join(",", marks) + ")", args.ToArray());
            long id = (long)Scalar("SELECT last_insert_rowid()");
            PropertyInfo idp = row.GetType().GetProperty("ID");
            if (idp != null && idp.CanWrite) idp.SetValue(row, id);
            return id;
        }

        /// <summary>Writes the row's column properties to the row of the same ID.</summary>
        public bool Update(string table, object row)
        {
            List<PropertyInfo> props = ColumnProperties(table, row);
            List<string> sets = new List<string>();
            List<object> args = new List<object>();
            foreach (PropertyInfo p in props) { sets.Add(p.Name + "=@p" + args.Count); args.Add(p.GetValue(row)); }
            args.Add(row.GetType().GetProperty("ID").GetValue(row));
            return Execute("UPDATE " + table + " SET " + string.Join(",", sets) + " WHERE ID=@p" + (args.Count - 1), args.ToArray()) == 1;
        }

        static object ToDb(object v)
        {
            if (v == null) return DBNull.Value;
            if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (v is bool) return (bool)v ? 1L : 0L;
            if (v is Enum) return Convert.ToInt64(v);
            if (v is decimal) return (double)(decimal)v;
            return v;
        }

        static object FromDb(object v, Type t)
        {
            if (t == typeof(DateTime)) return v is DateTime ? v : DateTime.Parse(Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            if (t == typeof(bool)) return Convert.ToInt64(v) != 0;
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(v));
            if (t == typeof(System.Drawing.Color)) return System.Drawing.ColorTranslator.FromHtml(Convert.ToString(v));
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }
    }
}
