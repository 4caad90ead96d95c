/*
 * Keeps configuration values in a numbered variable space and forwards every request to
 * ConfigForWindows, which holds them in memory and writes them to a file only on Save. System
 * variables use their enum value as the id, and user variables are shifted up by 800 into the same
 * space. Set, Get and Delete change only the in-memory values. Reload throws away anything not yet
 * saved, and SetFactoryDefault empties memory but leaves the saved file alone until the next Save.
 */
namespace Lormerio.CONFIG
{
	/// <summary>
	/// This class provides a way to write and read to/from persistent storage.
	/// Use of this class should be limited to when a data value cannot fit in the spare
	/// memory provided on the physical device.
	/// </summary>
	public class Configuration
	{
		////////////////////////////////////////////////////////////////////////////////
		#region Public interface

		/// <summary>
		/// Sets the entire configuration space to factory default.
		/// </summary>
		public static void SetFactoryDefault()
		{
			// Only the in-memory table is cleared, so calling Reload before Save brings the old
			// values back from the file.
			_SetFactoryDefaults();
		}

		/// <summary>
		/// The values are persistent as long as the device retains power
		/// </summary>
		public static bool Save()
		{
			// Writes the whole table to the file at once; values set since the last Save exist
			// only in memory until this runs.
			return _Save();
		}

		/// <summary>
		/// Replace with backup
		/// </summary>
		public static bool Reload()
		{
			// Replaces every in-memory value with the file's contents, and leaves the table empty
			// when the file is missing or unreadable.
			return _Reload();
		}

		/// <summary>
		/// Returns the amount (in bytes) of space available for new entries
		/// </summary>
		public static uint SpaceAvailable()
		{
			// The result is an estimate of device storage built from per-entry overheads; Set does
			// not check it.
			return _SpaceAvailable();
		}

		/// <summary>
		/// Determines the length of the variable
		/// </summary>
		/// <param name="varID">variable to look up</param>
		/// <returns>length of the variable in bytes, -1 if the variable doesn't exist</returns>
		public static int GetDataLength(ConfigurationVariable varID)
		{
			return _GetDataLength((uint)varID);
		}
		
		/// <summary>
		/// Retrieve a variable from persistent storage
		/// </summary>
		/// <param name="varID">variable to retrieve</param>
		/// <param name="data">data array</param>
		/// <param name="offset">beginning of data to write</param>
		/// <param name="length">length of data to write</param>
		/// <returns>number of bytes, or -1 for error</returns>
		public static int Get(ConfigurationVariable varID, byte[] data, int offset, int length)
		{
			// Copies at most the stored length into data at offset, so a longer request returns
			// fewer bytes than asked for, not an error.
			return _Get((uint)varID, data, offset, length);
		}

		/// <summary>
		/// Write a value to persistent storage.
		/// </summary>
		/// <param name="varID">variable to store into</param>
		/// <param name="data">data array</param>
		/// <param name="offset">beginning of data to write</param>
		/// <param name="length">length of data to write</param>
		/// <returns>true on success, false on error</returns>
		public static bool Set(ConfigurationVariable varID, byte[] data, int offset, int length)
		{
			return _Set((uint)varID, data, offset, length);
		}

		/// <summary>
		/// Delete the variable specified
		/// </summary>
		/// <param name="varID">variable to delete</param>
		/// <returns>true on success, false on error</returns>
		public static bool Delete(ConfigurationVariable varID)
		{
			return _Delete((uint)varID);
		}

		/// <summary>
		/// Determines the length of the variable
		/// </summary>
		/// <param name="varID">variable to look up</param>
		/// <returns>length of the variable in bytes, -1 if the variable doesn't exist</returns>
		public static int GetDataLength(ConfigurationVariableUser varID)
		{
			// User ids share the space with system ids: user value 5 becomes id 805. Because ids
			// above 1022 are rejected, user values above 222 always give -1 or false.
			return _GetDataLength((uint)varID + 800u);
		}
		
		/// <summary>
		/// Retrieve a variable from persistent storage
		/// </summary>
		/// <param name="varID">variable to retrieve</param>
		/// <param name="data">data array</param>
		/// <param name="offset">beginning of data to write</param>
		/// <param name="length">length of data to write</param>
		/// <returns>number of bytes, or -1 for error</returns>
		public static int Get(ConfigurationVariableUser varID, byte[] data, int offset, int length)
		{
			// Same 800 offset as GetDataLength, so Get and Set for a given user variable reach the
			// same stored entry.
			return _Get((uint)varID + 800u, data, offset, length);
		}

		/// <summary>
		/// Write a value to persistent storage.
		/// </summary>
		/// <param name="varID">variable to store into</param>
		/// <param name="data">data array</param>
		/// <param name="offset">beginning of data to write</param>
		/// <param name="length">length of data to write</param>
		/// <returns>true on success, false on error</returns>
		public static bool Set(ConfigurationVariableUser varID, byte[] data, int offset, int length)
		{
			// A user id that lands on a system id reads and writes that system variable's entry.
			return _Set((uint)varID + 800u, data, offset, length);
		}

		/// <summary>
		/// Delete the variable specified
		/// </summary>
		/// <param name="varID">variable to delete</param>
		/// <returns>true on success, false on error</returns>
		public static bool Delete(ConfigurationVariableUser varID)
		{
			return _Delete((uint)varID + 800u);
		}
		
		#endregion Public interface

		/**** Private members ****/
		#region Private members

		private static int _GetDataLength(uint varID) {
			// Every private helper passes its arguments through unchanged, so range checks and
			// errors all come from ConfigForWindows.
			return ConfigForWindows.GetDataLength(varID);
		}
		
		private static int _Get(uint varID, byte[] data, int offset, int dataLength) {
			return ConfigForWindows.Get(varID, data, offset, dataLength);
		}

		private static bool _Set(uint varID, byte[] data, int offset, int dataLength) {
			return ConfigForWindows.Set(varID, data, offset, dataLength);
		}

		private static bool _Delete(uint varID) {
			return ConfigForWindows.Delete(varID);
		}

		private static bool _Save() {
			return ConfigForWindows.Save();
		}

		private static bool _Reload() {
			return ConfigForWindows.Reload();
		}

		private static uint _SpaceAvailable() {
			return ConfigForWindows.SpaceAvailable();
		}

		private static void _SetFactoryDefaults() {
			ConfigForWindows.SetFactoryDefaults();
		}
		#endregion Private members
	}
}
