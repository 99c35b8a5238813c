/*
 * Declares the handler signatures for asynchronous EPC inventory, raw EPC inventory and
 * read-data-any. Each command pairs a Sync signature, which carries a result and a start/stop
 * heartbeat flag, with an ASync signature, which carries tag reports.
 */
using System.Collections.Generic;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    public delegate void ResultHandlerASyncGetEPCsSyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);

    public delegate void ResultHandlerASyncGetEPCsASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

    public delegate void ResultHandlerASyncGetRawEPCsSyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);

    /// <summary>
    /// Unlike the non-raw report signature, this one carries no ComingGoingFlag, only the result
    /// mask and the tag list.
    /// </summary>
    public delegate void ResultHandlerASyncGetRawEPCsASyncDelegate(ELVINOR elvinor, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

    public delegate void ResultHandlerASyncReadDataAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);

    public delegate void ResultHandlerASyncReadDataAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

    #endregion
}
