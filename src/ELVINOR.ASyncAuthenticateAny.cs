/*
 * Starts asynchronous authentication of each tag that enters the field by handing the command,
 * password and message to SendTagMessage. Two handler properties take the results: the Sync one
 * gets a result and heartbeat flag, and the ASync one gets tag reports.
 */
using System.Collections.Generic;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    public delegate void ResultHandlerASyncAuthenticateAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);
    public ResultHandlerASyncAuthenticateAnySyncDelegate ResultHandlerASyncAuthenticateAnySync { get; set; }

    public delegate void ResultHandlerASyncAuthenticateAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);
    public ResultHandlerASyncAuthenticateAnyASyncDelegate ResultHandlerASyncAuthenticateAnyASync { get; set; }

    /// <summary>
    /// Sends the message to each tag that comes into the field; each answer arrives in the
    /// reports.
    /// </summary>
    public ReaderErrorCode ASyncAuthenticateAny(uint password, Gen2V2Message message)
    {
        // The read-call argument is null here, while ASyncReadAndAuthenticateAny passes a
        // MultiReadDataCall, so only the message is sent and no memory is read.
        return SendTagMessage(HostCommCommand.ASyncAuthenticateAny, null, password, null, message);
    }

    #endregion
}
