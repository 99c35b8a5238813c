using System;
using System.Linq;

namespace BraviLio
{
	/// <summary>
	/// Represents an EPCMemBank.
	/// </summary>
	public class EPC : IEquatable<EPC>
	{
		/// <summary>
		/// Represents the maximum allowed word length of an EPC EPCMemBank.
		/// </summary>
		private const byte MAX_EPC_WORD_LENGTH = 31;


		/// <summary>
		/// Represents the EPCMemBank length, in word (16-bit) units.
		/// </summary>
		private readonly byte _epcWordLength;


		/// <summary>
		/// Holds the EPCMemBank bits.
		/// </summary>
		private readonly ushort[] _epc;


		/// <summary>
		/// Represents an EPCMemBank.
		/// </summary>
		/// <param name="epc">Array of words (16-bit units).</param>
		public EPC(ushort[] epc)
		{
			// Input longer than 31 words is cut to its first 31 without error, which also keeps
			// the byte cast in range. A null array throws here.
			_epcWordLength = (epc.Length > MAX_EPC_WORD_LENGTH) ? MAX_EPC_WORD_LENGTH : (byte)epc.Length;
			_epc = new ushort[_epcWordLength];

			// Copying means later changes to the caller's array do not reach this code.
			Array.Copy(epc, _epc, _epcWordLength);
		}


		/// <summary>
		/// Gets the EPCMemBank bits as an array of unsigned 16-bit integers.
		/// </summary>
		/// <returns>Array of unsigned 16-bit integers holding the EPCMemBank bits.</returns>
		public ushort[] GetEPC()
		{
			// This is the instance's own storage, so callers must not modify it; changes would
			// alter equality and hash.
			return _epc;
		}


		/// <summary>
		/// Gets the word length of the EPCMemBank.
		/// </summary>
		/// <returns>Length of the EPCMemBank, in words (16-bit units).</returns>
		public byte GetEPCWordLength()
		{
			return _epcWordLength;
		}


		/// <inheritdoc/>
		public override string? ToString()
		{
			return ToString(null);
		}


		/// <summary>
		/// Returns a <see langword="string"/> that represents the EPCMemBank.
		/// </summary>
		/// <param name="separator">
		/// The string to be inserted between the EPC words. Can be null to not put any string in between.
		/// </param>
		/// <returns>
		/// Hex-ASCII EPCMemBank bits.
		/// </returns>
		public string ToString(string? separator)
		{
			var sb = new System.Text.StringBuilder();

			for (int i = 0; i < _epcWordLength; i++)
			{
				if (i > 0)
				{
					sb.Append(separator);
				}

				// Words are written last index first, four uppercase hex digits each: {0x1234,
				// 0x00AB} with "-" gives "00AB-1234".
				sb.Append(_epc[_epcWordLength - 1 - i].ToString("X4"));
			}

			return sb.ToString();
		}


		public static bool operator ==(EPC? a, EPC? b)
		{
			return a is null ? b is null : a.Equals(b);
		}


		public static bool operator !=(EPC? a, EPC? b)
		{
			return !(a == b);
		}


		public bool Equals(EPC? other)
		{
			if (other is null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return _epcWordLength == other._epcWordLength && _epc.SequenceEqual(other._epc);
		}


		public override bool Equals(object? other)
		{
			if (other is null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Requires the exact same runtime type, so a derived instance never equals a base one.
			if (other.GetType() != GetType())
			{
				return false;
			}

			return Equals((EPC)other);
		}


		public override int GetHashCode()
		{
			var hash = new HashCode();
			// Hashes the length and every word in order, matching what Equals compares.
			hash.Add(_epcWordLength);
			foreach (var word in _epc)
			{
				hash.Add(word);
			}
			return hash.ToHashCode();
		}
	}
}
