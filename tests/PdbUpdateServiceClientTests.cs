/*
 * Runs the stub service on a background thread under a fresh GUID name, so each test gets its own
 * pipe. The tests check the proxy against it: update bookkeeping, the PEM key, disposal and the
 * connect timeout.
 */
using Stubs;
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Threading;
using Xunit;

namespace PdbUpdateComponentLib.Tests
{
	public class PdbUpdateServiceClientTests
	{
		private static void StartServiceAndWait(string appName, PdbUpdateServiceClient client)
		{
			var service = new Thread(() => PdbUpdateService.Main(new[] { appName }));
			// Main never returns, so a background thread keeps it from holding the test process
			// open.
			service.IsBackground = true;
			service.Start();
			// Attempts 0–19 swallow a TimeoutException while the service starts; the when filter
			// lets the 21st timeout propagate and fail the test.
			for (var attempt = 0; ; attempt++)
			{
				try
				{
					client.Proxy.CheckService();
					return;
				}
				catch (TimeoutException) when (attempt < 20)
				{
				}
			}
		}

		[Fact]
		public void UpdatesRequestedComponents()
		{
			var appName = Guid.NewGuid().ToString();
			var client = new PdbUpdateServiceClient(appName);
			StartServiceAndWait(appName, client);
			var proxy = client.Proxy;
			// Nothing is requested yet, and the stub returns requested.Count > 0.
			Assert.False(proxy.StartUpdates());
			proxy.RequestComponentUpdate("Viewer", "2.1", "https://updates.example/viewer.zip");
			proxy.RequestComponentUpdate("Reports", "1.4", "https://updates.example/reports.zip");
			Assert.True(proxy.StartUpdates());
			Assert.True(proxy.GetUpdateStatus(out var percentComplete, out var message));
			Assert.Equal(100, percentComplete);
			Assert.Equal("2 components updated", message);
			Assert.Equal(
				"Viewer 2.1 https://updates.example/viewer.zip\nReports 1.4 https://updates.example/reports.zip",
				proxy.GetInstallSpec());
			client.Dispose();
			Assert.Throws<ObjectDisposedException>(() => proxy.CheckService());
		}

		[Fact]
		public void ReadsTrustedPublicKey()
		{
			var appName = Guid.NewGuid().ToString();
			using var client = new PdbUpdateServiceClient(appName);
			StartServiceAndWait(appName, client);
			ECDsa.Create().ImportFromPem(client.Proxy.GetInstallTrustedPublicKey());
		}

		[Fact]
		public void CheckServiceTimesOutWithNoServiceAndConnectsLater()
		{
			var appName = Guid.NewGuid().ToString();
			using var client = new PdbUpdateServiceClient(appName);
			var watch = Stopwatch.StartNew();
			Assert.Throws<TimeoutException>(() => client.Proxy.CheckService());
			// With no listener CheckService must give up within 1.5 s; the same client must still
			// connect once the service starts.
			Assert.InRange(watch.ElapsedMilliseconds, 0, 1500);
			StartServiceAndWait(appName, client);
		}
	}
}
