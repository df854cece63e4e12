// The game's IPv6 helper: resolves a server address to the form and family the device's network can connect to.
using System.Net;
using System.Net.Sockets;

public class IPv6SupportMidleware
{
    /// <summary>
    /// An IPv4 address when the host has one, otherwise its first IPv6 address. newServerIp stays
    /// empty (and ipType InterNetwork) when the host does not resolve.
    /// </summary>
    public static void GetIPType(string serverIp, string serverPort, out string newServerIp, out AddressFamily ipType)
    {
        newServerIp = string.Empty;
        ipType = AddressFamily.InterNetwork;
        IPAddress[] addresses;
        try
        {
            addresses = Dns.GetHostAddresses(serverIp);
        }
        catch (SocketException)
        {
            return;
        }
        IPAddress chosen = null;
        foreach (IPAddress address in addresses)
        {
            if (address.AddressFamily == AddressFamily.InterNetwork)
            {
                chosen = address;
                break;
            }
            if (chosen == null && address.AddressFamily == AddressFamily.InterNetworkV6)
            {
                chosen = address;
            }
        }
        if (chosen != null)
        {
            newServerIp = chosen.ToString();
            ipType = chosen.AddressFamily;
        }
    }
}
