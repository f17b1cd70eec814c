using System;
using System.IO;
using System.IO.Pipes;

namespace CmnWebAPI
{
	public sealed class NamedPipeClient : IDisposable
	{
		public int ConnectTimeoutMs { get; set; }

		private NamedPipeClientStream m_Pipe;

		private StreamReader m_Reader;

		private StreamWriter m_Writer;

		public NamedPipeClient(string pipeName)
		{
			// Off Windows .NET takes a pipe name holding '/' only as an absolute path, so there the
			// name is a path under the temp folder, where the service listens.
			m_Pipe = new NamedPipeClientStream(
				".",
				OperatingSystem.IsWindows() ? pipeName : Path.Combine(Path.GetTempPath(), pipeName),
				PipeDirection.InOut);
		}

		public string SendRequest(string requestLine)
		{
			if (m_Writer == null)
			{
				m_Pipe.Connect(ConnectTimeoutMs);
				m_Reader = new StreamReader(m_Pipe);
				m_Writer = new StreamWriter(m_Pipe);
				m_Writer.AutoFlush = true;
			}
			m_Writer.WriteLine(requestLine);
			return m_Reader.ReadLine();
		}

		public void Dispose()
		{
			m_Pipe.Dispose();
		}
	}
}
