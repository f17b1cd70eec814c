/*
 * Sends each call as one JSON line holding "method" and "input" through the named pipe client, and
 * deserializes the single reply line into the output type.
 */
using System.Text.Json;

namespace CmnWebAPI
{
	public class CmdProcExecutor : IMethodExecutor
	{
		/// <summary>
		/// System.Text.Json skips fields unless IncludeFields is set.
		/// </summary>
		private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

		private NamedPipeClient m_Client;

		public CmdProcExecutor(NamedPipeClient client)
		{
			m_Client = client;
		}

		public TOutputParams ExecuteMethod<TInputParams, TOutputParams>(string methodName, TInputParams inputParams)
		{
			var request = JsonSerializer.Serialize(new { method = methodName, input = inputParams }, s_Options);
			return JsonSerializer.Deserialize<TOutputParams>(m_Client.SendRequest(request), s_Options);
		}
	}
}
