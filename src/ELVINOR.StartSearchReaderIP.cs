/*
 * Broadcasts a reader search through a lazily created shared SearchReader. It holds a lock that
 * the broadcast and stop calls also use.
 */
namespace BraviLio;

public partial class ELVINOR
{
    private static readonly object _searchReaderLock = new object();

    #region ASynchronous

    public static ResultHandlerFoundReaderDelegate ResultHandlerFoundReader { get; set; }

    public static ReaderErrorCode StartSearchReaderIP()
    {
        lock (_searchReaderLock)
        {
            _searchReaderIP ??= new SearchReader();

            // Reading the static property at call time lets a handler assigned after the start
            // still get results.
            _searchReaderIP.ResultHandlerFoundReader = (FoundReader foundReader) =>
            {
                ResultHandlerFoundReader?.Invoke(foundReader);
            };

            _searchReaderIP.SendBroadcast();
        }

        return ReaderErrorCode.NoError;
    }

    #endregion
}
