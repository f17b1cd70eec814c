/*
 * Empty parameter structs for proxy calls, named by method and direction; System.Text.Json writes
 * each as {}, so such a call sends no input fields.
 */
namespace PdbUpdateComponentLib
{
	public sealed partial class PdbUpdateServiceClient
	{
		private partial class PdbUpdateComponent_Proxy
		{
			private struct CheckService_InputParams
			{
			}

			private struct CheckService_OutputParams
			{
			}

			private struct GetInstallSpec_InputParams
			{
			}

			private struct GetInstallTrustedPublicKey_InputParams
			{
			}

			private struct GetUpdateStatus_InputParams
			{
			}

			private struct RequestComponentUpdate_OutputParams
			{
			}

			private struct StartUpdates_InputParams
			{
			}
		}
	}
}
