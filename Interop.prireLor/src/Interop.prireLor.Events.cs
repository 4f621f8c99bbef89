/*
 * Declares the callbacks that seven COM service objects can make, and their managed counterparts.
 * For each object, an IDispatch-only outgoing interface lists the callbacks by DispId, and one
 * ComVisible(false) delegate per callback repeats its parameter list. An _Event interface exposes
 * the callbacks as .NET events and, through ComEventInterface, names the outgoing interface and
 * the provider that connects handlers. The service calls back through IDispatch by DispId, so each
 * callback's DispId and parameter types must match what it sends, while method and parameter names
 * play no part in the call.
 */
using System.Runtime.InteropServices;

namespace prireLor
{
	/// <summary>
	/// Outgoing interface of the WWAN service object. Its IID is the one the event provider looks
	/// up on the connection point container, and _IWWANEvents_SinkHelper implements it.
	/// </summary>
	[ComImport]
	[Guid("BE955464-AC46-4BA9-B70E-90BB134C2595")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IWWANEvents
	{
		/// <summary>
		/// Arguments arrive by position as VARIANTs converted to these types, so a, b and c matter
		/// only by order and type. Changing a type here without changing the delegate of the same
		/// name changes what a handler receives.
		/// </summary>
		[DispId(1)] void StateChanged(uint a);
		[DispId(2)] void SignalStrengthChanged(uint a);
		[DispId(3)] void IsRoamingChanged(bool a);
		[DispId(4)] void OperatorNameChanged(string a);
		[DispId(5)] void DataClassChanged(uint a);
		/// <summary>
		/// Two uints in the order a, b; the matching delegate keeps that order.
		/// </summary>
		[DispId(6)] void PinPukCompleted(uint a, uint b);
		[DispId(7)] void SmsReceived(uint a);
		[DispId(8)] void IpAddressChanged(string a);
		[DispId(9)] void ErrorEvent(uint a);
		[DispId(10)] void SmsSendEvent(uint a);
		/// <summary>
		/// Three uints, as many as the out parameters of GetActiveFrequencyBand, which are all uint
		/// too.
		/// </summary>
		[DispId(11)] void ActiveFrequencyBandChanged(uint a, uint b, uint c);
		[DispId(12)] void ActivationCompleted(uint a);
		/// <summary>
		/// A uint and a string, the same types in the same order as SmsDeleted and SmsRead carry.
		/// </summary>
		[DispId(13)] void NetworkSelectionScanResult(uint a, string b);
		[DispId(14)] void OmaDmSessionCompleted(uint a);
		[DispId(15)] void SimPhonebookData(string a);
		[DispId(16)] void ConnectionSettingsChanged(string a);
		[DispId(17)] void SmsAdded(uint a);
		[DispId(18)] void SmsDeleted(uint a, string b);
		[DispId(19)] void SmsRead(uint a, string b);
		[DispId(20)] void SmsConversationDeleted(string a);
		[DispId(21)] void SmsConversationRead(string a);
	}

	/// <summary>
	/// ComVisible(false) keeps the delegates out of what COM sees. Each delegate's parameters equal
	/// those of the callback of the same name, and a handler must match them to be added.
	/// </summary>
	[ComVisible(false)] public delegate void _IWWANEvents_StateChangedEventHandler(uint a);
	[ComVisible(false)] public delegate void _IWWANEvents_SignalStrengthChangedEventHandler(uint a);
	[ComVisible(false)] public delegate void _IWWANEvents_IsRoamingChangedEventHandler(bool a);
	[ComVisible(false)] public delegate void _IWWANEvents_OperatorNameChangedEventHandler(string a);
	[ComVisible(false)] public delegate void _IWWANEvents_DataClassChangedEventHandler(uint a);
	[ComVisible(false)] public delegate void _IWWANEvents_PinPukCompletedEventHandler(uint a, uint b);
	[ComVisible(false)] public delegate void _IWWANEvents_SmsReceivedEventHandler(uint a);
	[ComVisible(false)] public delegate void _IWWANEvents_IpAddressChangedEventHandler(string a);
	[ComVisible(false)] public delegate void _IWWANEvents_ErrorEventEventHandler(uint a);
	[ComVisible(false)] public delegate void _IWWANEvents_SmsSendEventEventHandler(uint a);
	[ComVisible(false)] public delegate void _IWWANEvents_ActiveFrequencyBandChangedEventHandler(uint a, uint b, uint c);
	[ComVisible(false)] public delegate void _IWWANEvents_ActivationCompletedEventHandler(uint a);
	[ComVisible(false)] public delegate void _IWWANEvents_NetworkSelectionScanResultEventHandler(uint a, string b);
	[ComVisible(false)] public delegate void _IWWANEvents_OmaDmSessionCompletedEventHandler(uint a);
	[ComVisible(false)] public delegate void _IWWANEvents_SimPhonebookDataEventHandler(string a);
	[ComVisible(false)] public delegate void _IWWANEvents_ConnectionSettingsChangedEventHandler(string a);
	[ComVisible(false)] public delegate void _IWWANEvents_SmsAddedEventHandler(uint a);
	[ComVisible(false)] public delegate void _IWWANEvents_SmsDeletedEventHandler(uint a, string b);
	[ComVisible(false)] public delegate void _IWWANEvents_SmsReadEventHandler(uint a, string b);
	[ComVisible(false)] public delegate void _IWWANEvents_SmsConversationDeletedEventHandler(string a);
	[ComVisible(false)] public delegate void _IWWANEvents_SmsConversationReadEventHandler(string a);

	/// <summary>
	/// The .NET events of the WWAN service object. Adding or removing a handler on the service
	/// object goes to _IWWANEvents_EventProvider, which advises one sink helper per handler.
	/// </summary>
	[ComEventInterface(typeof(_IWWANEvents), typeof(_IWWANEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IWWANEvents_Event
	{
		/// <summary>
		/// Each event is named after a callback and typed with its delegate. Adding a callback
		/// therefore takes a new delegate and a new event here, as well as the extern event on
		/// WWANClass.
		/// </summary>
		event _IWWANEvents_StateChangedEventHandler StateChanged;
		event _IWWANEvents_SignalStrengthChangedEventHandler SignalStrengthChanged;
		event _IWWANEvents_IsRoamingChangedEventHandler IsRoamingChanged;
		event _IWWANEvents_OperatorNameChangedEventHandler OperatorNameChanged;
		event _IWWANEvents_DataClassChangedEventHandler DataClassChanged;
		event _IWWANEvents_PinPukCompletedEventHandler PinPukCompleted;
		event _IWWANEvents_SmsReceivedEventHandler SmsReceived;
		event _IWWANEvents_IpAddressChangedEventHandler IpAddressChanged;
		event _IWWANEvents_ErrorEventEventHandler ErrorEvent;
		event _IWWANEvents_SmsSendEventEventHandler SmsSendEvent;
		event _IWWANEvents_ActiveFrequencyBandChangedEventHandler ActiveFrequencyBandChanged;
		event _IWWANEvents_ActivationCompletedEventHandler ActivationCompleted;
		event _IWWANEvents_NetworkSelectionScanResultEventHandler NetworkSelectionScanResult;
		event _IWWANEvents_OmaDmSessionCompletedEventHandler OmaDmSessionCompleted;
		event _IWWANEvents_SimPhonebookDataEventHandler SimPhonebookData;
		event _IWWANEvents_ConnectionSettingsChangedEventHandler ConnectionSettingsChanged;
		event _IWWANEvents_SmsAddedEventHandler SmsAdded;
		event _IWWANEvents_SmsDeletedEventHandler SmsDeleted;
		event _IWWANEvents_SmsReadEventHandler SmsRead;
		event _IWWANEvents_SmsConversationDeletedEventHandler SmsConversationDeleted;
		event _IWWANEvents_SmsConversationReadEventHandler SmsConversationRead;
	}

	/// <summary>
	/// Outgoing interface of the WLAN service object, with the IID its event provider looks up.
	/// </summary>
	[ComImport]
	[Guid("68FBFE69-D3AA-4549-9E48-FF77C917596C")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IWLANEvents
	{
		/// <summary>
		/// Both uint callbacks name their argument eventState. Dispatch ignores that name and uses
		/// only position and type.
		/// </summary>
		[DispId(1)] void StateChanged(uint eventState);
		[DispId(2)] void SignalStrengthChanged(uint eventState);
		[DispId(3)] void IpAddressChanged(string eventIpAddress);
	}

	[ComVisible(false)] public delegate void _IWLANEvents_StateChangedEventHandler(uint eventState);
	[ComVisible(false)] public delegate void _IWLANEvents_SignalStrengthChangedEventHandler(uint eventState);
	[ComVisible(false)] public delegate void _IWLANEvents_IpAddressChangedEventHandler(string eventIpAddress);

	/// <summary>
	/// ComEventInterface ties these events to _IWLANEvents and to the provider that handles add and
	/// remove. FHidden marks the interface as hidden in a type library.
	/// </summary>
	[ComEventInterface(typeof(_IWLANEvents), typeof(_IWLANEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IWLANEvents_Event
	{
		event _IWLANEvents_StateChangedEventHandler StateChanged;
		event _IWLANEvents_SignalStrengthChangedEventHandler SignalStrengthChanged;
		event _IWLANEvents_IpAddressChangedEventHandler IpAddressChanged;
	}

	/// <summary>
	/// IpAddressChanged has DispId 2 here but 3 in _IWLANEvents, and the IIDs differ, so one
	/// interface's callbacks cannot stand in for the other's.
	/// </summary>
	[ComImport]
	[Guid("05D79833-6BC8-4325-990B-A30C46EF1BD0")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ILANEvents
	{
		[DispId(1)] void StateChanged(uint eventState);
		[DispId(2)] void IpAddressChanged(string eventIpAddress);
	}

	[ComVisible(false)] public delegate void _ILANEvents_StateChangedEventHandler(uint eventState);
	[ComVisible(false)] public delegate void _ILANEvents_IpAddressChangedEventHandler(string eventIpAddress);

	/// <summary>
	/// Pairs the two LAN callbacks with their delegates and with _ILANEvents_EventProvider.
	/// </summary>
	[ComEventInterface(typeof(_ILANEvents), typeof(_ILANEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _ILANEvents_Event
	{
		event _ILANEvents_StateChangedEventHandler StateChanged;
		event _ILANEvents_IpAddressChangedEventHandler IpAddressChanged;
	}

	[ComImport]
	[Guid("10578845-A7BE-4880-A17F-B8F575B35205")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IBluetoothEvents
	{
		/// <summary>
		/// Bluetooth, WiGig and WiMAX each have one StateChanged callback at DispId 1 that takes a
		/// uint; only their IIDs tell them apart.
		/// </summary>
		[DispId(1)] void StateChanged(uint eventState);
	}

	[ComVisible(false)] public delegate void _IBluetoothEvents_StateChangedEventHandler(uint eventState);

	[ComEventInterface(typeof(_IBluetoothEvents), typeof(_IBluetoothEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IBluetoothEvents_Event
	{
		event _IBluetoothEvents_StateChangedEventHandler StateChanged;
	}

	[ComImport]
	[Guid("B3D2A1B3-995C-49B6-A89B-4DE5A2DE594D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IWiGigEvents
	{
		/// <summary>
		/// The same single callback as Bluetooth's, under its own IID.
		/// </summary>
		[DispId(1)] void StateChanged(uint eventState);
	}

	[ComVisible(false)] public delegate void _IWiGigEvents_StateChangedEventHandler(uint eventState);

	[ComEventInterface(typeof(_IWiGigEvents), typeof(_IWiGigEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IWiGigEvents_Event
	{
		event _IWiGigEvents_StateChangedEventHandler StateChanged;
	}

	/// <summary>
	/// Same shape again; its IID is the one _IWimaxEvents_EventProvider looks for.
	/// </summary>
	[ComImport]
	[Guid("20155368-2CFE-40A1-9BA1-93F40C4F1E5D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IWimaxEvents
	{
		[DispId(1)] void StateChanged(uint eventState);
	}

	[ComVisible(false)] public delegate void _IWimaxEvents_StateChangedEventHandler(uint eventState);

	[ComEventInterface(typeof(_IWimaxEvents), typeof(_IWimaxEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IWimaxEvents_Event
	{
		event _IWimaxEvents_StateChangedEventHandler StateChanged;
	}

	/// <summary>
	/// The GPS and hotspot service objects raise no events: their outgoing interfaces, like their
	/// sink helpers, have no members.
	/// </summary>
	[ComImport]
	[Guid("09DA07C8-8EAB-47DF-8668-22E9CA65F97E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IGPSEvents
	{
	}

	/// <summary>
	/// Has no events, but the GPS coclass interface inherits it, and its attribute still names a
	/// provider.
	/// </summary>
	[ComEventInterface(typeof(_IGPSEvents), typeof(_IGPSEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IGPSEvents_Event
	{
	}

	[ComImport]
	[Guid("29E97BBD-29B7-480C-B8A7-D042F83E8D26")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IHotSpotEvents
	{
	}

	/// <summary>
	/// Empty like the GPS one; both HotSpot and HotSpotClass list it.
	/// </summary>
	[ComEventInterface(typeof(_IHotSpotEvents), typeof(_IHotSpotEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IHotSpotEvents_Event
	{
	}
}
