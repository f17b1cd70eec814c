// Stand-in for the update service, which these machines lack: it records the requested components
// and reports them as updated, but installs nothing.
using PdbUpdateComponentLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace Stubs
{
	public class PdbUpdateService
	{
		public static void Main(string[] args)
		{
			var pipeName = PdbUpdateServiceClient.PipeName + args[0];
			if (!OperatingSystem.IsWindows())
			{
				pipeName = Path.Combine(Path.GetTempPath(), pipeName);
				Directory.CreateDirectory(Path.GetDirectoryName(pipeName));
			}
			var publicKey = ECDsa.Create().ExportSubjectPublicKeyInfoPem();
			var requested = new List<string>();
			var updated = new List<string>();
			Console.WriteLine("Listening on " + pipeName);
			while (true)
			{
				using var pipe = new NamedPipeServerStream(pipeName);
				pipe.WaitForConnection();
				var reader = new StreamReader(pipe);
				var writer = new StreamWriter(pipe);
				writer.AutoFlush = true;
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					var request = JsonNode.Parse(line);
					var input = request["input"];
					var reply = new JsonObject();
					switch ((string)request["method"])
					{
						case "RequestComponentUpdate":
							requested.Add($"{input["componentName"]} {input["componentVersion"]} {input["srcURI"]}");
							break;
						case "StartUpdates":
							reply["_returnValue_"] = requested.Count > 0;
							updated.AddRange(requested);
							requested.Clear();
							break;
						case "GetUpdateStatus":
							reply["_returnValue_"] = updated.Count > 0;
							reply["percentComplete"] = updated.Count > 0 ? 100 : 0;
							reply["message"] = $"{updated.Count} components updated";
							break;
						case "GetInstallSpec":
							reply["_returnValue_"] = string.Join("\n", updated);
							break;
						case "GetInstallTrustedPublicKey":
							reply["_returnValue_"] = publicKey;
							break;
					}
					writer.WriteLine(reply.ToJsonString());
				}
			}
		}
	}
}
