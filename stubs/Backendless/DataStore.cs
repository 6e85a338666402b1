// Stand-in for the game's server (Backendless): a table of one entity type, with where-clauses parsed and applied to its columns.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using BackendlessAPI.Async;
using BackendlessAPI.Persistence;

namespace BackendlessAPI.Data
{
	/// <summary>Objects are kept as rows of column values, so that the server holds copies: a saved object changed
	/// later by the caller does not change the server's copy until it is saved again.</summary>
	public class DataStore<T> where T : BackendlessEntity
	{
		static readonly PropertyInfo[] s_Properties = Array.FindAll(typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance), p => p.CanRead && p.CanWrite && p.Name != "ObjectId");
		static readonly FieldInfo[] s_Fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);

		List<Dictionary<string, object>> Rows { get { return Backendless.Table(typeof(T).Name); } }

		public T Save(T entity)
		{
			Backendless.Check();
			var row = Rows.Find(r => entity.ObjectId != null && Equals(r["objectId"], entity.ObjectId));
			if (row == null) Rows.Add(row = new Dictionary<string, object> { { "objectId", Guid.NewGuid().ToString("N") } });
			foreach (PropertyInfo p in s_Properties) row[p.Name] = Backendless.ToColumn(p.GetValue(entity));
			foreach (FieldInfo f in s_Fields) row[f.Name] = Backendless.ToColumn(f.GetValue(entity));
			Backendless.Store();
			return FromRow(row);
		}

		public void Save(T entity, AsyncCallback<T> callback) { Backendless.Answer(() => Save(entity), callback); }

		public BackendlessCollection<T> Find(BackendlessDataQuery query)
		{
			Backendless.Check();
			Func<Dictionary<string, object>, bool> where = Where.Parse(query.WhereClause);
			var data = new List<T>();
			foreach (var row in Rows)
				if (data.Count < query.PageSize && where(row)) data.Add(FromRow(row));
			return new BackendlessCollection<T> { Data = data };
		}

		public void Find(BackendlessDataQuery query, AsyncCallback<BackendlessCollection<T>> callback) { Backendless.Answer(() => Find(query), callback); }

		public T FindFirst()
		{
			Backendless.Check();
			if (Rows.Count == 0) throw Backendless.Fault("404", "Table " + typeof(T).Name + " has no objects.");
			return FromRow(Rows[0]);
		}

		public T FindById(string id)
		{
			Backendless.Check();
			var row = Rows.Find(r => Equals(r["objectId"], id));
			if (row == null) throw Backendless.Fault("404", "Table " + typeof(T).Name + " has no object " + id + ".");
			return FromRow(row);
		}

		static T FromRow(Dictionary<string, object> row)
		{
			T entity = Activator.CreateInstance<T>();
			entity.ObjectId = (string)row["objectId"];
			foreach (PropertyInfo p in s_Properties)
				if (row.TryGetValue(p.Name, out var v)) p.SetValue(entity, Backendless.FromColumn(v, p.PropertyType));
			foreach (FieldInfo f in s_Fields)
				if (row.TryGetValue(f.Name, out var v)) f.SetValue(entity, Backendless.FromColumn(v, f.FieldType));
			return entity;
		}
	}

	/// <summary>A where-clause as the game builds it: column op value (= &lt;= &gt;=; 'string', number, true, false),
	/// joined with and. A date column compares as milliseconds since 1970.</summary>
	static class Where
	{
		static readonly Regex s_Token = new Regex(@"\s*('(?:[^']|'')*'|<=|>=|=|-?\d+(?:\.\d+)?|[A-Za-z_][A-Za-z0-9_.]*)\s*");

		/// <summary>
		/// Real Backendless accepts SQL-92 where-clauses with OR, &lt;, &gt;, LIKE, IN and
		/// brackets. This stub reads only =, &lt;= and &gt;= comparisons joined by AND, and gives
		/// fault 400 for anything else.
		/// </summary>
		public static Func<Dictionary<string, object>, bool> Parse(string clause)
		{
			if (string.IsNullOrWhiteSpace(clause)) return row => true;
			var tokens = new List<string>();
			int at = 0;
			for (Match m = s_Token.Match(clause); m.Success && m.Index == at && m.Length > 0; m = m.NextMatch())
			{
				tokens.Add(m.Groups[1].Value);
				at += m.Length;
			}
			if (at != clause.Length) throw Bad(clause);
			int pos = 0;
			var result = Comparison(tokens, ref pos, clause);
			while (pos < tokens.Count && string.Equals(tokens[pos], "and", StringComparison.OrdinalIgnoreCase))
			{
				pos++;
				var a = result; var b = Comparison(tokens, ref pos, clause);
				result = row => a(row) && b(row);
			}
			if (pos != tokens.Count) throw Bad(clause);
			return result;
		}

		static Exception.BackendlessException Bad(string clause) { return Backendless.Fault("400", "Cannot read the where-clause: " + clause); }

		static Func<Dictionary<string, object>, bool> Comparison(List<string> t, ref int pos, string clause)
		{
			if (pos + 3 > t.Count) throw Bad(clause);
			string column = t[pos], text = t[pos + 2];
			Func<int, bool> test;
			switch (t[pos + 1])
			{
				case "=": test = c => c == 0; break;
				case "<=": test = c => c <= 0; break;
				case ">=": test = c => c >= 0; break;
				default: throw Bad(clause);
			}
			pos += 3;
			object value;
			if (text.StartsWith("'")) value = text.Substring(1, text.Length - 2).Replace("''", "'");
			else if (string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(text, "false", StringComparison.OrdinalIgnoreCase)) value = bool.Parse(text);
			else if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)) value = number;
			else throw Bad(clause);
			return row => {
				if (!row.TryGetValue(column, out var stored) || stored == null) return false;
				if (value is string s) return test(string.CompareOrdinal(Convert.ToString(stored, CultureInfo.InvariantCulture), s));
				if (value is bool b) return stored is bool sb && test(sb.CompareTo(b));
				return stored is double sd && test(sd.CompareTo((double)value));
			};
		}
	}
}
