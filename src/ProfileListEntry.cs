/*
 * Immutable list entry pairing a profile number with its description, which is stored as given.
 */
namespace BraviLio;

public class ProfileListEntry
{
    public ProfileListEntry(byte profile, string description)
    {
        Profile = profile;
        Description = description;
    }

    public byte Profile { get; }
    public string Description { get; }
}
