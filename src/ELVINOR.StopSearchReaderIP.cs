/*
 * Tears down the shared SearchReader under the search lock; if no search is running, it does
 * nothing.
 */
namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    public static ReaderErrorCode StopSearchReaderIP()
    {
        lock (_searchReaderLock)
        {
            if (_searchReaderIP != null)
            {
                _searchReaderIP.ResultHandlerFoundReader = null;
                _searchReaderIP.ResultHandlerSendFactoryDefaultBroadcast = null;
                _searchReaderIP.Dispose();
                // Clearing the field lets the next start or broadcast create a fresh SearchReader.
                _searchReaderIP = null;
            }
        }

        return ReaderErrorCode.NoError;
    }

    #endregion
}
