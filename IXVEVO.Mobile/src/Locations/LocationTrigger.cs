/*
 * Describes the network conditions tied to a location: whether LAN, WLAN and WWAN count, plus an
 * optional LAN network address, WLAN SSID and WWAN profile. A trigger is built empty, copied from
 * another trigger, loaded from a Trigger child node through FromXml, or filled from the connected
 * devices by Current and GetCurrent. Each property setter sets IsDirty only when its value
 * changes, and MarkDirty is the only member that can clear the flag. ToXml writes the node names
 * that FromXml reads, and the Version node decides which address layout FromXml parses.
 */
using IXVEVO.Mobile;
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Net;
using System.Net.NetworkInformation;
using IXVEVO.Mobile.Helper;
using System.Windows;

namespace IXVEVO.Mobile.Locations
{
    public class LocationTrigger
    {
		/// <summary>
		/// Any puts no address in the description; IPv4 or IPv6 picks which stored network ToString
		/// shows in parentheses.
		/// </summary>
		public enum LanTypeSelection { Any, IPv4, IPv6 };
		/// <summary>
		/// A value outside the three members, usable as a sentinel; the cast of -1 does not fail
		/// because a C# enum accepts any value of its underlying int.
		/// </summary>
		public const LanTypeSelection InvalidLanTypeSelection = (LanTypeSelection)( -1 );
		/// <summary>
		/// Written into every saved node; a missing Version node reads as _defaultXmlVersion (0),
		/// which sends FromXml down the older single-address layout.
		/// </summary>
		private const int _currentXmlVersion = 1;
		private const int _defaultXmlVersion = 0;
		private const string _xmlVersionNodeName = "Version";
		private const string _locationTriggerNodeName = "Trigger";
		private const string _lanEnabledNodeName = "LanEnabled";
		private const string _lanTypeNodeName = "LanType";
		/// <summary>
		/// Node name of the older layout, read by FromXml only when the stored version is below
		/// _currentXmlVersion; that layout holds an IPv4 network only.
		/// </summary>
		private const string _lanNetworkIpNodeName = "LanNetworkIp";
		private const string _lanNetworkIpv4NodeName = "LanNetworkIpv4";
		private const string _lanNetworkIpv6NodeName = "LanNetworkIpv6";
		private const string _wlanEnabledNodeName = "WlanEnabled";
		private const string _wlanSsidNodeName = "WlanSsid";
		private const string _wwanEnabledNodeName = "WwanEnabled";
		private const string _wwanProfileNodeName = "WwanProfile";
		
		/// <summary>
		/// A new trigger starts dirty, and the copy and XML constructors leave it that way, so only
		/// MarkDirty(false) makes a trigger clean.
		/// </summary>
		private const bool _defaultIsDirty = true;
		private const bool _defaultLanEnabled = false;
		private const LanTypeSelection _defaultLanType = LanTypeSelection.Any;
		private static readonly IPAddress _defaultLanNetworkIpv4 = null;
		private static readonly IPAddress _defaultLanNetworkIpv6 = null;
		private const bool _defaultWlanEnabled = false;
		private const string _defaultWlanSsid = null;
		private const bool _defaultWwanEnabled = false;
		private const string _defaultWwanProfile = null;

		/// <summary>
		/// The flags and the enum are volatile so a read on another thread sees the latest write;
		/// the address and string fields are plain references.
		/// </summary>
		private volatile bool _isDirty = _defaultIsDirty;
        private volatile bool _lanEnabled = _defaultLanEnabled;
        private volatile LanTypeSelection _lanType = _defaultLanType;
		private IPAddress _lanNetworkIpv4 = _defaultLanNetworkIpv4;
		private IPAddress _lanNetworkIpv6 = _defaultLanNetworkIpv6;
        private volatile bool _wlanEnabled = _defaultWlanEnabled;
        private string _wlanSsid = _defaultWlanSsid;
        private volatile bool _wwanEnabled = _defaultWwanEnabled;
        private string _wwanProfile = _defaultWwanProfile;

		#region Public End-User Properties

		public string Description
		{
			get { return ToString(); }
		}
		public bool IsDirty
		{
			get
			{
				return _isDirty;
			}
			private set
			{
				if ( _isDirty != value )
				{
					_isDirty = value;
				}
			}
		}
		/// <summary>
		/// Every public setter follows this pattern: store the value and mark the trigger dirty
		/// only on a real change, so assigning the same value leaves IsDirty as it was.
		/// </summary>
		public bool LanEnabled
		{
			get
			{
				return _lanEnabled;
			}
			set
			{
				if ( _lanEnabled != value )
				{
					_lanEnabled = value;
					IsDirty = true;
				}
			}
		}
		public LanTypeSelection LanType
		{
			get
			{
				return _lanType;
			}
			set
			{
				if ( _lanType != value )
				{
					_lanType = value;
					IsDirty = true;
				}
			}
		}
		public IPAddress LanNetworkIpv4
		{
			get
			{
				return _lanNetworkIpv4;
			}
			set
			{
				// IPAddress has no == operator, so this compares references, and an equal address
				// in a new instance still marks the trigger dirty; Equals further down compares by
				// value instead.
				if ( _lanNetworkIpv4 != value )
				{
					_lanNetworkIpv4 = value;
					IsDirty = true;
				}
			}
		}
		public IPAddress LanNetworkIpv6
		{
			get
			{
				return _lanNetworkIpv6;
			}
			set
			{
				if ( _lanNetworkIpv6 != value )
				{
					_lanNetworkIpv6 = value;
					IsDirty = true;
				}
			}
		}
		public bool WlanEnabled
		{
			get
			{
				return _wlanEnabled;
			}
			set
			{
				if ( _wlanEnabled != value )
				{
					_wlanEnabled = value;
                    IsDirty = true;
				}
			}
		}
		public string WlanSsid
		{
			get
			{
				return _wlanSsid;
			}
			set
			{
				// String != compares contents, so assigning the same SSID text again does not
				// dirty the trigger.
				if ( _wlanSsid != value )
				{
					_wlanSsid = value;
					IsDirty = true;
				}
			}
		}
		public bool WwanEnabled
		{
			get
			{
				return _wwanEnabled;
			}
			set
			{
				if ( _wwanEnabled != value )
				{
					_wwanEnabled = value;
					IsDirty = true;
				}
			}
		}
		public string WwanProfile
		{
			get
			{
				return _wwanProfile;
			}
			set
			{
				if ( _wwanProfile != value )
				{
					_wwanProfile = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Gets the the current Ipv4 address for the LAN.
		/// </summary>
		public static String LanIpv4Address
		{
			get
			{
				// The Lan device's reported address comes first; only when it is null or empty and
				// an active LAN device exists does EthernetHelper look it up by the device's
				// friendly name. The result can still be null or empty, and ParseIpAddress turns
				// either into null.
				String lanIpAddress = IXVEVO.Mobile.Devices.Lan.Instance.IpAddress;
				if ( String.IsNullOrEmpty( lanIpAddress ) && ( Helper.EthernetHelper.ActiveLanDevice != null ) )
				{
					lanIpAddress = Helper.EthernetHelper.GetIpv4Address( Helper.EthernetHelper.ActiveLanDevice.FriendlyName );
				}

				return lanIpAddress;
			}
		}

		/// <summary>
		/// Gets the the current Ipv6 address for the LAN.
		/// </summary>
		public static String LanIpv6Address
		{
			get
			{
				// Like the IPv4 property, this yields an empty string when no active LAN device
				// exists.
				if ( Helper.EthernetHelper.ActiveLanDevice == null )
				{
					return String.Empty;
				}
				// The address is turned back into text so that both address properties hand
				// ParseIpAddress the same string form.
				IPAddress ip = IXVEVO.Mobile.Helper.EthernetHelper.GetIpv6Address( Helper.EthernetHelper.ActiveLanDevice.FriendlyName );
				if ( ip != null )
				{
					return ip.ToString();
				}

				return String.Empty;
			}
		}

		#endregion
		
		#region "Construction"
		public LocationTrigger()
        {
        }

		/// <summary>
		/// Copies through the setters, so the address references are shared with the source rather
		/// than cloned, and IsDirty stays at its default true instead of taking the source's flag.
		/// </summary>
		public LocationTrigger( LocationTrigger trigger )
		{
			if ( trigger == null )
			{
				throw new ArgumentNullException( "trigger" );
			}

			LanEnabled = trigger.LanEnabled;
			LanType = trigger.LanType;
			LanNetworkIpv4 = trigger.LanNetworkIpv4;
			LanNetworkIpv6 = trigger.LanNetworkIpv6;
			WlanEnabled = trigger.WlanEnabled;
			WlanSsid = trigger.WlanSsid;
			WwanEnabled = trigger.WwanEnabled;
			WwanProfile = trigger.WwanProfile;
		}

        public LocationTrigger( XmlNode parent )
        {
			XmlNode locationTriggerNode = null;

			if  ( parent == null )
			{
				throw new ArgumentNullException( "parent" );
			}
			// A bare node name matches only a direct child named Trigger; without one the trigger
			// keeps every default and nothing is logged.
			if ( ( locationTriggerNode = parent.SelectSingleNode( _locationTriggerNodeName ) ) == null )
			{
				return;
			}
			// On failure the fields set before the exception inside FromXml keep their loaded
			// values; the rest stay at their defaults.
			if ( !FromXml( locationTriggerNode ) )
			{
				Global.Log.Error( "Failed to load XML data for location trigger" );
				return;
			}
		}
        #endregion

		/// <summary>
		/// An assignment expression yields the assigned value, so ok is always true; the setter is
		/// private, so this is the public way to set or clear the flag.
		/// </summary>
		public bool MarkDirty( bool dirty )
		{
			bool ok = ( dirty == ( IsDirty = dirty ) );
			return ok; 
		}

		#region public interface

		/// <summary>
		/// Address fields are compared by value, so two triggers loaded separately with the
		/// same address are equal; the SSID and profile use string value equality, with null
		/// matching only null.
		/// </summary>
		public bool Equals( LocationTrigger trigger )
		{
			// This overload does not override object.Equals or GetHashCode, so code that calls
			// object.Equals still gets reference equality; a null argument gives false.
			bool result = false;
			if ( trigger != null )
			{
				if ( ReferenceEquals( this, trigger ) )
				{
					// Same object
					result = true;
				}
				else if ( ( LanEnabled == trigger.LanEnabled ) &&
					( LanType == trigger.LanType ) &&
					( ( LanNetworkIpv4 == null ) == ( trigger.LanNetworkIpv4 == null ) ) &&
					( ( LanNetworkIpv4 == null ) || LanNetworkIpv4.Equals( trigger.LanNetworkIpv4 ) ) &&
					( ( LanNetworkIpv6 == null ) == ( trigger.LanNetworkIpv6 == null ) ) &&
					( ( LanNetworkIpv6 == null ) || LanNetworkIpv6.Equals( trigger.LanNetworkIpv6 ) ) &&
					( WlanEnabled == trigger.WlanEnabled ) &&
					( ( WlanSsid == null ) == ( trigger.WlanSsid == null ) ) &&
					( ( WlanSsid == null ) || ( ( WlanSsid != trigger.WlanSsid ) == false ) ) &&
					( WwanEnabled == trigger.WwanEnabled ) &&
					( ( WwanProfile == null ) == ( trigger.WwanProfile == null ) ) &&
					( ( WwanProfile == null ) || ( ( WwanProfile != trigger.WwanProfile ) == false ) ) )
				{
					// Actually the same
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Appends one Trigger node with Version first and then each field; the else-if chain stops
		/// at the first append that returns null, logs that node's name and returns null, as does
		/// any exception.
		/// </summary>
		public XmlNode ToXml( XmlNode parent )
		{
			XmlNode locationTriggerNode = null;

			if ( parent == null )
			{
				throw new ArgumentNullException( "parent" );
			}
			try
			{
				if ( ( locationTriggerNode = XmlHelper.AppendNode( parent, _locationTriggerNodeName ) ) == null )
				{
					Global.Log.Error( "Failed to append <{0}> XML node", _locationTriggerNodeName );
				}
				else if ( XmlHelper.AppendNode( locationTriggerNode, _xmlVersionNodeName, _currentXmlVersion ) == null )
				{
					Global.Log.Error( "Failed to append <{0}> XML node", _xmlVersionNodeName );
				}
				else if ( XmlHelper.AppendNode( locationTriggerNode, _lanEnabledNodeName, LanEnabled ) == null )
				{
					Global.Log.Error( "Failed to append <{0}> XML node", _lanEnabledNodeName );
				}
				else if ( XmlHelper.AppendNode( locationTriggerNode, _lanTypeNodeName, LanType ) == null )
				{
					Global.Log.Error( "Failed to append <{0}> XML node", _lanTypeNodeName );
				}
				else if ( ( LanNetworkIpv4 != null ) && ( LanNetworkIpv4 != IPAddress.Any ) &&
					( XmlHelper.AppendNode( locationTriggerNode, _lanNetworkIpv4NodeName, LanNetworkIpv4 ) == null ) )
				{
					Global.Log.Error( "Failed to append <{0}> XML node", _lanNetworkIpNodeName );
				}
				else if ( ( LanNetworkIpv6 != null ) && ( LanNetworkIpv6.ToString() != IPAddress.IPv6None.ToString() ) &&
					( XmlHelper.AppendNode( locationTriggerNode, _lanNetworkIpv6NodeName, LanNetworkIpv6 ) == null ) )
				{
					Global.Log.Error( "Failed to append <{0}> XML node", _lanNetworkIpv6NodeName );
				}
				else if ( XmlHelper.AppendNode( locationTriggerNode, _wlanEnabledNodeName, WlanEnabled ) == null )
				{
					Global.Log.Error( "Failed to append <{0}> XML node", _wlanEnabledNodeName );
				}
				else if ( ( !string.IsNullOrEmpty( WlanSsid ) ) && ( XmlHelper.AppendNode( locationTriggerNode, _wlanSsidNodeName, WlanSsid ) == null ) )
				{
					Global.Log.Error( "Failed to append <{0}> XML node", _wlanSsidNodeName );
				}
				else if ( XmlHelper.AppendNode( locationTriggerNode, _wwanEnabledNodeName, WwanEnabled ) == null )
				{
					Global.Log.Error( "Failed to append <{0}> XML node", _wwanEnabledNodeName );
				}
				else if ( ( !string.IsNullOrEmpty( WwanProfile ) ) && ( XmlHelper.AppendNode( locationTriggerNode, _wwanProfileNodeName, WwanProfile ) == null ) )
				{
					Global.Log.Error( "Failed to append <{0}> XML node", _wwanProfileNodeName );
				}
				else
				{
					return locationTriggerNode;
				}
			}
			catch ( Exception e )
			{
				Global.Log.Error( "Exception: " + e.Message );
			}
			return null;
		}
		#endregion

		/// <summary>
		/// A null parent throws ArgumentException here, while the constructor throws
		/// ArgumentNullException; a load failure inside the constructor is only logged, so the
		/// caller still gets a trigger.
		/// </summary>
		public static LocationTrigger CreateFromXml( XmlNode parent )
		{
			LocationTrigger newTrigger = null;
			if ( parent == null )
			{
				throw new ArgumentException( "parent" );
			}
			if ( ( newTrigger = new LocationTrigger( parent ) ) == null )
			{
				Global.Log.Error( "Failed to create new LocationTrigger object" );
			}
			return newTrigger;
		}

		/// <summary>
		/// Lists the enabled links in LAN, WLAN, WWAN order, separated by ", ", each with an
		/// optional detail in parentheses; with nothing enabled the result is an empty string.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			
			if ( LanEnabled )
			{
				if ( sb.Length > 0 )
				{
					sb.Append( ", " );
				}
				sb.Append( "LAN" );
				string lanIpv4Network = string.Empty;
				//<NetworkIpv4> = a.b.c.d (with each of a, b, c and d go from 0 to 255) 
				if ( ( LanType == LanTypeSelection.IPv4 ) && ( LanNetworkIpv4 != null ) && ( BitConverter.ToInt32( LanNetworkIpv4.GetAddressBytes(), 0 ) != 0 ) )
				{
					byte[] ipv4 = LanNetworkIpv4.GetAddressBytes();
					lanIpv4Network = String.Format( "{0}.{1}.{2}.{3}", ipv4[ 0 ] == 0 ? "*" : ipv4[ 0 ].ToString(),
						ipv4[ 1 ] == 0 ? "*" : ipv4[ 1 ].ToString(),
						ipv4[ 2 ] == 0 ? "*" : ipv4[ 2 ].ToString(),
						ipv4[ 3 ] == 0 ? "*" : ipv4[ 3 ].ToString() );

				}
				string lanIpv6Network = string.Empty;
				// IPv6 shows its full text unless it matches IPv6None, which leaves "LAN()"; there
				// is no wildcard form as there is for IPv4.
				if ( ( LanType == LanTypeSelection.IPv6 ) && ( LanNetworkIpv6 != null ) && ( LanNetworkIpv6.ToString() != IPAddress.IPv6None.ToString() ) )
				{
					lanIpv6Network = String.Format( "{0}", LanNetworkIpv6 );
				}

				// With Any only "LAN" is written, whatever addresses are stored.
				switch ( LanType )
				{
					case LanTypeSelection.Any:
						break;
					case LanTypeSelection.IPv4:
						sb.AppendFormat( "({0})", lanIpv4Network );
						break;
					case LanTypeSelection.IPv6:
						sb.AppendFormat( "({0})", lanIpv6Network );
						break;
				}
			}
			if ( WlanEnabled )
			{
				if ( sb.Length > 0 )
				{
					sb.Append( ", " );
				}
				sb.Append( "WLAN" );
				if ( !string.IsNullOrEmpty( WlanSsid ) )
				{
					sb.AppendFormat( "({0})", WlanSsid );
				}
			}
			if ( WwanEnabled )
			{
				if ( sb.Length > 0 )
				{
					sb.Append( ", " );
				}
				sb.Append( "WWAN" );
				if ( !string.IsNullOrEmpty( WwanProfile ) )
				{
					sb.AppendFormat( "({0})", WwanProfile );
				}
			}
			return sb == null ? string.Empty : sb.ToString();
		}

		/// <summary>
		/// Fills only the parts whose device is connected; fields of the other devices keep their
		/// values, so on a fresh trigger they stay disabled. ok never changes, so the result is
		/// always true.
		/// </summary>
		public bool GetCurrent()
		{
			bool ok = true;

			if ( IXVEVO.Mobile.Devices.Lan.Instance.State == Devices.DeviceState.Connected )
			{
				// LanEnabled is set before the addresses are looked up, so it becomes true even
				// when no address is found.
				LanEnabled = true;

				IPAddress ipv4 = ParseIpAddress( LanIpv4Address );
				if ( ipv4 != null )
				{
					// The mask lookup can return null even when an IPv4 address was found; the
					// address is then kept unmasked.
					IPAddress ipv4Mask = GetLanIpv4SubnetMask();
					// When no mask is found the empty byte array makes the loop below run zero
					// times, so the full host address is stored.
					byte[] maskBytes = ( ipv4Mask != null ) ? ipv4Mask.GetAddressBytes() : new byte[ 0 ];
					byte[] ipv4Bytes = ipv4.GetAddressBytes();

					// Note: below modifies the ipv4bytes IPAddress to be the network itself.
					for ( int i = 0; i < Math.Min( maskBytes.Length, ipv4Bytes.Length ); i++ )
					{
						if ( maskBytes[ i ] != 255 )
						{
							ipv4Bytes[ i ] = 0;
						}
					}
					IPAddress ipv4Network = new IPAddress( ipv4Bytes );
					if ( ipv4Network != null )
					{
						LanNetworkIpv4 = ipv4Network;
					}
				}

				IPAddress ipv6 = ParseIpAddress( LanIpv6Address );
				if ( ipv6 != null )
				{
					Byte[] ipv6Bytes = ipv6.GetAddressBytes();
					// Clears the last 8 of the 16 bytes and keeps the 64-bit prefix, so
					// 2001:db8:1:2:a:b:c:d becomes 2001:db8:1:2::.
					Array.Clear( ipv6Bytes, 8, 8 );
					LanNetworkIpv6 = new IPAddress( ipv6Bytes );
				}
				// IPv4 wins when both addresses exist; with neither, LanType becomes Any while any
				// stored networks stay as they were.
				LanType = ( ipv4 != null ) ? LanTypeSelection.IPv4 : ( ipv6 != null ) ? LanTypeSelection.IPv6 : LanTypeSelection.Any;
			}
			if ( IXVEVO.Mobile.Devices.Wlan.Instance.State == Devices.DeviceState.Connected )
			{
				WlanSsid = IXVEVO.Mobile.Devices.Wlan.Instance.NetworkName;
				WlanEnabled = true;
			}
			if ( IXVEVO.Mobile.Devices.Wwan.Instance.State == Devices.DeviceState.Connected )
			{
				// The WWAN profile is recorded only on GSM, with a current provider profile whose
				// AutomaticProfileSelectionEnabled flag is clear; otherwise only WwanEnabled is
				// set.
				if ( ( IXVEVO.Mobile.Devices.Wwan.Instance.Technology == Devices.Wwan.TechnologyType.Gsm ) &&
					( ( IXVEVO.Mobile.ProviderProfiles.ProviderProfileManager.Instance.CurrentProviderProfile != null ) &&
					( IXVEVO.Mobile.ProviderProfiles.ProviderProfileManager.Instance.CurrentProviderProfile.CarrierOptions & 
							( IXVEVO.Mobile.ProviderProfiles.CarrierOptionsFlags.AutomaticProfileSelectionEnabled) ) == 
							0 ) )
				{
					WwanProfile = IXVEVO.Mobile.Devices.Wwan.Instance.Profile;
				}
				WwanEnabled = true;
			}
			return ok;
		}
		
		/// <summary>
		/// Builds a fresh trigger and fills it from the connected devices; if GetCurrent reported
		/// failure, the error would be logged and null returned.
		/// </summary>
		public static LocationTrigger Current()
		{
			LocationTrigger newInstance = null;

			if ( ( newInstance = new LocationTrigger() ) == null )
			{
				Global.Log.Error( "Unable to allocate LocationTrigger object" );
			}
			else if ( !newInstance.GetCurrent() )
			{
				Global.Log.Error( "Failed to obtain current settings" );
				newInstance = null;
			}
			return newInstance;
		}

		/// <summary>
		/// Scans every network interface's unicast addresses for the one equal to the current LAN
		/// IPv4 address and returns its IPv4Mask, with both loops stopping at the first match. The
		/// result is null when the Lan device is missing, absent or not connected, has no parseable
		/// address, or no adapter carries that address.
		/// </summary>
		public static IPAddress GetLanIpv4SubnetMask()
		{
			IPAddress mask = null;

			if ( ( IXVEVO.Mobile.Devices.Lan.Instance != null ) &&
				( IXVEVO.Mobile.Devices.Lan.Instance.IsPresent ) &&
				( IXVEVO.Mobile.Devices.Lan.Instance.State == Devices.DeviceState.Connected ) )
			{
				IPAddress ipv4 = ParseIpAddress( LanIpv4Address );
				if ( ipv4 != null )
				{
					NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
					foreach ( var adapter in adapters )
					{
						IPInterfaceProperties properties = adapter.GetIPProperties();
						foreach ( var ip in properties.UnicastAddresses )
						{
							if ( ipv4.Equals( ip.Address ) )
							{
								mask = ip.IPv4Mask;
								break;
							}
						}
						if ( mask != null )
						{
							break;
						}
					}
				}
			}
			return mask;
		}
		#region "XmlNode parsing functions"
		/// <summary>
		/// Each value falls back to its default when its node is missing, so an empty Trigger node
		/// yields defaults. Returns false only when a read throws; the fields assigned before that
		/// point keep their new values.
		/// </summary>
		bool FromXml( XmlNode trigger )
        {
            bool ok = false;
            if (trigger == null)
            {
                throw new ArgumentNullException("trigger");
            }
            try
			{
				int xmlVersion = XmlHelper.GetInt( trigger, _xmlVersionNodeName, _defaultXmlVersion );
				LanEnabled = XmlHelper.GetBool( trigger, _lanEnabledNodeName, _defaultLanEnabled );
				WlanEnabled = XmlHelper.GetBool( trigger, _wlanEnabledNodeName, _defaultWlanEnabled );
				WlanSsid = XmlHelper.GetString( trigger, _wlanSsidNodeName, _defaultWlanSsid );
				WwanEnabled = XmlHelper.GetBool( trigger, _wwanEnabledNodeName, _defaultWwanEnabled );
				WwanProfile = XmlHelper.GetString( trigger, _wwanProfileNodeName, _defaultWwanProfile );
				// Version 1 or later stores separate IPv4 and IPv6 nodes and an explicit LanType;
				// older data has one LanNetworkIp node and no type.
				if ( xmlVersion >= _currentXmlVersion )
				{
					string ipAsStr = XmlHelper.GetString( trigger, _lanNetworkIpv4NodeName, null );
					LanNetworkIpv4 = ( ipAsStr != null ) ? ParseIpAddress( ipAsStr ) : null;
					ipAsStr = XmlHelper.GetString( trigger, _lanNetworkIpv6NodeName, null );
					LanNetworkIpv6 = ( ipAsStr != null ) ? ParseIpAddress( ipAsStr ) : null;
				
					LanType = XmlHelper.GetEnum<LanTypeSelection>( trigger, _lanTypeNodeName, _defaultLanType );
				}
				else
				{
					string ipAsStr = XmlHelper.GetString( trigger, _lanNetworkIpNodeName, null );
					LanNetworkIpv4 = ( ipAsStr != null ) ? ParseIpAddress( ipAsStr ) : null;
					LanType = LanTypeSelection.Any;
					if ( ( LanNetworkIpv4 != null ) && ( BitConverter.ToUInt32( LanNetworkIpv4.GetAddressBytes(), 0 ) != 0 ) )
					{
						LanType = LanTypeSelection.IPv4;
					}
					LanNetworkIpv6 = null;
				}
				ok = true;
            }
            catch (Exception e)
            {
                Global.Log.Error( "Exception: " + e.Message );
            }
            return ok;
        }
		#endregion
		/// <summary>
		/// Null input gives null without logging; unparseable text, including an empty string, is
		/// logged and gives null, so callers need only a null check.
		/// </summary>
		static IPAddress ParseIpAddress( string str )
		{
			IPAddress ipAddress = null;
			if ( str != null )
			{
				try
				{
					ipAddress = IPAddress.Parse( str );
				}
				catch ( Exception e )
				{
					Global.Log.Error( "Exception: " + e.Message );
				}
			}
			return ipAddress;
		}
	}
}
