/*
 * A read-write contract for serial port settings, plus the enums it uses. DataBits and StopBits
 * equal the numbers they name, so casting to int gives 7 or 8 and 1 or 2.
 */
using Lormerio.Common;
using System.Runtime.CompilerServices;

namespace Lormerio.IO
{
    public interface ISerialSettings
    {
	BaudRate BaudRate { set; get; }
	DataBits DataBits { set; get; }
	Parity Parity { set; get; }
	StopBits StopBits { set; get; }
	FlowControl FlowControl { set; get; }
    }

    public enum SerialProtocol
    {
	RS232 = 0,
	RS422 = 1,
	RS485 = 2
    }

    public enum DataBits	
    {
	_7 = 7,
	_8 = 8
    }

    public enum Parity
    {
	/// <summary>
	/// None is not 0, so default(Parity) names no member.
	/// </summary>
	None = 0x4E,
	Odd = 0x4F,
	Even = 0x45
    }

    public enum StopBits
    {
	_1 = 1,
	_2 = 2
    }

    public enum FlowControl
    {
	None	        = 0,
	Hardware	= 1,
	XonXoff	        = 2,
	XonXoffPassCharactersToHost = 3
    }
}
