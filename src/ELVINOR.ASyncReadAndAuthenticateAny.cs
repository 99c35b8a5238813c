using System.Collections.Generic;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Result handlers for the read-and-authenticate command, in the same shapes as the other Any
    /// commands.
    /// </summary>
    public delegate void ResultHandlerASyncReadAndAuthenticateAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);
    public ResultHandlerASyncReadAndAuthenticateAnySyncDelegate ResultHandlerASyncReadAndAuthenticateAnySync { get; set; }

    public delegate void ResultHandlerASyncReadAndAuthenticateAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);
    public ResultHandlerASyncReadAndAuthenticateAnyASyncDelegate ResultHandlerASyncReadAndAuthenticateAnyASync { get; set; }

    /// <summary>
    /// Reads wordCount words at wordPointer of the bank from each tag that comes into the field and has it answer the
    /// message; both arrive in the reports.
    /// </summary>
    public ReaderErrorCode ASyncReadAndAuthenticateAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount, Gen2V2Message message)
    {
        return SendTagMessage(HostCommCommand.ASyncReadAndAuthenticateAny, null, password, new MultiReadDataCall(tagMemoryBank, wordPointer, wordCount), message);
    }

    #endregion
}
