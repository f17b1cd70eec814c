/*
 * Attribute that takes an interface type as its one constructor argument.
 */
using System;

namespace PdbUpdateComponentLib
{
	public sealed class PdbRpcProxyAttribute : Attribute
	{
		public PdbRpcProxyAttribute(Type proxiedInterface)
		{
		}
	}
}
