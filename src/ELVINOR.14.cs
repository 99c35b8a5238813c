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

    #endregion
}
