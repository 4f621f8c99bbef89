/*
 * A single shared selector picks and applies a location profile from network state. Between Start
 * and Stop it caches the states of the Wwan, Wlan and Lan devices and the Wlan network name in
 * fields. Each change event refreshes the cache and runs selection. Selection gives LAN priority,
 * then WLAN, then WWAN, and takes the first enabled Location in LocationManager's list whose
 * trigger matches. The result is applied only when it differs from the active location, and
 * nothing is selected unless the AllowLocationProfiles policy is on.
 */
using IXVEVO.Mobile.Devices;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Locations
{
  public class AutomaticLocationSelector
  {
    public static readonly AutomaticLocationSelector Instance = new AutomaticLocationSelector();

    #region Members

    /// <summary>
    /// This flag stops repeated Start or Stop calls from subscribing twice. SelectLocation also
    /// checks it, so an event handled after Stop selects nothing.
    /// </summary>
    private volatile bool _isEnabled;

    private volatile DeviceState _wwanState;
    private volatile DeviceState _wlanState;
    private string _wlanNetworkName;
    private volatile DeviceState _lanState;

    #endregion

    private AutomaticLocationSelector()
    {
    }

    /// <summary>
    /// Takes a snapshot of the current device values, so the first event is judged against real
    /// state rather than defaults.
    /// </summary>
    private void Initialize()
    {
      _wwanState = Wwan.Instance.State;
      _wlanState = Wlan.Instance.State;
      _wlanNetworkName = Wlan.Instance.NetworkName;
      _lanState = Lan.Instance.State;
    }

    public void Start()
    {
      if (!_isEnabled)
      {
        Wwan.Instance.StateChanged += WwanStateChanged;
        Wlan.Instance.StateChanged += WlanStateChanged;
        Wlan.Instance.PropertyChanged += WlanPropertyChanged;

        Lan.Instance.StateChanged += LanStateChanged;

        // The snapshot is taken after subscribing. Start itself runs no selection; the first one
        // happens on the next event.
        Initialize();

        _isEnabled = true;

        Global.Log.Verbose("AutomaticLocationSelector: Started");
      }
    }

    public void Stop()
    {
      if (_isEnabled)
      {
        // The flag is cleared before unsubscribing, so a handler already running sees a disabled
        // selector and selects nothing.
        _isEnabled = false;

        Wwan.Instance.StateChanged -= WwanStateChanged;
        Wlan.Instance.StateChanged -= WlanStateChanged;
        Wlan.Instance.PropertyChanged -= WlanPropertyChanged;

        Lan.Instance.StateChanged -= LanStateChanged;

        Global.Log.Verbose("AutomaticLocationSelector: Stopped");
      }
    }


    void WwanStateChanged(Device device)
    {
      _wwanState = device.State;
      SelectAndActivateLocation();
    }

    void WlanStateChanged(Device device)
    {
      _wlanState = device.State;
      SelectAndActivateLocation();
    }

    void WlanPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "NetworkName")
      {
        _wlanNetworkName = Wlan.Instance.NetworkName;
        SelectAndActivateLocation();
      }
    }

    void LanStateChanged(Device device)
    {
      // A change out of Initializing, such as Initializing to Connected, is stored but does not
      // trigger selection; later changes do.
      DeviceState prevLanState = _lanState;
      _lanState = device.State;

      // Don't react on startup state changes.
      if (prevLanState != DeviceState.Initializing)
        SelectAndActivateLocation();
    }

    /// <summary>
    /// Returns true only when a location was found and actually became the active one.
    /// </summary>
    private bool SelectAndActivateLocation()
    {
      bool result = false;
      Location location = SelectLocation();
      if (location != null)
        result = ActivateLocation(location);
      return result;
    }

    /// <summary>
    /// The branches fall through in order: a connected LAN with a matching trigger wins. Failing
    /// that, a connected WLAN with a non-empty name and a matching trigger wins. Failing that, a
    /// connected WWAN is used. For example, if LAN is connected with no LAN trigger and WLAN is
    /// connected to "Office" with a matching SSID trigger, the WLAN location is chosen.
    /// </summary>
    private Location SelectLocation()
    {
      Location location = null;
      if (GeneralPolicies.Instance.AllowLocationProfiles && _isEnabled)
      {
        if (_lanState != DeviceState.Connected ||
            (location = FirstMatchingLanTrigger) == null)
        {
          if (_wlanState != DeviceState.Connected ||
            string.IsNullOrEmpty(_wlanNetworkName) ||
            (location = FirstMatchingWlanTrigger) == null)
          {
            if (_wwanState == DeviceState.Connected)
              location = FirstMatchingWwanTrigger;
          }
        }
      }
      return location;
    }

    private bool ActivateLocation(Location location)
    {
      bool result = false;

      if (location != null)
      {
        // Re-selecting the active location does nothing and returns false. After the set, success
        // is checked by reading ActiveLocation back.
        if (location != LocationManager.Instance.ActiveLocation)
        {
          Global.Log.Verbose("Automatically apply location: " + location.Name);
          LocationManager.Instance.SetActiveLocation(location);
          result = location == LocationManager.Instance.ActiveLocation;
        }
      }

      return result;
    }

    /// <summary>
    /// This reads the Lan device's state directly instead of the cached field. The IPv4 text falls
    /// back to the active LAN device's address when the Lan device reports none. Any exception ends
    /// the search, is logged, and null is returned.
    /// </summary>
    private Location FirstMatchingLanTrigger
    {
      get
      {
        Location matchLocation = null;

        try
        {
          if (Lan.Instance != null && Lan.Instance.IsPresent && Lan.Instance.State == DeviceState.Connected)
          {
            string ipAdressStr = Lan.Instance.IpAddress;

            if (string.IsNullOrEmpty(ipAdressStr) && EthernetHelper.ActiveLanDevice != null)
              ipAdressStr = EthernetHelper.GetIpv4Address(EthernetHelper.ActiveLanDevice.FriendlyName);

            IPAddress ipAddressIpv4 = StringHelper.ParseIPAddress(ipAdressStr);
            IPAddress ipAddressIpv6 = EthernetHelper.ActiveLanDevice != null
              ? EthernetHelper.GetIpv6Address(EthernetHelper.ActiveLanDevice.FriendlyName)
              : null;

            foreach (Location location in LocationManager.Instance.LocationList)
            {
              if (location.IsEnabled && location.Trigger != null && location.Trigger.LanEnabled)
              {
                // A trigger of type Any matches every connected LAN, and list order decides
                // between several matches.
                if (location.Trigger.LanType == LocationTrigger.LanTypeSelection.Any)
                {
                  matchLocation = location;
                  break;
                }

                // A missing or all-zero IPv4 network matches any address. Otherwise the byte-wise
                // match below applies. If the machine has no IPv4 address, IPv4 triggers are
                // skipped.
                if (location.Trigger.LanType == LocationTrigger.LanTypeSelection.IPv4 && ipAddressIpv4 != null)
                {
                  if (location.Trigger.LanNetworkIpv4 == null)
                  {
                    matchLocation = location;
                    break;
                  }

                  // ToInt32 over the four address bytes is zero only when every byte is 0, as in
                  // 0.0.0.0.
                  if (BitConverter.ToInt32(location.Trigger.LanNetworkIpv4.GetAddressBytes(), 0) == 0)
                  {
                    matchLocation = location;
                    break;
                  }

                  if (LanIpv4Matches(ipAddressIpv4, location.Trigger.LanNetworkIpv4))
                  {
                    matchLocation = location;
                    break;
                  }
                }

                // IPv6 triggers need both addresses present and a configured network other than
                // IPv6None, which is "::".
                if (location.Trigger.LanType == LocationTrigger.LanTypeSelection.IPv6 &&
                    location.Trigger.LanNetworkIpv6 != null && ipAddressIpv6 != null &&
                    location.Trigger.LanNetworkIpv6.ToString() != IPAddress.IPv6None.ToString())
                {
                  if (LanIpv6Matches(ipAddressIpv6, location.Trigger.LanNetworkIpv6))
                  {
                    matchLocation = location;
                    break;
                  }
                }
              }
            }
          }
        }
        catch (Exception exc)
        {
          Global.Log.Information(exc.Message);
        }

        return matchLocation;
      }
    }

    /// <summary>
    ///  checks if the first 8 bytes (the network prefix) of netIpv6 match those of machineIpv6.
    ///</summary>
    ///<param name="machineIpv6">IP address</param>
    ///<param name="netIpv6">IP address of interest</param>
    /// <returns>true if the network prefix of netIpv6 matches machineIpv6.</returns>
    private static bool LanIpv6Matches(IPAddress machineIpv6, IPAddress netIpv6)
    {
      bool result = false;

      if (machineIpv6 == null)
        throw new ArgumentNullException("machineIpv6");

      if (netIpv6 == null)
        throw new ArgumentNullException("netIpv6");

      if (machineIpv6.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6)
        throw new ArgumentException("machineIpv6");

      if (netIpv6.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6)
        throw new ArgumentException("netIpv6");

      byte[] machineBytes = machineIpv6.GetAddressBytes();
      byte[] netBytes = netIpv6.GetAddressBytes();

      result = true;
      // IPv6 addresses are 16 bytes long, so this compares the first 8 bytes. For example,
      // 2001:db8:1:2::5 matches network 2001:db8:1:2:: but not 2001:db8:1:3::.
      for (int i = 0; i < Math.Min(Math.Min(8, netBytes.Length), machineBytes.Length); i++)
      {
        if (machineBytes[i] != netBytes[i])
        {
          result = false;
          break;
        }
      }
      return result;
    }

    /// <summary>
    ///  checks if the netConfig portion of netIp matches machineIp.
    ///   For example, if netIp is "10.0.*", then netConfig is 10,0,xxx,xxx, where xxx is replace by the portions of
    ///   machineIp
    ///</summary>
    ///<param name="machineIpv4">IP address</param>
    ///<param name="netIpv4">IP address of interest</param>
    /// <returns>true if netConfig portion of netIp matches machineIp.</returns>
    private static bool LanIpv4Matches(IPAddress machineIpv4, IPAddress netIpv4)
    {
      bool result = false;

      if (machineIpv4 == null)
        throw new ArgumentNullException("machineIp");

      if (netIpv4 == null)
        throw new ArgumentNullException("netIp");

      if (machineIpv4.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
        throw new ArgumentException("machineIp");

      if (netIpv4.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
        throw new ArgumentException("netIp");

      byte[] machineBytes = machineIpv4.GetAddressBytes();
      byte[] netBytes = netIpv4.GetAddressBytes();

      result = true;
      for (int i = 0; i < Math.Min(machineBytes.Length, netBytes.Length); i++)
      {
        if (netBytes[i] != 0 && netBytes[i] != machineBytes[i])
        {
          result = false;
          break;
        }
      }
      return result;
    }

    private Location FirstMatchingWlanTrigger
    {
      get
      {
        Location matchLocation = null;

        foreach (Location location in LocationManager.Instance.LocationList)
        {
          if (location.IsEnabled && location.Trigger != null && location.Trigger.WlanEnabled)
          {
            // A WLAN trigger with an empty SSID matches any connected network. Otherwise the
            // cached network name is compared without regard to case, for example "office" matches
            // "Office".
            if (string.IsNullOrEmpty(location.Trigger.WlanSsid))
            {
              matchLocation = location;
              break;
            }

            if (String.Compare(_wlanNetworkName, location.Trigger.WlanSsid, true) == 0)
            {
              matchLocation = location;
              break;
            }
          }
        }

        return matchLocation;
      }
    }

    private Location FirstMatchingWwanTrigger
    {
      get
      {
        Location matchLocation = null;

        foreach (Location location in LocationManager.Instance.LocationList)
        {
          if (location.IsEnabled && location.Trigger != null && location.Trigger.WwanEnabled)
          {
            // A WWAN trigger with an empty profile matches any connection. Otherwise the current
            // provider profile's ToString text is compared without regard to case. When there is
            // no current profile, only empty-profile triggers can match.
            if (string.IsNullOrEmpty(location.Trigger.WwanProfile))
            {
              matchLocation = location;
              break;
            }

            if (ProviderProfileManager.Instance.CurrentProviderProfile != null &&
                String.Compare(ProviderProfileManager.Instance.CurrentProviderProfile.ToString(),
                location.Trigger.WwanProfile, true) == 0)
            {
              matchLocation = location;
              break;
            }
          }
        }

        return matchLocation;
      }
    }
  }
}
