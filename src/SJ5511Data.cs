namespace BraviLio;

/// <summary>
/// Dane wygenerowane przez SJ/5511 tj. status wykonania, licznik transmisji i szyfrogram
/// </summary>
public class SJ5511Data
{
    /// <summary>
    /// A null ciphertext throws; the sequence is stored as given and not copied here.
    /// </summary>
    public SJ5511Data(bool executionStatus, bool transmissionCounter, IEnumerable<byte> ciphertext)
    {
        ExecutionStatus = executionStatus;
        TransmissionCounter = transmissionCounter;
        Ciphertext = ciphertext ?? throw new ArgumentNullException(nameof(ciphertext));
    }

    public bool ExecutionStatus { get; }

    public bool TransmissionCounter { get; }

    public IEnumerable<byte> Ciphertext { get; }
}
