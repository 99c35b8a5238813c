/*
 * Builds command frames for the reader and sends them over _port. The commands cover session and
 * target, initial Q, air-communication error limits, observed-list counts, select filters, GPIO
 * outputs and action lists, LEDs, the KRAI port commands, query entries, antennas, frequency,
 * carrier, power and VSWR measurements, inventory and opening tags. Every method fills a byte span
 * in the same order: InsertCommand writes the 2 command bytes, then one Insert helper per
 * parameter appends its field and returns how many bytes it wrote. The running insertOffset places
 * each next field and finally tells SendData how many bytes to send. Each method returns
 * CommunicationError when SendData reports false and NoError otherwise; none of them reads the
 * reader's reply.
 */
using System;
using System.Collections.Generic;

namespace BraviLio
{
    /// <summary>
    /// Type Definition for Host To Reader Command Execution
    /// </summary>
    public partial class ELVINOR : IDisposable
    {
        /// <summary>
        /// See HostCommCommand.SetSelSessionAndTarget
        /// </summary>
        public ReaderErrorCode SetSelSessionAndTarget(Sel sel, Session session, Target target)
        {
            // insertOffset is where the next field starts and, at the end, the total written.
            // Because each helper returns its byte count, the slice toWrite[insertOffset..] always
            // begins just past the previous field.
            int insertOffset = 0;
            // 5 bytes: 2 for the command, then one each for sel, session and target.
            Span<byte> toWrite = stackalloc byte[5];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.SetSelSessionAndTarget);
            // Each enum goes out as its numeric value cast to a single byte, in the order sel,
            // session, target.
            insertOffset += InsertUInt8(toWrite[insertOffset..], (byte)sel);
            insertOffset += InsertUInt8(toWrite[insertOffset..], (byte)session);
            insertOffset += InsertUInt8(toWrite[insertOffset..], (byte)target);

            // Only the first insertOffset bytes are sent. NoError means only that SendData
            // returned true; the result of the command itself is not read here.
            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GetInitialQ
        /// </summary>
        public ResultHandlerGetInitialQDelegate? ResultHandlerGetInitialQ { get; set; }

        /// <summary>
        /// See HostCommCommand.GetInitialQ
        /// </summary>
        public ReaderErrorCode GetInitialQ()
        {
            int insertOffset = 0;
            // A bare query: the 2-byte buffer holds just the command, so the value asked for is
            // not part of this method's return.
            Span<byte> toWrite = stackalloc byte[2];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GetInitialQ);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function SetInitialQ
        /// </summary>
        public ResultHandlerSetInitialQDelegate? ResultHandlerSetInitialQ { get; set; }

        /// <summary>
        /// See HostCommCommand.SetInitialQ
        /// </summary>
        public ReaderErrorCode SetInitialQ(byte initialQ)
        {
            int insertOffset = 0;
            // 3 bytes: the command plus initialQ as one byte. No range check is made, so any value
            // from 0 to 255 goes out as given.
            Span<byte> toWrite = stackalloc byte[3];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.SetInitialQ);
            insertOffset += InsertUInt8(toWrite[insertOffset..], initialQ);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GetMaxAirCommErrors
        /// </summary>
        public ResultHandlerGetMaxAirCommErrorsDelegate? ResultHandlerGetMaxAirCommErrors { get; set; }

        /// <summary>
        /// See HostCommCommand.GetMaxAirCommErrors
        /// </summary>
        public ReaderErrorCode GetMaxAirCommErrors()
        {
            int insertOffset = 0;
            // Command-only frame, the same 2-byte shape as GetInitialQ.
            Span<byte> toWrite = stackalloc byte[2];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GetMaxAirCommErrors);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function SetMaxAirCommErrors
        /// </summary>
        public ResultHandlerSetMaxAirCommErrorsDelegate? ResultHandlerSetMaxAirCommErrors { get; set; }

        /// <summary>
        /// See HostCommCommand.SetMaxAirCommErrors
        /// </summary>
        public ReaderErrorCode SetMaxAirCommErrors(byte maxAirCommErrors)
        {
            int insertOffset = 0;
            // 3 bytes: the command and the one-byte limit, sent without any check.
            Span<byte> toWrite = stackalloc byte[3];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.SetMaxAirCommErrors);
            insertOffset += InsertUInt8(toWrite[insertOffset..], maxAirCommErrors);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GetASyncObservedListParameters
        /// </summary>
        public ResultHandlerGetASyncObservedListParametersDelegate? ResultHandlerGetASyncObservedListParameters { get; set; }

        /// <summary>
        /// See HostCommCommand.GetASyncObservedListParameters
        /// </summary>
        public ReaderErrorCode GetASyncObservedListParameters()
        {
            int insertOffset = 0;
            // Command-only; the three counts that SetASyncObservedListParameters writes are not
            // returned by this method.
            Span<byte> toWrite = stackalloc byte[2];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GetASyncObservedListParameters);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function SetASyncObservedListParameters
        /// </summary>
        public ResultHandlerSetASyncObservedListParametersDelegate? ResultHandlerSetASyncObservedListParameters { get; set; }

        /// <summary>
        /// See HostCommCommand.SetASyncObservedListParameters
        /// </summary>
        public ReaderErrorCode SetASyncObservedListParameters(byte glimpsedTimeoutCount, byte observedThresholdCount, byte observedTimeoutCount)
        {
            int insertOffset = 0;
            // 5 bytes: the command, then three one-byte counts.
            Span<byte> toWrite = stackalloc byte[5];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.SetASyncObservedListParameters);
            // The order is fixed as glimpsed timeout, observed threshold, observed timeout.
            // Passing the arguments in a different order sets the wrong counts and raises no
            // error.
            insertOffset += InsertUInt8(toWrite[insertOffset..], glimpsedTimeoutCount);
            insertOffset += InsertUInt8(toWrite[insertOffset..], observedThresholdCount);
            insertOffset += InsertUInt8(toWrite[insertOffset..], observedTimeoutCount);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GetSelectFilterOnOff
        /// </summary>
        public ResultHandlerGetSelectFilterOnOffDelegate? ResultHandlerGetSelectFilterOnOff { get; set; }

        /// <summary>
        /// See HostCommCommand.GetSelectFilterOnOff
        /// </summary>
        public ReaderErrorCode GetSelectFilterOnOff(byte filter)
        {
            int insertOffset = 0;
            // 3 bytes: the command and the filter number, so each call asks about one filter.
            Span<byte> toWrite = stackalloc byte[3];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GetSelectFilterOnOff);
            insertOffset += InsertUInt8(toWrite[insertOffset..], filter);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function SetSelectFilterOnOff
        /// </summary>
        public ResultHandlerSetSelectFilterOnOffDelegate? ResultHandlerSetSelectFilterOnOff { get; set; }

        /// <summary>
        /// See HostCommCommand.SetSelectFilterOnOff
        /// </summary>
        public ReaderErrorCode SetSelectFilterOnOff(byte filter, OnOffFlag onOffFlag)
        {
            int insertOffset = 0;
            // 4 bytes: the command, the filter number, then the OnOffFlag cast to one byte.
            Span<byte> toWrite = stackalloc byte[4];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.SetSelectFilterOnOff);
            insertOffset += InsertUInt8(toWrite[insertOffset..], filter);
            insertOffset += InsertUInt8(toWrite[insertOffset..], (byte)onOffFlag);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GetSelectFilterData
        /// </summary>
        public ResultHandlerGetSelectFilterDataDelegate? ResultHandlerGetSelectFilterData { get; set; }

        /// <summary>
        /// See HostCommCommand.GetSelectFilterData
        /// </summary>
        public ReaderErrorCode GetSelectFilterData(byte filter)
        {
            int insertOffset = 0;
            // Same 3-byte command-plus-filter shape as GetSelectFilterOnOff, with a different
            // command code.
            Span<byte> toWrite = stackalloc byte[3];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GetSelectFilterData);
            insertOffset += InsertUInt8(toWrite[insertOffset..], filter);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function SetSelectFilterData
        /// </summary>
        public ResultHandlerSetSelectFilterDataDelegate? ResultHandlerSetSelectFilterData { get; set; }

        /// <summary>
        /// See HostCommCommand.SetSelectFilterData
        /// </summary>
        public ReaderErrorCode SetSelectFilterData(byte filter, OnOffFlag enOnOffFlag, byte target, byte action, TagMemoryBank tagMemoryBank, uint bitPointer, byte maskBitLength, IEnumerable<byte> mask)
        {
            // A null mask throws ArgumentNullException before anything is built or sent.
            ArgumentNullException.ThrowIfNull(mask, nameof(mask));
            // An array is used as it is. Any other sequence is enumerated once into a new array,
            // so its length is known before the buffer is sized.
            byte[] maskBytes = mask as byte[] ?? [.. mask];
            // More than 31 mask bytes throws ArgumentOutOfRangeException, which also keeps the
            // stack buffer at no more than 12 + 31 = 43 bytes. An empty mask is allowed and gives
            // a 12-byte frame.
            ArgumentOutOfRangeException.ThrowIfGreaterThan(maskBytes.Length, 31, nameof(mask));

            int insertOffset = 0;
            // 12 fixed bytes: 2 for the command; five single bytes for filter, flag, target,
            // action and memory bank; 4 for bitPointer; 1 for maskBitLength. With a 4-byte mask
            // the frame is 16 bytes.
            Span<byte> toWrite = stackalloc byte[12 + maskBytes.Length];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.SetSelectFilterData);
            insertOffset += InsertUInt8(toWrite[insertOffset..], filter);
            insertOffset += InsertUInt8(toWrite[insertOffset..], (byte)enOnOffFlag);
            insertOffset += InsertUInt8(toWrite[insertOffset..], target);
            insertOffset += InsertUInt8(toWrite[insertOffset..], action);
            insertOffset += InsertUInt8(toWrite[insertOffset..], (byte)tagMemoryBank);
            // bitPointer takes 4 bytes, the width passed to InsertUInt32.
            insertOffset += InsertUInt32(toWrite[insertOffset..], bitPointer, 4);
            // maskBitLength goes out as given. It is neither derived from nor compared with the
            // number of mask bytes that follow.
            insertOffset += InsertUInt8(toWrite[insertOffset..], maskBitLength);
            // With both flags false the mask is written bare, with no length prefix. This matches
            // the sizing, which adds only maskBytes.Length; the action-list methods pass true as
            // the last flag and count 4 extra bytes.
            insertOffset += InsertUInt8s(toWrite[insertOffset..], maskBytes, maskBytes.Length, false, false);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GPIOGetIOData
        /// </summary>
        public ResultHandlerGPIOGetIODataDelegate? ResultHandlerGPIOGetIOData { get; set; }

        /// <summary>
        /// See HostCommCommand.GPIOGetIOData
        /// </summary>
        public ReaderErrorCode GPIOGetIOData(byte ioCard)
        {
            int insertOffset = 0;
            // 3 bytes: the command and the ioCard byte.
            Span<byte> toWrite = stackalloc byte[3];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GPIOGetIOData);
            insertOffset += InsertUInt8(toWrite[insertOffset..], ioCard);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GPIOSetOutput
        /// </summary>
        public ResultHandlerGPIOSetOutputDelegate? ResultHandlerGPIOSetOutput { get; set; }

        /// <summary>
        /// See HostCommCommand.GPIOSetOutput
        /// </summary>
        public ReaderErrorCode GPIOSetOutput(byte ioCard, byte output, ushort time)
        {
            int insertOffset = 0;
            // 6 bytes: the command, ioCard, output, then time as a 2-byte value.
            Span<byte> toWrite = stackalloc byte[6];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GPIOSetOutput);
            insertOffset += InsertUInt8(toWrite[insertOffset..], ioCard);
            insertOffset += InsertUInt8(toWrite[insertOffset..], output);
            // time is the only 2-byte field here. Its byte order is whatever InsertUInt16 uses,
            // the same as in SetLED and KRAISetLED.
            insertOffset += InsertUInt16(toWrite[insertOffset..], time);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GPIOAddActionToActionlist
        /// </summary>
        public ResultHandlerGPIOAddActionToActionlistDelegate? ResultHandlerGPIOAddActionToActionlist { get; set; }

        /// <summary>
        /// See HostCommCommand.GPIOAddActionToActionlist. The action list number, then the action's
        /// length as 4 bytes and its bytes, as GPIOGetActionlist returns each action.
        /// </summary>
        public ReaderErrorCode GPIOAddActionToActionlist(byte actionList, IEnumerable<byte> data)
        {
            // A null data sequence throws ArgumentNullException. An empty one is allowed and still
            // gets its 4-byte length field.
            ArgumentNullException.ThrowIfNull(data);
            // An array is reused; any other sequence is copied once so that its length can size
            // the buffer.
            byte[] action = data as byte[] ?? [.. data];
            int insertOffset = 0;
            // 7 + length bytes: 2 for the command, 1 for the list number, 4 for the length prefix,
            // then the action bytes; a 10-byte action gives 17. Since the action's size has no
            // cap, the buffer is a heap array rather than stackalloc.
            Span<byte> toWrite = new byte[7 + action.Length];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GPIOAddActionToActionlist);
            insertOffset += InsertUInt8(toWrite[insertOffset..], actionList);
            // The flags false, true put the action's 4-byte length before its bytes, matching the
            // 4 extra bytes counted in the buffer size.
            insertOffset += InsertUInt8s(toWrite[insertOffset..], action, action.Length, false, true);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GPIOClearActionlist
        /// </summary>
        public ResultHandlerGPIOClearActionlistDelegate? ResultHandlerGPIOClearActionlist { get; set; }

        /// <summary>
        /// See HostCommCommand.GPIOClearActionlist
        /// </summary>
        public ReaderErrorCode GPIOClearActionlist(byte actionList, IEnumerable<byte> data)
        {
            int insertOffset = 0;
            // 3 bytes: the command and the actionList number.
            Span<byte> toWrite = stackalloc byte[3];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GPIOClearActionlist);
            insertOffset += InsertUInt8(toWrite[insertOffset..], actionList);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GPIOAssignInputToActionlist
        /// </summary>
        public ResultHandlerGPIOAssignInputToActionlistDelegate? ResultHandlerGPIOAssignInputToActionlist { get; set; }

        /// <summary>
        /// See HostCommCommand.GPIOAssignInputToActionlist
        /// </summary>
        public ReaderErrorCode GPIOAssignInputToActionlist(byte ioCard, byte input, byte edge, byte actionList)
        {
            int insertOffset = 0;
            // 6 bytes: the command, then ioCard, input, edge and actionList, one byte each in that
            // order. The edge value is sent as given.
            Span<byte> toWrite = stackalloc byte[6];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GPIOAssignInputToActionlist);
            insertOffset += InsertUInt8(toWrite[insertOffset..], ioCard);
            insertOffset += InsertUInt8(toWrite[insertOffset..], input);
            insertOffset += InsertUInt8(toWrite[insertOffset..], edge);
            insertOffset += InsertUInt8(toWrite[insertOffset..], actionList);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GPIOGetActionlist
        /// </summary>
        public ResultHandlerGPIOGetActionlistDelegate? ResultHandlerGPIOGetActionlist { get; set; }

        /// <summary>
        /// See HostCommCommand.GPIOGetActionlist
        /// </summary>
        public ReaderErrorCode GPIOGetActionlist(byte actionList)
        {
            int insertOffset = 0;
            // 3 bytes: the command and the number of the list to read back.
            Span<byte> toWrite = stackalloc byte[3];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GPIOGetActionlist);
            insertOffset += InsertUInt8(toWrite[insertOffset..], actionList);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GPIOSetActionlist
        /// </summary>
        public ResultHandlerGPIOSetActionlistDelegate? ResultHandlerGPIOSetActionlist { get; set; }

        /// <summary>
        /// See HostCommCommand.GPIOSetActionlist. The action list number, then each action as its
        /// length in 4 bytes and its bytes, the layout in which GPIOGetActionlist returns the list.
        /// </summary>
        public ReaderErrorCode GPIOSetActionlist(byte actionList, IEnumerable<IEnumerable<byte>> actions)
        {
            // A null outer sequence throws ArgumentNullException.
            ArgumentNullException.ThrowIfNull(actions);
            // Each action becomes an array up front, reusing arrays and copying other sequences.
            // This lets the total size be summed before allocation and enumerates each inner
            // sequence only once.
            byte[][] actionArrays = [.. actions.Select(action => action as byte[] ?? [.. action])];
            int insertOffset = 0;
            // 3 bytes for the command and list number, plus 4 + length for each action. Actions of
            // 3 and 5 bytes give 3 + 7 + 9 = 19; no actions gives a 3-byte frame carrying only the
            // list number.
            Span<byte> toWrite = new byte[3 + actionArrays.Sum(action => 4 + action.Length)];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GPIOSetActionlist);
            insertOffset += InsertUInt8(toWrite[insertOffset..], actionList);
            // Actions are written in the caller's order, each with its own 4-byte length prefix,
            // so their order in the list is the order given.
            foreach (byte[] action in actionArrays)
                insertOffset += InsertUInt8s(toWrite[insertOffset..], action, action.Length, false, true);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function SetLED
        /// </summary>
        public ResultHandlerSetLEDDelegate? ResultHandlerSetLED { get; set; }

        /// <summary>
        /// See HostCommCommand.SetLED
        /// </summary>
        public ReaderErrorCode SetLED(byte ledNumber, ushort time)
        {
            int insertOffset = 0;
            // 6 bytes: the command, a fixed 0 byte, ledNumber and the 2-byte time.
            Span<byte> toWrite = stackalloc byte[6];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.SetLED);
            // A constant 0 sits where KRAISetLED places its port byte, so both LED commands share
            // the same 6-byte layout.
            insertOffset += InsertUInt8(toWrite[insertOffset..], 0);
            insertOffset += InsertUInt8(toWrite[insertOffset..], ledNumber);
            insertOffset += InsertUInt16(toWrite[insertOffset..], time);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function KRAIInitializePort
        /// </summary>
        public ResultHandlerKRAIInitializePortDelegate? ResultHandlerKRAIInitializePort { get; set; }

        /// <summary>
        /// See HostCommCommand.KRAIInitializePort
        /// </summary>
        public ReaderErrorCode KRAIInitializePort(byte port)
        {
            int insertOffset = 0;
            // 3 bytes: the command and the one-byte port.
            Span<byte> toWrite = stackalloc byte[3];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.KRAIInitializePort);
            insertOffset += InsertUInt8(toWrite[insertOffset..], port);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function KRAIGetPortInfo
        /// </summary>
        public ResultHandlerKRAIGetPortInfoDelegate? ResultHandlerKRAIGetPortInfo { get; set; }

        /// <summary>
        /// See HostCommCommand.KRAIGetPortInfo
        /// </summary>
        public ReaderErrorCode KRAIGetPortInfo(byte port)
        {
            int insertOffset = 0;
            // Same command-plus-port layout as KRAIInitializePort, differing only in the command
            // code.
            Span<byte> toWrite = stackalloc byte[3];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.KRAIGetPortInfo);
            insertOffset += InsertUInt8(toWrite[insertOffset..], port);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function KRAISetLED
        /// </summary>
        public ResultHandlerKRAISetLEDDelegate? ResultHandlerKRAISetLED { get; set; }

        /// <summary>
        /// See HostCommCommand.KRAISetLED
        /// </summary>
        public ReaderErrorCode KRAISetLED(byte port, byte ledNumber, ushort time)
        {
            int insertOffset = 0;
            // The SetLED layout, with the caller's port in the slot where SetLED writes 0.
            Span<byte> toWrite = stackalloc byte[6];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.KRAISetLED);
            insertOffset += InsertUInt8(toWrite[insertOffset..], port);
            insertOffset += InsertUInt8(toWrite[insertOffset..], ledNumber);
            insertOffset += InsertUInt16(toWrite[insertOffset..], time);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function KRAIGetSwVersion
        /// </summary>
        public ResultHandlerKRAIGetSwVersionDelegate? ResultHandlerKRAIGetSwVersion { get; set; }

        /// <summary>
        /// See HostCommCommand.KRAIGetSwVersion
        /// </summary>
        public ReaderErrorCode KRAIGetSwVersion()
        {
            int insertOffset = 0;
            // Command-only, 2 bytes; the version is not part of this method's return.
            Span<byte> toWrite = stackalloc byte[2];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.KRAIGetSwVersion);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GetQueryXY
        /// </summary>
        public ResultHandlerGetQueryXYDelegate? ResultHandlerGetQueryXY { get; set; }

        /// <summary>
        /// See HostCommCommand.GetQueryXY
        /// </summary>
        public ReaderErrorCode GetQueryXY()
        {
            int insertOffset = 0;
            // Command-only; it fetches the entries that SetQueryXY writes.
            Span<byte> toWrite = stackalloc byte[2];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GetQueryXY);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function SetQueryXY
        /// </summary>
        public ResultHandlerSetQueryXYDelegate? ResultHandlerSetQueryXY { get; set; }

        /// <summary>
        /// See HostCommCommand.SetQueryXY. Each entry goes out as GetQueryXY returns it: its fields in
        /// constructor order, the mask taking (FlxLength + 7) / 8 bytes.
        /// </summary>
        public ReaderErrorCode SetQueryXY(IEnumerable<QueryXY> queryXY)
        {
            // A null sequence throws ArgumentNullException before sizing.
            ArgumentNullException.ThrowIfNull(queryXY);
            // An array is reused and any other sequence is copied once with ToArray. The entries
            // are then read twice, once to size the buffer and once to write it, without
            // enumerating the source again.
            var entries = queryXY as QueryXY[] ?? queryXY.ToArray();
            int insertOffset = 0;
            // 14 bytes an entry besides its mask, after the 2 command bytes.
            Span<byte> toWrite = new byte[2 + entries.Sum(entry => 14 + (entry.FlxLength + 7) / 8)];

            // A single command header precedes all entries and no entry count is written, so the
            // entries follow back to back.
            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.SetQueryXY);
            foreach (var entry in entries)
            {
                // Each entry's mask is turned into an array. The number of bytes written comes
                // from FlxLength, not from the mask's own length.
                byte[] maskBytes = entry.FlxMask as byte[] ?? [.. entry.FlxMask];
                insertOffset += InsertUInt8(toWrite[insertOffset..], entry.Action);
                insertOffset += InsertUInt8(toWrite[insertOffset..], entry.SelType);
                // FastMask is the entry's only 2-byte field.
                insertOffset += InsertUInt16(toWrite[insertOffset..], entry.FastMask);
                // Flx and FlxTruncate each take one byte through InsertBool, as the 14-byte
                // per-entry count assumes.
                insertOffset += InsertBool(toWrite[insertOffset..], entry.Flx);
                insertOffset += InsertUInt8(toWrite[insertOffset..], entry.FlxComp);
                insertOffset += InsertUInt8(toWrite[insertOffset..], entry.FlxMemBank);
                // FlxPointer takes 4 bytes.
                insertOffset += InsertUInt32(toWrite[insertOffset..], entry.FlxPointer, 4);
                insertOffset += InsertUInt8(toWrite[insertOffset..], entry.FlxLength);
                // The mask length is the bit length rounded up to whole bytes, with no prefix.
                // FlxLength 12 gives (12 + 7) / 8 = 2 bytes, 16 gives 2, 17 gives 3 and 0 gives
                // none.
                insertOffset += InsertUInt8s(toWrite[insertOffset..], maskBytes, (entry.FlxLength + 7) / 8, false, false);
                // FlxTruncate and ACKData come after the mask, so their position within the entry
                // moves with the mask size.
                insertOffset += InsertBool(toWrite[insertOffset..], entry.FlxTruncate);
                insertOffset += InsertUInt8(toWrite[insertOffset..], entry.ACKData);
            }

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GetCommunicationStandardList
        /// </summary>
        public ResultHandlerGetCommunicationStandardListDelegate? ResultHandlerGetCommunicationStandardList { get; set; }

        /// <summary>
        /// See HostCommCommand.GetCommunicationStandardList
        /// </summary>
        public ReaderErrorCode GetCommunicationStandardList()
        {
            int insertOffset = 0;
            // Command-only, 2 bytes.
            Span<byte> toWrite = stackalloc byte[2];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GetCommunicationStandardList);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function GetAntennaList
        /// </summary>
        public ResultHandlerGetAntennaListDelegate? ResultHandlerGetAntennaList { get; set; }

        /// <summary>
        /// See HostCommCommand.GetAntennaList
        /// </summary>
        public ReaderErrorCode GetAntennaList()
        {
            int insertOffset = 0;
            // Command-only; the antenna numbers it reports are the kind of value SetAntenna takes
            // as port.
            Span<byte> toWrite = stackalloc byte[2];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GetAntennaList);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function SetAntenna
        /// </summary>
        public ResultHandlerSetAntennaDelegate? ResultHandlerSetAntenna { get; set; }

        /// <summary>
        /// See HostCommCommand.SetAntenna
        /// </summary>
        public ReaderErrorCode SetAntenna(byte port)
        {
            int insertOffset = 0;
            // 3 bytes: the command and the one-byte port.
            Span<byte> toWrite = stackalloc byte[3];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.SetAntenna);
            insertOffset += InsertUInt8(toWrite[insertOffset..], port);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function SetFrequency
        /// </summary>
        public ResultHandlerSetFrequencyDelegate? ResultHandlerSetFrequency { get; set; }

        /// <summary>
        /// See HostCommCommand.SetFrequency
        /// </summary>
        public ReaderErrorCode SetFrequency(uint frequency)
        {
            int insertOffset = 0;
            // 6 bytes: the command and the frequency as a 4-byte value. The number goes out as
            // given, with no range check here.
            Span<byte> toWrite = stackalloc byte[6];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.SetFrequency);
            insertOffset += InsertUInt32(toWrite[insertOffset..], frequency, 4);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }        /// <summary>
                 /// Callback for Function GetNoiseValue
                 /// </summary>
        public ResultHandlerGetNoiseValueDelegate? ResultHandlerGetNoiseValue { get; set; }

        /// <summary>
        /// See HostCommCommand.GetNoiseValue
        /// </summary>
        public ReaderErrorCode GetNoiseValue()
        {
            int insertOffset = 0;
            // Command-only, 2 bytes.
            Span<byte> toWrite = stackalloc byte[2];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.GetNoiseValue);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function CarrierOnOff
        /// </summary>
        public ResultHandlerCarrierOnOffDelegate? ResultHandlerCarrierOnOff { get; set; }

        /// <summary>
        /// See HostCommCommand.CarrierOnOff
        /// </summary>
        public ReaderErrorCode CarrierOnOff(OnOffFlag onOffFlag)
        {
            int insertOffset = 0;
            // 3 bytes: the command and the OnOffFlag cast to one byte.
            Span<byte> toWrite = stackalloc byte[3];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.CarrierOnOff);
            insertOffset += InsertUInt8(toWrite[insertOffset..], (byte)onOffFlag);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function MeasureTxPower
        /// </summary>
        public ResultHandlerMeasureTxPowerDelegate? ResultHandlerMeasureTxPower { get; set; }

        /// <summary>
        /// See HostCommCommand.MeasureTxPower
        /// </summary>
        public ReaderErrorCode MeasureTxPower()
        {
            int insertOffset = 0;
            // Command-only; the measurement is not returned by this method.
            Span<byte> toWrite = stackalloc byte[2];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.MeasureTxPower);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function MeasureRxPower
        /// </summary>
        public ResultHandlerMeasureRxPowerDelegate? ResultHandlerMeasureRxPower { get; set; }

        /// <summary>
        /// See HostCommCommand.MeasureRxPower
        /// </summary>
        public ReaderErrorCode MeasureRxPower()
        {
            int insertOffset = 0;
            // Command-only, the same 2-byte shape as MeasureTxPower.
            Span<byte> toWrite = stackalloc byte[2];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.MeasureRxPower);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function MeasureVSWR
        /// </summary>
        public ResultHandlerMeasureVSWRDelegate? ResultHandlerMeasureVSWR { get; set; }

        /// <summary>
        /// See HostCommCommand.MeasureVSWR
        /// </summary>
        public ReaderErrorCode MeasureVSWR()
        {
            int insertOffset = 0;
            // Command-only, the same 2-byte shape as the other two measurement commands.
            Span<byte> toWrite = stackalloc byte[2];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.MeasureVSWR);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function StartInventory
        /// </summary>
        public ResultHandlerStartInventoryDelegate? ResultHandlerStartInventory { get; set; }

        /// <summary>
        /// See HostCommCommand.StartInventory
        /// </summary>
        public ReaderErrorCode StartInventory()
        {
            int insertOffset = 0;
            // A 2-byte command with no parameters. The method returns as soon as the frame is
            // sent, so no tag data comes through its return value.
            Span<byte> toWrite = stackalloc byte[2];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.StartInventory);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function OpenNonInventoriedTag
        /// </summary>
        public ResultHandlerOpenNonInventoriedTagDelegate? ResultHandlerOpenNonInventoriedTag { get; set; }

        /// <summary>
        /// See HostCommCommand.OpenNonInventoriedTag
        /// </summary>
        public ReaderErrorCode OpenNonInventoriedTag(byte flags)
        {
            int insertOffset = 0;
            // 3 bytes: the command and the flags byte, passed through unchanged.
            Span<byte> toWrite = stackalloc byte[3];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.OpenNonInventoriedTag);
            insertOffset += InsertUInt8(toWrite[insertOffset..], flags);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Callback for Function OpenSpecificTag
        /// </summary>
        public ResultHandlerOpenSpecificTagDelegate? ResultHandlerOpenSpecificTag { get; set; }

        /// <summary>
        /// See HostCommCommand.OpenSpecificTag
        /// </summary>
        public ReaderErrorCode OpenSpecificTag(EPC epc)
        {
            // A null epc throws ArgumentNullException before its word length is read for sizing.
            ArgumentNullException.ThrowIfNull(epc, nameof(epc));

            int insertOffset = 0;
            // 2 command bytes, one more byte, and two bytes per EPC word (the shift doubles the
            // word count); a 6-word EPC gives 3 + 12 = 15 bytes. The stack allocation grows with
            // the EPC length.
            Span<byte> toWrite = stackalloc byte[3 + (epc.GetEPCWordLength() << 1)];

            insertOffset += InsertCommand(toWrite[insertOffset..], HostCommCommand.OpenSpecificTag);
            // InsertEPC returns how many bytes it wrote, so SendData sends the command plus
            // exactly those bytes.
            insertOffset += InsertEPC(toWrite[insertOffset..], epc);

            if (!_port.SendData(toWrite, insertOffset))
                return ReaderErrorCode.CommunicationError;

            return ReaderErrorCode.NoError;
        }
    }
}
