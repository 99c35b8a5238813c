/*
 * Holds communication settings: a communication type and an Ethernet block of address, SSH and
 * connection values.
 */
namespace BraviLio
{
    public class CommunicationConfigData
    {
        public CommunicationType CommunicationType { get; set; }
        /// <summary>
        /// Get-only and created with the owner, so it is never null and is edited in place, not
        /// replaced.
        /// </summary>
        public Ethernet Ethernet { get; } = new();
    }
    public class Ethernet
    {
        public IPAddressType IPAddressType { get; set; }
        public bool IsIPAddress { get; set; }
        public byte[] IPv4Address { get; set; }

        public byte[] IPv6Address { get; set; }

        public string NetworkName { get; set; }

        public string SSHAuth { get; set; }

        public string SSHUser { get; set; } = "root";
        public ushort Port { get; set; } = 4007;

        public uint KeepAliveTime { get; set; } = 2000;
    }

}
