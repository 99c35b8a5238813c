/*
 * Starts an asynchronous multi-read on tags entering the field by handing the command code,
 * password and read calls to SendMultiReadData. Results reach two handler properties: the Sync one
 * gets a result and heartbeat flag, and the ASync one gets tag reports.
 */
using System.Collections.Generic;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    public delegate void ResultHandlerASyncMultiReadDataAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);
    public ResultHandlerASyncMultiReadDataAnySyncDelegate ResultHandlerASyncMultiReadDataAnySync { get; set; }

    public delegate void ResultHandlerASyncMultiReadDataAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);
    public ResultHandlerASyncMultiReadDataAnyASyncDelegate ResultHandlerASyncMultiReadDataAnyASync { get; set; }

    /// <summary>
    /// Carries out each read on each tag that comes into the field; the results arrive in the
    /// reports.
    /// </summary>
    public ReaderErrorCode ASyncMultiReadDataAny(uint password, IEnumerable<MultiReadDataCall> multiReadDataCalls)
    {
        // Each MultiReadDataCall names one bank, word pointer and word count, as its construction
        // in ASyncReadAndAuthenticateAny shows.
        return SendMultiReadData(HostCommCommand.ASyncMultiReadDataAny, null, password, multiReadDataCalls);
    }

    #endregion
}
