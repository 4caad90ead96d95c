/*
 * Simulates device variable storage as a static Hashtable that maps uint ids to byte arrays. It
 * also keeps a running size estimate that grows on Set and shrinks on Delete. The static
 * constructor loads the table from a file the first time the class is used. Save serializes the
 * whole table with BinaryFormatter, and Reload deserializes it through a binder that admits only
 * the table's own types, then recomputes the size. Nothing is locked, so the static state assumes
 * one caller at a time.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Lormerio.CONFIG
{
	/// <summary>
	/// Simulate a block of variables, as in a processor's EEPROM
	/// </summary>
	class ConfigForWindows
	{
		// entries can be up to approx 2k in length ... the following is a guess based upon that
		const int _max2ByteLength = 30; // variables up to this length will be assumed to take a 2-byte length header

		/// <summary>
		/// Relative path, so the file is read and written in the process's current directory.
		/// </summary>
		const string _configFile = "eeprom.cfg";
		private static Hashtable _Table;
		/// <summary>
		/// Estimated device bytes in use: each entry costs its length plus 2 header bytes, plus 1
		/// more when longer than 30, so a 6-byte value costs 8 and a 40-byte value costs 43.
		/// </summary>
		private static int _Size = 0;

		////////////////////////////////////////////////////////////////////////////////
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		static ConfigForWindows()
		{
			// Must come before Reload, which calls Clear on this table.
			_Table = new Hashtable();
			Reload();
		}

		#endregion Constructors

		////////////////////////////////////////////////////////////////////////////////
		#region Public interface

		/// <summary>
		/// Write a value to persistent storage.
		/// </summary>
		/// <param name="varID">variable to store into</param>
		/// <param name="data">data array</param>
		/// <param name="offset">beginning of data to write</param>
		/// <param name="length">length of data to write</param>
		/// <returns>true on success, false on error</returns>
		public static bool Set(uint varID, byte[] data, int offset, int length) {
			// A null data array throws here, not returns false.
			if (!isVarIDValid(varID) || ((offset + length) > data.Length)) {
				// Invalid range
				return false;
			}
			
			// Perform additional range checks on MAC addresses and serial number, which is the
			// same code as the linux implementation ...
			switch((ConfigurationVariable)varID) {
				// The limit applies to offset + length even though the value is stored from index
				// 0, so offset 2 with length 5 is refused (7 > 6).
				case ConfigurationVariable.MACAddress0:
					if ((offset + length) > 6) return false;
					break;
				case ConfigurationVariable.MACAddress1:
					if ((offset + length) > 6) return false;
					break;
				case ConfigurationVariable.SerialNumber:
					if ((offset + length) > 14) return false;
					break;
			}

			// Hashtable.Add throws on an existing key, so the old entry must be gone before
			// adding.
			if (_Table[varID] != null) {
				// remove the old value so we keep accurate _Size
				Delete(varID);
			}
			
			byte[] val = new byte[length];
			// Stores a private copy, so later changes to the caller's array do not alter the
			// stored value.
			Array.Copy(data, offset, val, 0, length);
			_Table.Add(varID, val);
			// Length 30 adds 32, and length 31 adds 34; Delete and Reload use the same rule so the
			// estimates match.
			if (length > _max2ByteLength) {
				const int numExtraBytesIn3ByteLengthFormat = 1;
				_Size += (length + 2 + numExtraBytesIn3ByteLengthFormat);
			} else {
				_Size += (length + 2);
			}

			return true;
		}
		
		/// <summary>
		/// Retrieve a variable from persistent storage.
		/// </summary>
		/// <param name="varID">variable to retrieve</param>
		/// <param name="data">data array</param>
		/// <param name="offset">beginning of data to write</param>
		/// <param name="length">length of data to write</param>
		/// <returns>number of bytes, or -1 for error</returns>
		public static int Get(uint varID, byte[] data, int offset, int length) {
			if (!isVarIDValid(varID) || ((offset + length) > data.Length)) {
				// Invalid range
				return -1;
			}
			
			// Perform additional range checks on MAC addresses and serial number, which is the
			// same code as the linux implementation ...
			switch((ConfigurationVariable)varID) {
				case ConfigurationVariable.MACAddress0:
					if ((offset + length) > 6) return -1;
					break;
				case ConfigurationVariable.MACAddress1:
					if ((offset + length) > 6) return -1;
					break;
				case ConfigurationVariable.SerialNumber:
					if ((offset + length) > 14) return -1;
					break;
			}

			byte[] val = (byte[])_Table[varID];
			if (val == null) {
				// Value is undefined
				return -1;
			}

			// A stored 6-byte value read with length 10 copies and returns 6; reading with length
			// 4 returns the first 4 bytes.
			length = Math.Min(val.Length, length);

			Array.Copy(val, 0, data, offset, length);
			return length;
		}
		
		/// <summary>
		/// Gets the length of the data for the specified variable id.
		/// </summary>
		/// <returns>length of the data, -1 if doesn't exist</returns>
		public static int GetDataLength(uint varID) {
			if (!isVarIDValid(varID)) {
				// Invalid range
				return -1;
			}
			
			byte[] val = (byte[])_Table[varID];
			if (val == null) {
				// Value is undefined
				return -1;
			}

			return val.Length;
		}

		/// <summary>
		/// Delete the variable specified
		/// </summary>
		/// <param name="varID">variable to delete</param>
		/// <returns>true on success, false on error</returns>
		public static bool Delete(uint varID) {
			if (!isVarIDValid(varID)) {
				// Invalid range
				return false;
			}
			
			// Deleting an id that holds no value returns false and leaves _Size unchanged.
			byte[] val = (byte[])_Table[varID];
			if (val == null) {
				return false;
			}

			_Table.Remove(varID);
			if (val.Length > _max2ByteLength) {
				const int numExtraBytesIn3ByteLengthFormat = 1;
				_Size -= (val.Length + 2 + numExtraBytesIn3ByteLengthFormat);
			} else {
				_Size -= (val.Length + 2);
			}
			
			return true;
		}

		/// <summary>
		/// The values are persistent as long as the device retains power
		/// </summary>
		public static bool Save() {
			// serialize data to the file
			Stream str = new FileStream(_configFile, FileMode.Create);
			
			// FileMode.Create truncates any existing file; I/O errors propagate as exceptions, so
			// the method returns true whenever it returns.
			IFormatter formatter = new BinaryFormatter();
			formatter.Serialize(str, _Table);
			
			str.Flush();
			str.Close();
			
			return true;
		}

		/// <summary>
		/// Replace with backup
		/// </summary>
		public static bool Reload() {
			// Read the persistent file
			
			_Table.Clear();
			// Reset before opening the file, so a missing or corrupt file leaves an empty table,
			// not the previous contents.
			_Size = 0;
			
			Stream str = null;
			try {
				str = new FileStream(_configFile, FileMode.Open);
			} catch (Exception) {
				return false;
			}
			IFormatter formatter = new BinaryFormatter();
			// Any type not named in the binder makes Deserialize throw, which the catch below
			// turns into false.
			formatter.Binder = new ConfigTableBinder();
			try {
				// Replaces the table object itself, so the one created in the constructor is
				// discarded.
				_Table = (Hashtable) formatter.Deserialize(str);
			} catch (Exception) {
				str.Close();
				
				// File existed but was corrupted.
				return false;
			}
			// Calculate size:
			foreach (DictionaryEntry entry in _Table) {
				// The binder only lets through byte arrays as values, so this cast matches what
				// Set stores.
				byte[] data = (byte[])entry.Value;
				if (data.Length > _max2ByteLength) {
					const int numExtraBytesIn3ByteLengthFormat = 1;
					_Size += (data.Length + 2 + numExtraBytesIn3ByteLengthFormat);
				} else {
					_Size += (data.Length + 2);
				}
			}
			
			str.Close();
			return true;
		}

		/// <summary>
		/// Returns the amount (in bytes) of space available for new entries
		/// </summary>
		public static uint SpaceAvailable() {
			// Capacity is 1710 bytes; if _Size exceeds it, the unchecked cast wraps, so _Size 1720
			// gives 4294967286.
			return (uint) (1710 - _Size);
		}

		/// Sets the entire configuration space to factory default.
		public static void SetFactoryDefaults() {
			// Memory only: the file keeps the old values until Save overwrites it.
			_Table.Clear();
			_Size = 0;
		}
		#endregion Public interface
		
		/////////////////////////////////////////////////////////////////////////////
		#region Private members
		
		private static bool isVarIDValid(uint varID) {
			// Valid ids run from 1 to 1022 inclusive; 0 is refused.
			if (varID < 1u)
				return false;
			if (varID > 1022u)
				return false;
			return true;
		}

		/// <summary>
		/// Only lets the types of the stored table be read back from the file.
		/// </summary>
		private sealed class ConfigTableBinder : SerializationBinder
		{
			/// <summary>
			/// The assembly name is ignored and only the type name decides. The table's keys and
			/// values are written as object arrays, which is why object[] must be allowed.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName) {
				switch (typeName) {
					case "System.Collections.Hashtable":
						return typeof(Hashtable);
					case "System.Byte[]":
						return typeof(byte[]);
					case "System.UInt32":
						return typeof(uint);
					case "System.Object[]":
						return typeof(object[]);
				}
				throw new SerializationException("Unexpected type in config file: " + typeName);
			}
		}
		#endregion Private members
	}
}
