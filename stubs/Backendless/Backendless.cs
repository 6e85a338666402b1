// Stand-in for the game's server (Backendless): an in-memory server in this process, with tables, users and server events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using BackendlessAPI.Async;
using BackendlessAPI.Exception;
using BackendlessAPI.Service;

namespace BackendlessAPI
{
	public static class Backendless
	{
		public static readonly PersistenceService Persistence = new PersistenceService();
		public static readonly PersistenceService Data = Persistence;
		public static readonly UserService UserService = new UserService();
		public static readonly Events Events = new Events();

		/// <summary>Stand-in: while true the server refuses every call (no answer), as when it is down.</summary>
		public static bool ServerDown;
		/// <summary>Stand-in: the server's clock; Japan time, as the game's server answered (getGifts takes 9 hours off).</summary>
		public static Func<DateTime> Clock;

		/// <summary>
		/// Tables are held in this process's memory and read on first use from a local JSON file,
		/// unlike Backendless, which keeps its data on its remote server.
		/// </summary>
		static Dictionary<string, List<Dictionary<string, object>>> s_Tables;
		static readonly DateTime Epoch = new DateTime(1970, 1, 1);

		static Backendless() { Reset(); }

		/// <summary>Stand-in: forgets the tables held in memory (the file, where kept, is read again), logs out,
		/// answers again, and keeps only the ServerTimeNow event.</summary>
		public static void Reset()
		{
			s_Tables = null;
			ServerDown = false;
			Clock = () => DateTime.UtcNow.AddHours(9);
			UserService.CurrentUser = null;
			Events.m_Handlers.Clear();
			Events.Handle("ServerTimeNow", args => new Hashtable { { "ServerTimeNow", Clock() } });
		}

		static string FilePath { get { return string.IsNullOrEmpty(UnityEngine.Application.persistentDataPath) ? null : Path.Combine(UnityEngine.Application.persistentDataPath, "backendless.json"); } }

		internal static List<Dictionary<string, object>> Table(string name)
		{
			if (s_Tables == null) s_Tables = Load();
			if (!s_Tables.TryGetValue(name, out var rows)) s_Tables[name] = rows = new List<Dictionary<string, object>>();
			return rows;
		}

		static Dictionary<string, List<Dictionary<string, object>>> Load()
		{
			var tables = new Dictionary<string, List<Dictionary<string, object>>>();
			string path = FilePath;
			if (path == null || !File.Exists(path)) return tables;
			var read = JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, JsonElement>>>>(File.ReadAllText(path));
			foreach (var table in read)
			{
				var rows = tables[table.Key] = new List<Dictionary<string, object>>();
				foreach (var stored in table.Value)
				{
					var row = new Dictionary<string, object>();
					foreach (var c in stored)
						row[c.Key] = c.Value.ValueKind == JsonValueKind.String ? c.Value.GetString()
							: c.Value.ValueKind == JsonValueKind.Number ? c.Value.GetDouble()
							: c.Value.ValueKind == JsonValueKind.True ? true
							: c.Value.ValueKind == JsonValueKind.False ? (object)false : null;
					rows.Add(row);
				}
			}
			return tables;
		}

		/// <summary>Writes every table to the file, where the host has set persistentDataPath.</summary>
		internal static void Store()
		{
			string path = FilePath;
			if (path == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(s_Tables));
		}

		internal static BackendlessException Fault(string code, string message) { return new BackendlessException(new BackendlessFault(code, message)); }
		internal static void Check() { if (ServerDown) throw Fault(null, "The server did not answer."); }

		/// <summary>Runs a call and hands its result, or its fault, to the callback.</summary>
		internal static void Answer<T>(Func<T> call, AsyncCallback<T> callback)
		{
			T result;
			try { result = call(); }
			catch (BackendlessException e) { callback.m_Error(e.BackendlessFault); return; }
			callback.m_Response(result);
		}

		/// <summary>A column holds null, a string, a bool or a number; dates are kept as milliseconds since 1970.</summary>
		internal static object ToColumn(object value)
		{
			if (value == null || value is string || value is bool) return value;
			if (value is DateTime d) return (d - Epoch).TotalMilliseconds;
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		internal static object FromColumn(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(DateTime)) return Epoch.AddMilliseconds(Convert.ToDouble(value));
			return type == typeof(object) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}

namespace BackendlessAPI.Service
{
	public class PersistenceService
	{
		public BackendlessAPI.Data.DataStore<T> Of<T>() where T : BackendlessAPI.Persistence.BackendlessEntity { return new BackendlessAPI.Data.DataStore<T>(); }
	}

	public class UserService
	{
		/// <summary>The game's server knows its users by localuserId: the game registers no e-mail and logs in with it.</summary>
		const string Identity = "localuserId";

		static List<Dictionary<string, object>> Rows { get { return Backendless.Table("Users"); } }

		public BackendlessUser CurrentUser { get; internal set; }

		public void Register(BackendlessUser user, AsyncCallback<BackendlessUser> callback)
		{
			Backendless.Answer(() => {
				Backendless.Check();
				object id = Backendless.ToColumn(user.GetProperty(Identity));
				if (Rows.Exists(r => Equals(r.GetValueOrDefault(Identity), id))) throw Backendless.Fault("409", "A user with this " + Identity + " already exists.");
				var row = new Dictionary<string, object> { { "objectId", Guid.NewGuid().ToString("N") } };
				Write(row, user);
				Rows.Add(row);
				Backendless.Store();
				return ToUser(row);
			}, callback);
		}

		public void Login(string login, string password, AsyncCallback<BackendlessUser> callback)
		{
			Backendless.Answer(() => {
				Backendless.Check();
				// In this stub a login matches the localuserId column and the stored password,
				// unlike Backendless, which checks the identity property set for the app.
				var row = Rows.Find(r => Equals(r.GetValueOrDefault(Identity), login) && Equals(r.GetValueOrDefault("password"), password));
				if (row == null) throw Backendless.Fault("401", "Invalid login or password.");
				return CurrentUser = ToUser(row);
			}, callback);
		}

		public void Update(BackendlessUser user, AsyncCallback<BackendlessUser> callback)
		{
			Backendless.Answer(() => {
				Backendless.Check();
				var row = Rows.Find(r => Equals(r["objectId"], user.UserId));
				if (row == null) throw Backendless.Fault("404", "No user with objectId " + user.UserId + ".");
				Write(row, user);
				Backendless.Store();
				var saved = ToUser(row);
				if (CurrentUser != null && CurrentUser.UserId == saved.UserId) CurrentUser = saved;
				return saved;
			}, callback);
		}

		public void Logout(AsyncCallback<object> callback)
		{
			Backendless.Answer<object>(() => {
				Backendless.Check();
				CurrentUser = null;
				return null;
			}, callback);
		}

		static void Write(Dictionary<string, object> row, BackendlessUser user)
		{
			foreach (var p in user.m_Properties)
				if (p.Key != "objectId") row[p.Key] = Backendless.ToColumn(p.Value);
			if (user.Password != null) row["password"] = user.Password;
		}

		static BackendlessUser ToUser(Dictionary<string, object> row)
		{
			var user = new BackendlessUser();
			foreach (var c in row)
				if (c.Key != "password") user.m_Properties[c.Key] = c.Value;
			return user;
		}
	}

	public class Events
	{
		internal readonly Dictionary<string, Func<IDictionary, IDictionary>> m_Handlers = new Dictionary<string, Func<IDictionary, IDictionary>>();

		/// <summary>Stand-in: the host or a test puts here the server's code that answers an event.</summary>
		public void Handle(string eventName, Func<IDictionary, IDictionary> handler) { m_Handlers[eventName] = handler; }

		public IDictionary Dispatch(string eventName, IDictionary eventArgs)
		{
			Backendless.Check();
			// In this stub handlers are code registered in this process through Handle, and an
			// unregistered name throws a 404 fault, unlike Backendless, which runs event handlers
			// deployed on its server.
			if (!m_Handlers.TryGetValue(eventName, out var handler)) throw Backendless.Fault("404", "Unknown event handler " + eventName + ".");
			return handler(eventArgs);
		}

		public void Dispatch(string eventName, IDictionary eventArgs, AsyncCallback<IDictionary> callback)
		{
			Backendless.Answer(() => Dispatch(eventName, eventArgs), callback);
		}
	}
}
