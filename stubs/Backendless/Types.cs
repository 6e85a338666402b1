// Stand-in for the game's server (Backendless SDK): the entity, user, query, result, callback and fault types.
using System;
using System.Collections.Generic;

namespace BackendlessAPI
{
	public class BackendlessUser
	{
		internal readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public string Password { get; set; }
		public string UserId { get { return GetProperty("objectId") as string; } }

		public object GetProperty(string key) { return m_Properties.TryGetValue(key, out var v) ? v : null; }
		public void SetProperty(string key, object value) { m_Properties[key] = value; }
		public void AddProperty(string key, object value) { m_Properties[key] = value; }
	}
}

namespace BackendlessAPI.Async
{
	public class AsyncCallback<T>
	{
		internal readonly Action<T> m_Response;
		internal readonly Action<BackendlessAPI.Exception.BackendlessFault> m_Error;

		public AsyncCallback(Action<T> responseHandler, Action<BackendlessAPI.Exception.BackendlessFault> errorHandler)
		{
			m_Response = responseHandler;
			m_Error = errorHandler;
		}
	}
}

namespace BackendlessAPI.Exception
{
	public class BackendlessFault
	{
		/// <summary>Null when the server gave no answer (down); otherwise the server's code.</summary>
		public string FaultCode { get; private set; }
		public string Message { get; private set; }

		public BackendlessFault(string faultCode, string message) { FaultCode = faultCode; Message = message; }
		public override string ToString() { return "Backendless fault " + FaultCode + ": " + Message; }
	}

	public class BackendlessException : System.Exception
	{
		public BackendlessFault BackendlessFault { get; private set; }

		public BackendlessException(BackendlessFault fault) : base(fault.Message) { BackendlessFault = fault; }
	}
}

namespace BackendlessAPI.Persistence
{
	public class BackendlessEntity
	{
		public string ObjectId { get; set; }
	}

	public class BackendlessDataQuery
	{
		public string WhereClause { get; set; }
		/// <summary>
		/// The real BackendlessDataQuery also has an Offset for paging. This stub has none, so
		/// DataStore.Find always starts from the first matching row.
		/// </summary>
		public int PageSize { get; set; } = 10;

		public BackendlessDataQuery() { }
		public BackendlessDataQuery(string whereClause) { WhereClause = whereClause; }
	}

	public class BackendlessCollection<T>
	{
		public List<T> Data { get; internal set; }
	}
}
