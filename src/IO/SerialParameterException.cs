/*
 * Exception that carries only a message, derived from SystemException.
 */
using System;

namespace Lormerio.IO
{
	public class SerialParameterException : SystemException
	{
		public SerialParameterException(string msg): base (msg)
		{
		}
	}
}
