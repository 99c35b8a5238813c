/*
 * Part of the ELVINOR reader class that turns reader replies into tag records and turns commands
 * into little-endian byte frames. Outgoing commands follow one pattern: a stack buffer sized
 * exactly for the frame is filled by the Insert helpers, each of which writes at the start of the
 * span it is given and returns how many bytes it wrote, so callers keep a running byteIndex and
 * pass data[byteIndex..] to the next helper before handing the frame to _port.SendData. Incoming
 * payloads are decoded by ExtractTagFromData, which advances a ref span past every field it
 * consumes so the caller can read records one after another from the same buffer. Scramble applies
 * a CRC-16-keyed XOR to a buffer in place.
 */
using System.Buffers.Binary;

namespace BraviLio
{
	public partial class ELVINOR : IDisposable
	{
		/// <summary>
		/// Decodes one tag record from the front of buffer and leaves buffer pointing just past it.
		/// Optional fields are read in a fixed order (antenna, RSSI, timestamp, PC/XPC words,
		/// frequency and phase, RSSI in dBm, millisecond timestamp), each only when its bit is set
		/// in the mask, then the EPC, then the read count for Going records, then a payload chosen
		/// by the reply code. A field with too few bytes is skipped and left at its default, and
		/// the result becomes false, but parsing still continues with the next field.
		/// </summary>
		private static bool ExtractTagFromData(ushort hostCommAnswer, ComingGoingFlag comingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, ref ReadOnlySpan<byte> buffer, out EPCListEntry tag)
		{
			tag = default;
			bool returnValue = true;
			if (extendedResultFlagMask.HasFlag(ExtendedResultFlagMask.Antenna))
			{
				if (buffer.Length > 0)
				{
					tag.Port = buffer[0];
					buffer = buffer.Slice(1, buffer.Length - 1);
				}
				else
					returnValue = false;
			}
			if (extendedResultFlagMask.HasFlag(ExtendedResultFlagMask.RSSI))
			{
				if (buffer.Length > 0)
				{
					tag.RSSI = buffer[0];
					buffer = buffer.Slice(1, buffer.Length - 1);
				}
				else
					returnValue = false;
			}
			if (extendedResultFlagMask.HasFlag(ExtendedResultFlagMask.Timestamp))
			{
				if (buffer.Length > 3)
				{
					// Four bytes little-endian, so 01 00 00 00 gives 1.
					tag.Timestamp = BinaryPrimitives.ReadUInt32LittleEndian(buffer);
					buffer = buffer.Slice(4, buffer.Length - 4);
				}
				else
					returnValue = false;
			}
			if (extendedResultFlagMask.HasFlag(ExtendedResultFlagMask.ProtocolControl))
			{
				if (buffer.Length > 1)
				{
					tag.PC = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
					buffer = buffer.Slice(2, buffer.Length - 2);

					// Bit 0x0200 of the PC word means one more word, XPC1, follows; bit 0x8000 of
					// XPC1 in turn means XPC2 follows.
					if ((tag.PC & 0x0200) != 0)
					{
						if (buffer.Length > 1)
						{
							tag.XPC1 = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
							buffer = buffer.Slice(2, buffer.Length - 2);

							if ((tag.XPC1 & 0x8000) != 0)
							{
								if (buffer.Length > 1)
								{
									tag.XPC2 = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
									buffer = buffer.Slice(2, buffer.Length - 2);
								}
								else
									returnValue = false;
							}
						}
						else
							returnValue = false;
					}
				}
				else
					returnValue = false;
			}
			if (extendedResultFlagMask.HasFlag(ExtendedResultFlagMask.FrequencyTagPhase))
			{
				// Frequency and phase share five bytes: the low three bytes are the frequency and
				// the next two are the phase. For 10 20 30 40 50, Frequency is 0x302010 (0x40 is
				// masked off) and TagPhase is 0x5040.
				if (buffer.Length > 4)
				{
					tag.Frequency = BinaryPrimitives.ReadUInt32LittleEndian(buffer) & 0x00ffffff;
					tag.TagPhase = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(3, buffer.Length - 3));
					buffer = buffer.Slice(5, buffer.Length - 5);
				}
				else
					returnValue = false;
			}
			if (extendedResultFlagMask.HasFlag(ExtendedResultFlagMask.RSSI_DBM))
			{
				if (buffer.Length > 1)
				{
					tag.RSSIdBmValue = BinaryPrimitives.ReadInt16LittleEndian(buffer);
					buffer = buffer.Slice(2, buffer.Length - 2);
				}
				else
					returnValue = false;
			}
			if (extendedResultFlagMask.HasFlag(ExtendedResultFlagMask.Timestamp_MS))
			{
				if (buffer.Length > 7)
				{
					tag.TimestampUTCMilliseconds = BinaryPrimitives.ReadUInt64LittleEndian(buffer);
					buffer = buffer.Slice(8, buffer.Length - 8);
				}
				else
					returnValue = false;
			}
			// The EPC length byte counts 16-bit words, not bytes. A length of 0 yields an empty
			// EPC, while a buffer with no bytes left at all makes the result false.
			if (buffer.Length > 0)
			{
				byte epcLength = buffer[0];
				buffer = buffer.Slice(1, buffer.Length - 1);
				// Each word needs two bytes, so a length of 6 requires at least 12 remaining
				// bytes.
				if (buffer.Length >= epcLength << 1)
				{
					ushort[] epc = new ushort[epcLength];
					for (int index = 0; index < epcLength; index++)
					{
						epc[index] = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
						buffer = buffer.Slice(2, buffer.Length - 2);
					}
					tag.EPC = new EPC(epc);
				}
				else
					returnValue = false;
			}
			else
				returnValue = false;
			// Only Going records carry a two-byte read count after the EPC.
			if (comingGoingFlag == ComingGoingFlag.Going)
			{
				if (buffer.Length > 1)
				{
					tag.ReadCount = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
					buffer = buffer.Slice(2, buffer.Length - 2);
				}
				else
					returnValue = false;
			}
			// Command-specific payloads follow the EPC, chosen by the reply code.
			switch (hostCommAnswer)
			{
				case (ushort)HostCommAnswer.SyncReadDataAny:
				case (ushort)HostCommAnswer.SyncReadDataSpecific:
				case (ushort)HostCommAnswerAsync.ASyncReadDataAny:
				case (ushort)HostCommAnswerAsync.ASyncReadDataRaw:
				case (ushort)HostCommAnswer.SyncWriteDataAny:
				case (ushort)HostCommAnswer.SyncWriteDataSpecific:
				case (ushort)HostCommAnswer.SyncWriteMaskedDataAny:
				case (ushort)HostCommAnswer.SyncWriteMaskedDataSpecific:
				case (ushort)HostCommAnswer.SyncReadAfterWriteAny:
				case (ushort)HostCommAnswer.SyncReadAfterWriteSpecific:
				case (ushort)HostCommAnswerAsync.ASyncWriteDataAny:
				case (ushort)HostCommAnswerAsync.ASyncWriteMaskedDataAny:
				case (ushort)HostCommAnswerAsync.ASyncReadAfterWriteAny:
				case (ushort)HostCommAnswer.SyncLockAny:
				case (ushort)HostCommAnswer.SyncLockSpecific:
				case (ushort)HostCommAnswerAsync.ASyncLockAny:
				case (ushort)HostCommAnswer.SyncBlockEraseAny:
				case (ushort)HostCommAnswer.SyncBlockEraseSpecific:
				case (ushort)HostCommAnswerAsync.ASyncBlockEraseAny:
				case (ushort)HostCommAnswer.SyncKillAny:
				case (ushort)HostCommAnswer.SyncKillSpecific:
				case (ushort)HostCommAnswerAsync.ASyncKillAny:
				case (ushort)HostCommAnswer.SyncWriteEPCSpecific:
				case (ushort)HostCommAnswer.SyncWriteEPCToSingleTag:
				case (ushort)HostCommAnswer.SyncBlockPermalockAny:
				case (ushort)HostCommAnswer.SyncBlockPermalockSpecific:
				case (ushort)HostCommAnswerAsync.ASyncBlockPermalockAny:
				case (ushort)HostCommAnswer.SyncUntraceableAny:
				case (ushort)HostCommAnswer.SyncUntraceableSpecific:
				case (ushort)HostCommAnswerAsync.ASyncUntraceableAny:
				case (ushort)HostCommAnswer.SyncReadVarAny:
				case (ushort)HostCommAnswer.SyncReadVarSpecific:
				case (ushort)HostCommAnswer.SyncReadDataUntilEndOfBankAny:
				case (ushort)HostCommAnswer.SyncReadDataUntilEndOfBankSpecific:
				case (ushort)HostCommAnswerAsync.ASyncReadVarAny:
				case (ushort)HostCommAnswerAsync.ASyncReadDataUntilEndOfBankAny:
					// Command payloads are present only on Coming records; Going records end after
					// the read count.
					if (comingGoingFlag != ComingGoingFlag.Coming)
						break;
					if (buffer.Length > 0)
					{
						tag.TagErrorCode = (TagErrorCode)buffer[0];
						buffer = buffer.Slice(1, buffer.Length - 1);
						// When the tag reports an error, nothing after the error byte belongs to
						// this tag, so no further bytes are consumed.
						if (tag.TagErrorCode != TagErrorCode.NoError)
							break;
						// Only the ReadVar and ReadDataUntilEndOfBank replies insert a MoreWords
						// byte before the word count.
						if (hostCommAnswer == (ushort)HostCommAnswer.SyncReadVarAny || hostCommAnswer == (ushort)HostCommAnswer.SyncReadVarSpecific || hostCommAnswer == (ushort)HostCommAnswer.SyncReadDataUntilEndOfBankAny || hostCommAnswer == (ushort)HostCommAnswer.SyncReadDataUntilEndOfBankSpecific || hostCommAnswer == (ushort)HostCommAnswerAsync.ASyncReadVarAny || hostCommAnswer == (ushort)HostCommAnswerAsync.ASyncReadDataUntilEndOfBankAny)
						{
							if (buffer.Length > 0)
							{
								tag.MoreWords = buffer[0];
								buffer = buffer.Slice(1, buffer.Length - 1);
							}
							else
								returnValue = false;
						}
						if (buffer.Length > 0)
						{
							byte wordCount = buffer[0];
							buffer = buffer.Slice(1, buffer.Length - 1);
							// The word count works like the EPC length: 3 words need 6 bytes.
							if (buffer.Length >= wordCount << 1)
							{
								List<ushort> data = [];
								for (int index = 0; index < wordCount; index++)
								{
									data.Add(BinaryPrimitives.ReadUInt16LittleEndian(buffer));
									buffer = buffer.Slice(2, buffer.Length - 2);
								}
								tag.Data = data;
							}
							else
								returnValue = false;
						}
					}
					else
						returnValue = false;
					break;
				case (ushort)HostCommAnswer.SyncAuthenticateAny:
				case (ushort)HostCommAnswer.SyncAuthenticateSpecific:
				case (ushort)HostCommAnswer.SyncReadBufferAny:
				case (ushort)HostCommAnswer.SyncReadBufferSpecific:
				case (ushort)HostCommAnswerAsync.ASyncAuthenticateAny:
				case (ushort)HostCommAnswerAsync.ASyncReadBufferAny:
					if (comingGoingFlag != ComingGoingFlag.Coming)
						break;
					if (buffer.Length > 0)
					{
						tag.TagErrorCode = (TagErrorCode)buffer[0];
						buffer = buffer.Slice(1, buffer.Length - 1);
						if (tag.TagErrorCode != TagErrorCode.NoError)
							break;
						if (buffer.Length > 1)
						{
							ushort messageBits = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
							// Rounds bits up to whole bytes: 13 bits give (13 + 7) / 8 = 2 bytes
							// and 16 bits give 2, while 0 bits give 0 and consume nothing.
							int messageBytes = (messageBits + 7) / 8;
							buffer = buffer.Slice(2, buffer.Length - 2);
							if (buffer.Length >= messageBytes)
							{
								List<byte> gen2V2Message = [];
								gen2V2Message.AddRange(buffer.Slice(0, messageBytes));
								buffer = buffer.Slice(messageBytes, buffer.Length - messageBytes);
								tag.Gen2V2Message = new Gen2V2Message(messageBits, gen2V2Message);
							}
							else
								returnValue = false;
						}
						else
							returnValue = false;
					}
					else
						returnValue = false;
					break;
				case (ushort)HostCommAnswer.SyncSJ5511ActivateSecureModeAny:
				case (ushort)HostCommAnswer.SyncSJ5511ActivateSecureModeSpecific:
				case (ushort)HostCommAnswerAsync.ASyncSJ5511ActivateSecureModeAny:
					if (comingGoingFlag != ComingGoingFlag.Coming)
						break;
					if (buffer.Length > 0)
					{
						tag.TagErrorCode = (TagErrorCode)buffer[0];
						buffer = buffer.Slice(1, buffer.Length - 1);
						if (tag.TagErrorCode != TagErrorCode.NoError)
							break;
						if (buffer.Length > 0)
						{
							// One flag byte follows; it is sliced off so that the next tag
							// starts after it.
							tag.SJ5511Data = new SJ5511Data(buffer[0] > 0, false, Array.Empty<byte>());
							buffer = buffer.Slice(1, buffer.Length - 1);
						}
						else
							returnValue = false;
					}
					else
						returnValue = false;
					break;
				case (ushort)HostCommAnswer.SyncSJ5511AuthenticateOBUAny:
				case (ushort)HostCommAnswer.SyncSJ5511AuthenticateOBUSpecific:
				case (ushort)HostCommAnswerAsync.ASyncSJ5511AuthenticateOBUAny:
					if (comingGoingFlag != ComingGoingFlag.Coming)
						break;
					if (buffer.Length > 0)
					{
						tag.TagErrorCode = (TagErrorCode)buffer[0];
						buffer = buffer.Slice(1, buffer.Length - 1);
						if (tag.TagErrorCode != TagErrorCode.NoError)
							break;
						// Needs at least 33 bytes: one flag byte, then 32 data bytes.
						if (buffer.Length > 32)
						{
							List<byte> sj5511Epc = [];
							tag.SJ5511Data = new SJ5511Data(false, buffer[0] > 0, sj5511Epc);
							buffer = buffer.Slice(1, buffer.Length - 1);
							sj5511Epc.AddRange(buffer.Slice(0, 32));
							buffer = buffer.Slice(32, buffer.Length - 32);
						}
						else
							returnValue = false;
					}
					else
						returnValue = false;
					break;
				case (ushort)HostCommAnswer.SyncMultiReadDataAny:
				case (ushort)HostCommAnswer.SyncMultiReadDataSpecific:
				case (ushort)HostCommAnswerAsync.ASyncMultiReadDataAny:
					if (comingGoingFlag != ComingGoingFlag.Coming)
						break;
					if (buffer.Length > 3)
					{
						List<MultiReadDataResult> multiReadDataResults = [];
						// The count is a full 32-bit value from the reader. Each entry shorter
						// than expected sets the result to false; the loop ends where the data
						// ends, however large the count.
						uint multiReadDataResultCount = BinaryPrimitives.ReadUInt32LittleEndian(buffer);
						buffer = buffer.Slice(4, buffer.Length - 4);
						for (int multiReadDataResultIndex = 0; multiReadDataResultIndex < multiReadDataResultCount; multiReadDataResultIndex++)
						{
							if (buffer.Length > 0)
							{
								List<ushort> data = [];
								MultiReadDataResult multiReadDataResult = new((TagErrorCode)buffer[0], data);
								buffer = buffer.Slice(1, buffer.Length - 1);
								// An entry with an error code holds only that byte, and its data
								// list stays empty.
								if (multiReadDataResult.TagErrorCode == TagErrorCode.NoError)
								{
									if (buffer.Length > 0)
									{
										byte wordCount = buffer[0];
										buffer = buffer.Slice(1, buffer.Length - 1);
										if (buffer.Length >= wordCount << 1)
										{
											for (int wordIndex = 0; wordIndex < wordCount; wordIndex++)
											{
												data.Add(BinaryPrimitives.ReadUInt16LittleEndian(buffer));
												buffer = buffer.Slice(2, buffer.Length - 2);
											}
										}
										else
											returnValue = false;
									}
									else
										returnValue = false;
								}
								// The entry is added even when its word data was too short, so
								// each error byte read produces one entry.
								multiReadDataResults.Add(multiReadDataResult);
							}
							else
							{
								returnValue = false;
								break;
							}
						}
						tag.MultiReadDataResult = multiReadDataResults;
					}
					else
						returnValue = false;
					break;
				case (ushort)HostCommAnswer.SyncReadAndAuthenticateAny:
				case (ushort)HostCommAnswer.SyncReadAndAuthenticateSpecific:
				case (ushort)HostCommAnswerAsync.ASyncReadAndAuthenticateAny:
					if (comingGoingFlag != ComingGoingFlag.Coming)
						break;
					if (buffer.Length > 0)
					{
						tag.TagErrorCode = (TagErrorCode)buffer[0];
						buffer = buffer.Slice(1, buffer.Length - 1);
						if (tag.TagErrorCode != TagErrorCode.NoError)
							break;
						if (buffer.Length > 0)
						{
							byte wordCount = buffer[0];
							buffer = buffer.Slice(1, buffer.Length - 1);
							if (buffer.Length >= wordCount << 1)
							{
								List<ushort> data = [];
								for (int index = 0; index < wordCount; index++)
								{
									data.Add(BinaryPrimitives.ReadUInt16LittleEndian(buffer));
									buffer = buffer.Slice(2, buffer.Length - 2);
								}
								tag.Data = data;
								if (buffer.Length > 1)
								{
									ushort messageBits = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
									int messageBytes = (messageBits + 7) / 8;
									buffer = buffer.Slice(2, buffer.Length - 2);
									if (buffer.Length >= messageBytes)
									{
										List<byte> gen2V2Message = [];
										gen2V2Message.AddRange(buffer.Slice(0, messageBytes));
										buffer = buffer.Slice(messageBytes, buffer.Length - messageBytes);
										tag.Gen2V2Message = new Gen2V2Message(messageBits, gen2V2Message);
									}
									else
										returnValue = false;
								}
								else
									returnValue = false;
							}
							else
								returnValue = false;
						}
					}
					else
						returnValue = false;
					break;
				case (ushort)HostCommAnswer.OpenNonInventoriedTag:
				case (ushort)HostCommAnswer.OpenSpecificTag:
					// These replies are parsed whether the record is Coming or Going. A handle
					// shorter than two bytes is skipped without making the result false.
					if (buffer.Length > 1)
					{
						tag.TagHandle = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
						buffer = buffer.Slice(2, buffer.Length - 2);
					}
					break;
				case (ushort)HostCommAnswer.OpenNonInventoriedTagAndSJ5511AuthenticateOBU:
					// Requires three bytes: a two-byte handle followed by the error code at offset
					// 2.
					if (buffer.Length > 2)
					{
						tag.TagHandle = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
						tag.TagErrorCode = (TagErrorCode)buffer[2];
						buffer = buffer.Slice(3, buffer.Length - 3);
						if (tag.TagErrorCode != TagErrorCode.NoError)
							break;
						if (buffer.Length > 32)
						{
							List<byte> sj5511Epc = [];
							tag.SJ5511Data = new SJ5511Data(false, buffer[0] > 0, sj5511Epc);
							buffer = buffer.Slice(1, buffer.Length - 1);
							sj5511Epc.AddRange(buffer.Slice(0, 32));
							buffer = buffer.Slice(32, buffer.Length - 32);
						}
						else
							returnValue = false;
					}
					break;
				case (ushort)HostCommAnswer.SyncSendChallengeAndGetResponseAny:
					if (buffer.Length > 1)
					{
						ushort messageBits = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
						int messageBytes = (messageBits + 7) / 8;
						buffer = buffer.Slice(2, buffer.Length - 2);
						// A message of zero bits means only the two-byte length is consumed and
						// Gen2V2Message is left unset.
						if (messageBytes > 0)
						{
							if (buffer.Length >= messageBytes)
							{
								List<byte> gen2V2Message = [];
								gen2V2Message.AddRange(buffer.Slice(0, messageBytes));
								buffer = buffer.Slice(messageBytes, buffer.Length - messageBytes);
								tag.Gen2V2Message = new Gen2V2Message(messageBits, gen2V2Message);
							}
							else
								returnValue = false;
						}
					}
					break;
			}

			// Reply codes not listed in the switch add no payload, so the record ends after the
			// EPC or read count.
			return returnValue;
		}

		#region Handling Messages

		#region Insert Data into buffer

		/// <summary>
		/// The command code goes first in every frame as two bytes, low byte first.
		/// </summary>
		private static int InsertCommand(Span<byte> buffer, HostCommCommand hostCommCommand)
		{
			BinaryPrimitives.WriteUInt16LittleEndian(buffer, (ushort)hostCommCommand);
			return 2;
		}

		/// <summary>
		/// Writes the word count as one byte, then each word little-endian. The return value is 1
		/// plus 2 per word written, for example 13 for a six-word EPC.
		/// </summary>
		private static int InsertEPC(Span<byte> buffer, EPC epc)
		{
			int byteIndex = 0;
			buffer[byteIndex++] = epc.GetEPCWordLength();
			foreach (ushort epcWord in epc.GetEPC())
			{
				BinaryPrimitives.WriteUInt16LittleEndian(buffer.Slice(byteIndex, buffer.Length - byteIndex), epcWord);
				byteIndex += 2;
			}
			return byteIndex;
		}

		private static int InsertBool(Span<byte> buffer, bool data)
		{
			// True is sent as 0xFF, not 1.
			buffer[0] = (byte)(data ? 255 : 0);
			return 1;
		}

		/// <summary>
		/// Writes only the low dataLength bytes, low byte first. For 0x12345678 with length 3 it
		/// writes 78 56 34 and returns 3; a length of 0 writes nothing, and any length above 4
		/// writes four bytes.
		/// </summary>
		private static int InsertUInt32(Span<byte> buffer, uint data, byte dataLength = 4)
		{
			int byteIndex = 0;

			if (dataLength > 0)
				buffer[byteIndex++] = (byte)(data);
			if (dataLength > 1)
				buffer[byteIndex++] = (byte)(data >> 8);
			if (dataLength > 2)
				buffer[byteIndex++] = (byte)(data >> 16);
			if (dataLength > 3)
				buffer[byteIndex++] = (byte)(data >> 24);

			return byteIndex;
		}

		private static int InsertInt32(Span<byte> buffer, int data)
		{
			BinaryPrimitives.WriteInt32LittleEndian(buffer, data);
			return 4;
		}

		private static int InsertUInt16(Span<byte> buffer, ushort data)
		{
			BinaryPrimitives.WriteUInt16LittleEndian(buffer, data);
			return 2;
		}

		private static int InsertUInt8(Span<byte> buffer, byte data)
		{
			buffer[0] = data;
			return 1;
		}

		private static int InsertUInt8s(Span<byte> buffer, ReadOnlySpan<byte> data, int dataLength, bool insertLengthAs1Byte, bool insertLengthAs4Bytes)
		{
			// Throws ArgumentOutOfRangeException when dataLength exceeds the span, before anything
			// is written.
			ArgumentOutOfRangeException.ThrowIfGreaterThan(dataLength, data.Length, nameof(data));
			int byteIndex = 0;

			// Both length prefixes may be written, one-byte first. They take data.Length, while
			// dataLength limits only how many elements are copied.
			if (insertLengthAs1Byte)
				buffer[byteIndex++] = (byte)data.Length;

			if (insertLengthAs4Bytes)
			{
				BinaryPrimitives.WriteInt32LittleEndian(buffer.Slice(byteIndex, buffer.Length - byteIndex), data.Length);
				byteIndex += 4;
			}

			for (int index = 0; index < dataLength; index++)
				buffer[byteIndex++] = data[index];
			return byteIndex;
		}

		private static int InsertUInt16s(Span<byte> buffer, ReadOnlySpan<ushort> data, int dataLength, bool insertLengthAs1Byte, bool insertLengthAs4Bytes)
		{
			// Same layout as InsertUInt8s, but each element takes two little-endian bytes, so the
			// return value is the prefix bytes plus 2 × dataLength.
			ArgumentOutOfRangeException.ThrowIfGreaterThan(dataLength, data.Length, nameof(data));
			int byteIndex = 0;

			if (insertLengthAs1Byte)
				buffer[byteIndex++] = (byte)data.Length;

			if (insertLengthAs4Bytes)
			{
				BinaryPrimitives.WriteInt32LittleEndian(buffer.Slice(byteIndex, buffer.Length - byteIndex), data.Length);
				byteIndex += 4;
			}

			for (int index = 0; index < dataLength; index++)
			{
				BinaryPrimitives.WriteUInt16LittleEndian(buffer.Slice(byteIndex, buffer.Length - byteIndex), data[index]);
				byteIndex += 2;
			}
			return byteIndex;
		}

		/// <summary>
		/// Scrambles data in place over the given number of rounds. Each round first computes a
		/// CRC-16 over the current bytes, so every round keys off the output of the round before.
		/// Empty data or zero rounds leave the buffer unchanged.
		/// </summary>
		private static void Scramble(ref Span<byte> data, uint rounds)
		{
			if (data.Length > 0 && rounds > 0)
			{
				for (uint scrambleIndex = 0; scrambleIndex < rounds; scrambleIndex++)
				{
					ushort crcTemp = 0;                     // Initialize CRC16 value to 0.
					foreach (byte dataByte in data)
						CRC16AddByte(ref crcTemp, dataByte);

					// The CRC stays fixed while this loop runs. Each byte is XORed with its low
					// byte, and the following byte with its high byte, so every byte after the
					// first gets both. With CRC 0xABCD over three bytes, byte 0 is XORed with 0xCD
					// and bytes 1 and 2 with 0xAB ^ 0xCD = 0x66.
					for (int index = 0; index < data.Length; index++)
					{
						ref byte dataByte = ref data[index];
						dataByte = (byte)(dataByte ^ crcTemp);

						if (data.Length > index + 1)
						{
							ref byte nextDataByte = ref data[index + 1];
							nextDataByte = (byte)(nextDataByte ^ (crcTemp >> 8));
						}
					}
				}
			}
		}

		/// <summary>
		/// Bitwise CRC-16 with polynomial 0x1021, MSB first.
		/// </summary>
		private static void CRC16AddByte(ref ushort crc, byte dataByte)
		{
			const ushort poly = 0x1021;               // CRC Polynomial ('10001000000100001')

			// Shifting dataByte left on each pass moves its next lower bit into the 0x80 test, so
			// eight passes feed the whole byte in.
			for (int bit = 0; bit < 8; bit++)
			{
				// If the bit and CRC's MSB do not match
				if (((crc ^ ((dataByte & 0x80) == 0x80 ? 0x8000 : 0)) & 0x8000) == 0x8000)
					crc = (ushort)((crc << 1) ^ poly);	// XOR the bit and CRC with the polynomial
				else
					crc = (ushort)(crc << 1);			// Shift the CRC value by one bit

				dataByte <<= 1;							// Shift the data being correlated by one bit
			}
		}
		#endregion Insert Data into buffer

		#endregion Handling Messages
		#region Methods

		#region General

		public ReaderErrorCode ConnectReader(CommunicationConfigData communicationConfigData)
		{
			// A false return from the port is reported as CommunicationError; there is no other
			// failure code.
			if (!_port.ConnectReader(communicationConfigData))
				return ReaderErrorCode.CommunicationError;

			return ReaderErrorCode.NoError;
		}

		public ReaderErrorCode DisconnectReader()
		{
			if (!_port.DisconnectReader())
				return ReaderErrorCode.CommunicationError;

			return ReaderErrorCode.NoError;
		}

		public ResultHandlerGetModeDelegate ResultHandlerGetMode { get; set; }

		/// <summary>
		/// Only sends the request. NoError means SendData accepted the two-byte frame, not that the
		/// reader has answered.
		/// </summary>
		public ReaderErrorCode GetMode()
		{
			int byteIndex = 0;
			Span<byte> data = stackalloc byte[2];
			byteIndex += InsertCommand(data[byteIndex..], HostCommCommand.GetMode);
			if (!_port.SendData(data, byteIndex))
				return ReaderErrorCode.CommunicationError;

			return ReaderErrorCode.NoError;
		}

		public ResultHandlerSetModeDelegate ResultHandlerSetMode { get; set; }

		public ReaderErrorCode SetMode(CommandFunctionMode commandFunctionMode)
		{
			int byteIndex = 0;
			// Three bytes: a two-byte command code plus one mode byte.
			Span<byte> data = stackalloc byte[3];
			byteIndex += InsertCommand(data[byteIndex..], HostCommCommand.SetMode);
			byteIndex += InsertUInt8(data[byteIndex..], (byte)commandFunctionMode);
			if (!_port.SendData(data, byteIndex))
				return ReaderErrorCode.CommunicationError;

			return ReaderErrorCode.NoError;
		}

		public ResultHandlerGetCommunicationStandardDelegate ResultHandlerGetCommunicationStandard { get; set; }

		public ReaderErrorCode GetCommunicationStandard()
		{
			int byteIndex = 0;
			Span<byte> data = stackalloc byte[2];
			byteIndex += InsertCommand(data[byteIndex..], HostCommCommand.GetCommunicationStandard);
			if (!_port.SendData(data, byteIndex))
				return ReaderErrorCode.CommunicationError;

			return ReaderErrorCode.NoError;
		}

		public ResultHandlerSetCommunicationStandardDelegate ResultHandlerSetCommunicationStandard { get; set; }

		public ReaderErrorCode SetCommunicationStandard(CommunicationStandard communicationStandard)
		{
			int byteIndex = 0;
			Span<byte> data = stackalloc byte[3];
			byteIndex += InsertCommand(data[byteIndex..], HostCommCommand.SetCommunicationStandard);
			byteIndex += InsertUInt8(data[byteIndex..], (byte)communicationStandard);
			if (!_port.SendData(data, byteIndex))
				return ReaderErrorCode.CommunicationError;

			return ReaderErrorCode.NoError;
		}

		/// <summary>
		/// A separate auto-property; assigning it leaves ResultHandlerGetERPPower unchanged.
		/// </summary>
		[Obsolete("Use ResultHandlerGetERPPower instead")]
		public ResultHandlerGetERPPowerDelegate ResultHandlerGetPortPower { get; set; }

		public ResultHandlerGetERPPowerDelegate ResultHandlerGetERPPower { get; set; }

		[Obsolete("Use GetERPPower instead")]
		public ReaderErrorCode GetPortPower(byte port)
		{
			// Forwards the port number unchanged to GetERPPower.
			return GetERPPower(port);
		}

		public ReaderErrorCode GetERPPower(byte port)
		{
			int byteIndex = 0;
			Span<byte> data = stackalloc byte[3];
			// The frame uses the GetPortPower command code, followed by one port byte.
			byteIndex += InsertCommand(data[byteIndex..], HostCommCommand.GetPortPower);
			byteIndex += InsertUInt8(data[byteIndex..], port);
			if (!_port.SendData(data, byteIndex))
				return ReaderErrorCode.CommunicationError;

			return ReaderErrorCode.NoError;
		}

		[Obsolete("Use ResultHandlerSetERPPower instead")]
		public ResultHandlerSetERPPowerDelegate ResultHandlerSetPortPower { get; set; }

		public ResultHandlerSetERPPowerDelegate ResultHandlerSetERPPower { get; set; }

		[Obsolete("Use SetERPPower instead")]
		public ReaderErrorCode SetPortPower(byte port, byte erpPower)
		{
			// Forwards both arguments unchanged to SetERPPower.
			return SetERPPower(port, erpPower);
		}

		#endregion General
		#endregion Methods

		/// <summary>
		/// The port argument is not used. The error is raised only if a handler is assigned;
		/// otherwise the null-conditional call does nothing.
		/// </summary>
		private void ConnectionError(Port port)
		{
			ResultHandlerInternalError?.Invoke(this, InternalError.CommunicationLost);
		}
	}
}
