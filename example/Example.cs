/*
 * Connects a client for args[0], requests one update per later argument triple, starts the
 * updates, then prints status, install spec and trusted key.
 */
#:project ../src/PdbUpdateComponentLib.csproj
#:property PublishAot=false
using PdbUpdateComponentLib;
using System;

using (var client = new PdbUpdateServiceClient(args[0]))
{
	var proxy = client.Proxy;
	proxy.CheckService();
	// Only full triples count: with 6 args, i = 4 fails 6 < 6, so the last two args are ignored.
	for (var i = 1; i + 2 < args.Length; i += 3)
	{
		proxy.RequestComponentUpdate(args[i], args[i + 1], args[i + 2]);
	}
	Console.WriteLine("StartUpdates: " + proxy.StartUpdates());
	var result = proxy.GetUpdateStatus(out var percentComplete, out var message);
	Console.WriteLine($"GetUpdateStatus: {result}, {percentComplete}%, {message}");
	Console.WriteLine("GetInstallSpec:\n" + proxy.GetInstallSpec());
	Console.WriteLine("GetInstallTrustedPublicKey:\n" + proxy.GetInstallTrustedPublicKey());
}
