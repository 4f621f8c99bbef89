/*
 * Wraps a hosted-network station state record and gives readable details for it. The six MAC bytes
 * are formatted as colon-separated hex. The IP address is found once in the constructor by running
 * "arp -a" and matching the MAC. The host name comes from a reverse DNS lookup that runs again on
 * every read. Failures are logged and leave empty strings.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;


namespace IXVEVO.Mobile.HotSpot
{
  public class HotSpotStation
  {
    public IXVEVO.Mobile.Helper.WlanHostedNetworkStationState State { get; protected set; }
    public HotSpotStation(IXVEVO.Mobile.Helper.WlanHostedNetworkStationState state)
    {
      this.State = state;
      // MacAddress must be readable here, because GetIpAddress builds its search key from it.
      // Constructing a station starts an external process.
      IpAddress = GetIpAddress();
    }

    public string MacAddress
    {
      get
      {
        // For example, bytes 0A 1B 2C 3D 4E 5F give "0a:1b:2c:3d:4e:5f", with lowercase digits.
        return String.Format("{0}:{1}:{2}:{3}:{4}:{5}",
            ConvertToMacByteString(State.MacAddress.one),
            ConvertToMacByteString(State.MacAddress.two),
            ConvertToMacByteString(State.MacAddress.three),
            ConvertToMacByteString(State.MacAddress.four),
            ConvertToMacByteString(State.MacAddress.five),
            (ConvertToMacByteString(State.MacAddress.six)));
      }
    }

    public string IpAddress { get; protected set; }

    public string HostName
    {
      get
      {
        // An empty result stands for "no name": no IP, a failed lookup, or a lookup that only
        // echoes the address.
        string hostName = string.Empty;
        try
        {
          if (!String.IsNullOrEmpty(IpAddress))
          {
            IPHostEntry ipHostEntry = Dns.GetHostEntry(IpAddress);
            if (ipHostEntry != null)
            {
              hostName = ipHostEntry.HostName;
            }
          }
          // A lookup that returns the IP text itself is treated as no name.
          if (hostName == IpAddress) hostName = String.Empty;
        }
        catch (Exception ex)
        {
          Global.Log.Verbose(ex.Message);
        }
        return hostName;
      }
    }

    private string ConvertToMacByteString(byte value)
    {
      // Base-16 conversion drops leading zeros, so the byte 10 becomes "a" and then "0a" after
      // padding.
      return Convert.ToString((int)value, 16).PadLeft(2, '0');
    }

    private string GetIpAddress()
    {
      string ipAdress = string.Empty;
      // Converts the MAC to dashed uppercase to match the arp output, for example "0a:1b:..."
      // becomes "0A-1B-...".
      string arp = MacAddress.Replace(':', '-').ToUpper();

      Process pProcess = null;
      try
      {
        pProcess = Process.Start(new ProcessStartInfo("arp", "-a")
        {
          CreateNoWindow = true,
          UseShellExecute = false,
          RedirectStandardOutput = true
        });

        string strOutput = pProcess.StandardOutput.ReadToEnd();
        // Splitting on both \r and \n leaves empty entries between CRLF pairs; the check below
        // skips them.
        string[] arpLines = strOutput.Split(new char[] { '\n', '\r' });
        foreach (string arpLine in arpLines)
        {
          if (!string.IsNullOrEmpty(arpLine))
          {
            string[] tokens = arpLine.Split(new char[] { ' ', '\t' });
            string[] strArr = tokens.Where(token => !string.IsNullOrEmpty(token)).ToArray();
            // Only lines with exactly three non-empty tokens are considered, with the IP first and
            // the physical address second. The first matching line wins.
            if (strArr.Length == 3 && strArr[1].ToUpper() == arp)
            {
              ipAdress = strArr[0];
              break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        // On any failure an empty string is returned, and HostName then skips its DNS lookup.
        Global.Log.Verbose(ex.Message);
      }
      finally
      {
        if (pProcess != null)
          pProcess.Close();
      }
      return ipAdress;
    }
  }
}
