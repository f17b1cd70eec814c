/*
 * Calls an update service over a named pipe. The constructor builds a pipe client from a fixed
 * prefix plus the app name, wraps it in a command executor, and exposes it through a proxy that
 * implements the interface. Each proxy method packs its arguments into an input struct, sends it
 * with its own method name, and unpacks the output struct into the return value and out
 * parameters. Disposing releases the pipe client, which the proxy still uses.
 */
using CmnWebAPI;
using System;

namespace PdbUpdateComponentLib
{
	public interface IPdbUpdateComponent
	{
		void CheckService();

		bool StartUpdates();

		/// <summary>
		/// The bool is the service's result; the progress and message come back as out parameters.
		/// </summary>
		bool GetUpdateStatus(out int percentComplete, out string message);

		string GetInstallSpec();

		string GetInstallTrustedPublicKey();

		void RequestComponentUpdate(
			string componentName,
			string componentVersion,
			string srcURI);
	}

	public sealed partial class PdbUpdateServiceClient : IDisposable
	{
		[PdbRpcProxy(typeof(IPdbUpdateComponent))]
		private partial class PdbUpdateComponent_Proxy : IPdbUpdateComponent
		{
			/// <summary>
			/// Set once in the constructor; every proxy call goes through this executor.
			/// </summary>
			private IMethodExecutor m_Executor;

			public PdbUpdateComponent_Proxy(IMethodExecutor methodExecutor)
			{
				m_Executor = methodExecutor;
			}

			/// <summary>
			/// In each output struct, _returnValue_ carries the method's return value, and any
			/// other fields carry out parameters of the same name.
			/// </summary>
			private struct GetInstallSpec_OutputParams
			{
				public string _returnValue_;
			}

			private struct GetInstallTrustedPublicKey_OutputParams
			{
				public string _returnValue_;
			}

			private struct GetUpdateStatus_OutputParams
			{
				public int percentComplete;

				public string message;

				public bool _returnValue_;
			}

			private struct RequestComponentUpdate_InputParams
			{
				public string componentName;

				public string componentVersion;

				public string srcURI;
			}

			private struct StartUpdates_OutputParams
			{
				public bool _returnValue_;
			}

			public void CheckService()
			{
				// The output struct is thrown away, so the caller gets nothing back.
				m_Executor.ExecuteMethod<CheckService_InputParams, CheckService_OutputParams>(
					nameof(this.CheckService),
					new CheckService_InputParams());
			}

			public string GetInstallSpec()
			{
				return m_Executor.ExecuteMethod<GetInstallSpec_InputParams, GetInstallSpec_OutputParams>(
					nameof(this.GetInstallSpec),
					new GetInstallSpec_InputParams())._returnValue_;
			}

			public string GetInstallTrustedPublicKey()
			{
				return m_Executor.ExecuteMethod<GetInstallTrustedPublicKey_InputParams, GetInstallTrustedPublicKey_OutputParams>(
					nameof(this.GetInstallTrustedPublicKey),
					new GetInstallTrustedPublicKey_InputParams())._returnValue_;
			}

			public bool GetUpdateStatus(out int percentComplete, out string message)
			{
				var result = m_Executor.ExecuteMethod<GetUpdateStatus_InputParams, GetUpdateStatus_OutputParams>(
					nameof(this.GetUpdateStatus),
					new GetUpdateStatus_InputParams());
				// Both out parameters are copied from the output struct before the bool is
				// returned.
				percentComplete = result.percentComplete;
				message = result.message;
				return result._returnValue_;
			}

			public void RequestComponentUpdate(string componentName, string componentVersion, string srcURI)
			{
				// Each argument goes into the input field of the same name, and nameof passes the
				// method name with the struct.
				var inputParams = new RequestComponentUpdate_InputParams();
				inputParams.componentName = componentName;
				inputParams.componentVersion = componentVersion;
				inputParams.srcURI = srcURI;
				m_Executor.ExecuteMethod<RequestComponentUpdate_InputParams, RequestComponentUpdate_OutputParams>(
					nameof(this.RequestComponentUpdate),
					inputParams);
			}

			public bool StartUpdates()
			{
				return m_Executor.ExecuteMethod<StartUpdates_InputParams, StartUpdates_OutputParams>(
					nameof(this.StartUpdates),
					new StartUpdates_InputParams())._returnValue_;
			}
		}

		/// <summary>
		/// The trailing slash divides this prefix from the app name. For example, appName "Editor"
		/// gives this string followed by "Editor".
		/// </summary>
		public const string PipeName = "PdbPipe/D4AB0BA9-6C0F-4AE4-854B-FC0ECF8920F3/";

		public IPdbUpdateComponent Proxy { get; private set; }

		private NamedPipeClient m_Client;

		public PdbUpdateServiceClient(string appName)
		{
			m_Client = new NamedPipeClient(PipeName + appName);
			// Connection attempts are capped at 500, in the milliseconds the property name gives.
			m_Client.ConnectTimeoutMs = 500;
			Proxy = new PdbUpdateComponent_Proxy(new CmdProcExecutor(m_Client));
		}

		public void Dispose()
		{
			// Only the pipe client is released, and Proxy stays set, so calls made after this go
			// to a disposed client.
			m_Client.Dispose();
		}
	}
}
