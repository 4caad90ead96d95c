/*
 * The serial speeds that SerialStream offers; SerialStream turns each into its number of bits per
 * second.
 */
namespace Lormerio.Common
{
	public enum BaudRate
	{
		B300,
		B600,
		B1200,
		B2400,
		B4800,
		B9600,
		B19200,
		B38400,
		B57600,
		B115200,
		B230400,
		B460800,
		B921600
	}
}
