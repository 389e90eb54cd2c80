/*
 * Stores integers as raw bytes in serializable wrappers and defines marker attributes for
 * inspector fields. Each wrapper keeps the bytes from BitConverter together with the byte order of
 * the machine that wrote them. Reading on a machine with the other order reverses a copy of the
 * bytes first and leaves the stored array unchanged. Implicit conversions in both directions let
 * these fields be assigned and read as the plain integer type.
 */
using UnityEngine;
using System.Linq;
using System.Reflection;
using System;

namespace HeavyDutyInspector
{	
	#region Types	
	[Serializable]
	public class UInt16S
	{
		/// <summary>
		/// Holds two bytes in the writer's native order: 258 is stored as {2, 1} on a little-endian
		/// machine.
		/// </summary>
		[SerializeField]
		private byte[] _bytes;
		
		/// <summary>
		/// True when the bytes were written little-endian; reads compare it with
		/// BitConverter.IsLittleEndian.
		/// </summary>
		[SerializeField]
		private bool _endianness;
		
		public UInt16S()
		{
			_bytes = BitConverter.GetBytes((UInt16)0);
			_endianness = BitConverter.IsLittleEndian;
		}
		
		public UInt16S(UInt16 value)
		{
			_bytes = BitConverter.GetBytes(value);
			_endianness = BitConverter.IsLittleEndian;
		}
		
		//Conversion from UInt16S -> UInt16
        public static implicit operator UInt16 (UInt16S value) 
        {    
			try
			{
				// A big-endian reader of {2, 1} with the flag true finds a mismatch, reverses the
				// bytes to {1, 2} and reads 258 again. Any exception, such as a null wrapper or an
				// array shorter than two bytes, yields 0.
				return BitConverter.ToUInt16((BitConverter.IsLittleEndian == value._endianness) ? value._bytes : value._bytes.Reverse().ToArray(), 0);
			}
			catch
			{
				return 0;
			}
        }

		//Conversion from UInt16 -> UInt16S
        public static implicit operator UInt16S(UInt16 value)
        {
            return new UInt16S(value);
        }
	}

	/// <summary>
	/// Uses the same scheme as UInt16S with four bytes, and also returns 0 on any read failure.
	/// </summary>
	[Serializable]
	public class UInt32S
	{
		[SerializeField]
		private byte[] _bytes;
		
		[SerializeField]
		private bool _endianness;
		
		public UInt32S()
		{
			_bytes = BitConverter.GetBytes((UInt32)0);
			_endianness = BitConverter.IsLittleEndian;
		}
		
		public UInt32S(UInt32 value)
		{
			_bytes = BitConverter.GetBytes(value);
			_endianness = BitConverter.IsLittleEndian;
		}
		
		//Conversion from UInt32S -> UInt32
        public static implicit operator UInt32 (UInt32S value) 
        {    
			try
			{
				return BitConverter.ToUInt32((BitConverter.IsLittleEndian == value._endianness) ? value._bytes : value._bytes.Reverse().ToArray(), 0);
			}
			catch
			{
				return 0;
			}
        }

		//Conversion from UInt32 -> UInt32S
        public static implicit operator UInt32S(UInt32 value)
        {
            return new UInt32S(value);
        }
	}

	/// <summary>
	/// Uses the same scheme as UInt16S with eight bytes, and also returns 0 on any read failure.
	/// </summary>
	[Serializable]
	public class UInt64S
	{
		[SerializeField]
		private byte[] _bytes;
		
		[SerializeField]
		private bool _endianness;
		
		public UInt64S()
		{
			_bytes = BitConverter.GetBytes((UInt64)0);
			_endianness = BitConverter.IsLittleEndian;
		}
		
		public UInt64S(UInt64 value)
		{
			_bytes = BitConverter.GetBytes(value);
			_endianness = BitConverter.IsLittleEndian;
		}
		
		//Conversion from UInt64S -> UInt64
        public static implicit operator UInt64 (UInt64S value) 
        {    
			try
			{
				return BitConverter.ToUInt64((BitConverter.IsLittleEndian == value._endianness) ? value._bytes : value._bytes.Reverse().ToArray(), 0);
			}
			catch
			{
				return 0;
			}
        }

		//Conversion from UInt64 -> UInt64S
        public static implicit operator UInt64S(UInt64 value)
        {
            return new UInt64S(value);
        }
	}

	/// <summary>
	/// Uses the same scheme for signed values in two's complement: -1 is stored as {255, 255},
	/// which reads back the same in either order.
	/// </summary>
	[Serializable]
	public class Int16S
	{
		[SerializeField]
		private byte[] _bytes;
		
		[SerializeField]
		private bool _endianness;
		
		public Int16S()
		{
			_bytes = BitConverter.GetBytes((Int16)0);
			_endianness = BitConverter.IsLittleEndian;
		}
		
		public Int16S(Int16 value)
		{
			_bytes = BitConverter.GetBytes(value);
			_endianness = BitConverter.IsLittleEndian;
		}
		
		//Conversion from Int16S -> Int16
        public static implicit operator Int16 (Int16S value) 
        {    
			try
			{
				return BitConverter.ToInt16((BitConverter.IsLittleEndian == value._endianness) ? value._bytes : value._bytes.Reverse().ToArray(), 0);
			}
			catch
			{
				return 0;
			}
        }

		//Conversion from Int16 -> Int16S
        public static implicit operator Int16S(Int16 value)
        {
            return new Int16S(value);
        }
	}

	/// <summary>
	/// Uses the same signed scheme with eight bytes.
	/// </summary>
	[Serializable]
	public class Int64S
	{
		[SerializeField]
		private byte[] _bytes;
		
		[SerializeField]
		private bool _endianness;
		
		public Int64S()
		{
			_bytes = BitConverter.GetBytes((Int64)0);
			_endianness = BitConverter.IsLittleEndian;
		}
		
		public Int64S(Int64 value)
		{
			_bytes = BitConverter.GetBytes(value);
			_endianness = BitConverter.IsLittleEndian;
		}
		
		//Conversion from Int64S -> Int64
        public static implicit operator Int64 (Int64S value) 
        {    
			try
			{
				return BitConverter.ToInt64((BitConverter.IsLittleEndian == value._endianness) ? value._bytes : value._bytes.Reverse().ToArray(), 0);
			}
			catch
			{
				return 0;
			}
        }

		//Conversion from Int64 -> Int64S
        public static implicit operator Int64S(Int64 value)
        {
            return new Int64S(value);
        }
	}
	#endregion

	#region PropertyAttributes
	// Attribute used to make a string value be shown as a tag
	public class TagAttribute : PropertyAttribute
	{
		public TagAttribute()
		{
		}
	}
	
	// Attribute used to make a list of strings be shown as list of tags
	public class TagListAttribute : PropertyAttribute
	{
		/// <summary>
		/// Only stores the flag. Tags passes false for its list, whose first entry Tags.Start keeps
		/// equal to the Unity tag.
		/// </summary>
		public TagListAttribute(bool canDeleteFirstElement = true)
		{
            this.canDeleteFirstElement = canDeleteFirstElement;
        }

        public bool canDeleteFirstElement
        {
            get;
            private set;
        }
	}

    // Attribute used to make a string display a popup of available sprites
    public class SpriteFieldAttribute : PropertyAttribute
    {
        public SpriteFieldAttribute()
        {
        }
    }
	#endregion
}
