/*
 * Declares the managed face of seven COM service objects, so that C# code can create them, call
 * them and subscribe to their events. Each object comes as three types. A dual default interface
 * lists its calls with their DispIds. A coclass interface with the same IID lets C# code write new
 * on it. A creatable ComImport class has extern members that the runtime forwards to the COM
 * object. The classes and coclass interfaces also implement the matching _Event interface, so a
 * handler added to an event goes to that interface's event provider. Because class members
 * implement the default interface implicitly, each pair must agree in DispId, type and signature.
 */
using System.Runtime.InteropServices;

// The device service's interfaces and coclasses that the devices call, written from their callers;
// their GUIDs and dispatch ids are this file's own, not the service's.
namespace prireLor
{
	/// <summary>
	/// Default interface of the WWAN service object: the members the WWAN device calls. States,
	/// technology, data class, PIN types and network types travel as raw numbers, which the
	/// callers cast to their own enums.
	/// </summary>
	[ComImport]
	[Guid("3F88F3B8-A6C9-4292-A6E0-CD6C482B1B86")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IWWAN
	{
		/// <summary>
		/// For a dual interface the runtime lays out the vtable in declaration order after the
		/// IDispatch methods, and each get and each set takes its own slot. Early-bound calls
		/// depend on that order, while the DispIds serve late-bound Invoke calls, so inserting,
		/// moving or deleting a member shifts every later slot. A bool in these COM signatures
		/// marshals by default as a VARIANT_BOOL.
		/// </summary>
		[DispId(1)] bool Power { get; set; }
		/// <summary>
		/// The uint comes back unchecked. A C# cast from it to an enum succeeds for every value, so
		/// a state number the caller's enum has no member for arrives as an unnamed value, not as
		/// an error.
		/// </summary>
		[DispId(2)] uint State { get; }
		[DispId(3)] string ProviderName { get; }
		[DispId(4)] uint TechnologyType { get; }
		[DispId(5)] string Imsi { get; }
		[DispId(6)] string DefaultSmsCenter { get; }
		/// <summary>
		/// Read-write, so it holds two adjacent slots, get before set; the string passes as a BSTR
		/// and nothing here parses it.
		/// </summary>
		[DispId(7)] string ConnectionSettings { get; set; }
		[DispId(8)] string Plmn { get; }
		[DispId(9)] string OperatorName { get; }
		[DispId(10)] uint SignalStrength { get; }
		[DispId(11)] uint DataClass { get; }
		[DispId(12)] bool IsRoaming { get; }
		[DispId(13)] string IpAddress { get; }
		[DispId(14)] string Vid { get; }
		[DispId(15)] string Pid { get; }
		[DispId(16)] string Features { get; }
		[DispId(17)] string FirmwareList { get; }
		[DispId(18)] string DebugInfo { get; }
		[DispId(19)] string RtnInfo { get; }
		/// <summary>
		/// A read-write uint; DataSetActiveProfile and DataGetProfile also identify a profile by a
		/// uint index.
		/// </summary>
		[DispId(20)] uint DataActiveProfile { get; set; }
		/// <summary>
		/// Declared with a set accessor only, so it has a single put slot and C# code can assign it
		/// but never read it back through this interface.
		/// </summary>
		[DispId(21)] bool IsDataActiveProfileEnabled { set; }
		[DispId(22)] bool MessagesMovedFromSimCard { get; }
		[DispId(23)] bool ProfileAutomaticallyConfigured { get; }
		/// <summary>
		/// PreserveSig is not set, so the runtime hides each call's HRESULT and turns a failing one
		/// into an exception (COMException or a mapped .NET type). Void here only means that the
		/// call returns no value.
		/// </summary>
		[DispId(24)] void Reset();
		[DispId(25)] void Connect(bool useUsernamePassword, string username, string password);
		[DispId(26)] void Disconnect();
		/// <summary>
		/// One call fills all three out parameters, so the three numbers come from one request
		/// rather than three reads. Its first out shares its name and uint type with the pinType
		/// argument of SendPin, SendPuk, ModifyPin and the two protection calls.
		/// </summary>
		[DispId(27)] void GetPinState(out uint pinType, out uint pinState, out uint triesLeft);
		[DispId(28)] void SendPin(uint pinType, string pin);
		/// <summary>
		/// Takes the PUK and the new PIN in one call after the pinType. Both are strings, so
		/// swapping them at a call site still compiles.
		/// </summary>
		[DispId(29)] void SendPuk(uint pinType, string puk, string newPin);
		[DispId(30)] void ModifyPin(uint pinType, string oldPin, string newPin);
		[DispId(31)] void GetPinProtection(uint pinType, out bool enablePin);
		/// <summary>
		/// Pairs with GetPinProtection for a pinType: the getter hands the flag back through an out
		/// bool, while this setter takes a PIN along with the flag.
		/// </summary>
		[DispId(32)] void SetPinProtection(uint pinType, string pin, bool enablePin);
		[DispId(33)] void SendSms(uint smsRecordIndex);
		[DispId(34)] void DeletedSmsConversation(string displayName);
		[DispId(35)] void DeletedSms(uint smsRecordIndex, string displayName);
		/// <summary>
		/// The conversation calls take only a display name, while ReadSms and DeletedSms take a
		/// record index before it.
		/// </summary>
		[DispId(36)] void ReadSmsConversation(string displayName);
		[DispId(37)] void ReadSms(uint smsRecordIndex, string displayName);
		/// <summary>
		/// Returns two counts through out parameters from an address and a text, and takes no
		/// record index; SendSms takes only an index.
		/// </summary>
		[DispId(38)] void SmsEncodedMessageLength(string address, string text, out uint segmentBoundary, out uint segmentCount);
		[DispId(39)] void ManualActivation(string msl, string mdn, string min);
		[DispId(40)] void AutomaticActivation(string msl);
		[DispId(41)] void BeginActivation();
		[DispId(42)] void EndActivation();
		[DispId(43)] void NetworkSelectionStartScan();
		/// <summary>
		/// The dataClass argument is a uint like the DataClass property, and plmn is a string like
		/// Plmn.
		/// </summary>
		[DispId(44)] void NetworkSelectionSet(bool automatic, string plmn, string name, uint dataClass);
		[DispId(45)] void OmaDmStartSession(uint omaDmSessionType);
		[DispId(46)] void OmaDmCancelSession();
		[DispId(47)] void GetActiveFrequencyBand(out uint radioIf, out uint currentBand, out uint latency);
		/// <summary>
		/// The ulong outs hold values up to 18,446,744,073,709,551,615, so a count past
		/// 4,294,967,295, which a uint would wrap, still fits.
		/// </summary>
		[DispId(48)] void GetConnectionData(out ulong time, out ulong sent, out ulong received);
		[DispId(49)] void RefreshPolicies();
		/// <summary>
		/// Five string arguments in a fixed order. Because all share one type, swapping two at a
		/// call site compiles and reaches the service as sent, so callers must keep this order.
		/// </summary>
		[DispId(50)] void FinalizeProvisioning(string primaryHomeAgentIpAddress, string secondaryHomeAgentIpAddress, string homeAgentSharedSecret, string username, string password);
		[DispId(51)] void SetDns(string moduleName, string primaryDns, string secondaryDns);
		[DispId(52)] void DebugInfoOpen();
		[DispId(53)] void DebugInfoClose();
		/// <summary>
		/// Takes a profile index and hands back a string through an out parameter, which the
		/// runtime converts from a BSTR.
		/// </summary>
		[DispId(54)] void DataGetProfile(uint index, out string dataInfo);
		[DispId(55)] void DataSet(string data);
		[DispId(56)] void DataSetActiveProfile(string mislCode, uint index);
		[DispId(57)] void ResetModuleToFactoryDefault(string mislCode);
		[DispId(58)] void ValidateMasterLockCode(string mislCode);
		[DispId(59)] void PrlFileUpdate(string fileName);
		/// <summary>
		/// Returns no data itself. The WWAN outgoing interface has a SimPhonebookData callback that
		/// carries a string, just as it has NetworkSelectionScanResult beside
		/// NetworkSelectionStartScan.
		/// </summary>
		[DispId(60)] void SimPhonebookStartRead();
	}

	/// <summary>
	/// Coclass interface: new WWAN() creates a WWANClass, and its events come from _IWWANEvents.
	/// </summary>
	[ComImport]
	[Guid("3F88F3B8-A6C9-4292-A6E0-CD6C482B1B86")]
	[CoClass(typeof(WWANClass))]
	public interface WWAN : IWWAN, _IWWANEvents_Event
	{
	}

	/// <summary>
	/// Creatable COM coclass for the WWAN component, with its CLSID in the Guid attribute.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("prireLor._IWWANEvents\0\0")]
	[Guid("74F7E53B-6FDC-472C-9AC4-BCA331C7534B")]
	[ClassInterface(ClassInterfaceType.None)]
	public class WWANClass : IWWAN, WWAN, _IWWANEvents_Event
	{
		/// <summary>
		/// Extern members have no body: the runtime forwards each call on this ComImport class
		/// through the COM interface the member implements. They implement IWWAN implicitly, so
		/// each one's DispId, type and signature must equal its IWWAN counterpart.
		/// </summary>
		[DispId(1)] public virtual extern bool Power { get; set; }
		[DispId(2)] public virtual extern uint State { get; }
		[DispId(3)] public virtual extern string ProviderName { get; }
		[DispId(4)] public virtual extern uint TechnologyType { get; }
		[DispId(5)] public virtual extern string Imsi { get; }
		[DispId(6)] public virtual extern string DefaultSmsCenter { get; }
		[DispId(7)] public virtual extern string ConnectionSettings { get; set; }
		[DispId(8)] public virtual extern string Plmn { get; }
		[DispId(9)] public virtual extern string OperatorName { get; }
		[DispId(10)] public virtual extern uint SignalStrength { get; }
		[DispId(11)] public virtual extern uint DataClass { get; }
		[DispId(12)] public virtual extern bool IsRoaming { get; }
		[DispId(13)] public virtual extern string IpAddress { get; }
		[DispId(14)] public virtual extern string Vid { get; }
		[DispId(15)] public virtual extern string Pid { get; }
		[DispId(16)] public virtual extern string Features { get; }
		[DispId(17)] public virtual extern string FirmwareList { get; }
		[DispId(18)] public virtual extern string DebugInfo { get; }
		[DispId(19)] public virtual extern string RtnInfo { get; }
		[DispId(20)] public virtual extern uint DataActiveProfile { get; set; }
		/// <summary>
		/// Set-only, matching IWWAN. A getter here would need a get in IWWAN as well, and so a new
		/// vtable slot.
		/// </summary>
		[DispId(21)] public virtual extern bool IsDataActiveProfileEnabled { set; }
		[DispId(22)] public virtual extern bool MessagesMovedFromSimCard { get; }
		[DispId(23)] public virtual extern bool ProfileAutomaticallyConfigured { get; }
		[DispId(24)] public virtual extern void Reset();
		[DispId(25)] public virtual extern void Connect(bool useUsernamePassword, string username, string password);
		[DispId(26)] public virtual extern void Disconnect();
		[DispId(27)] public virtual extern void GetPinState(out uint pinType, out uint pinState, out uint triesLeft);
		[DispId(28)] public virtual extern void SendPin(uint pinType, string pin);
		[DispId(29)] public virtual extern void SendPuk(uint pinType, string puk, string newPin);
		[DispId(30)] public virtual extern void ModifyPin(uint pinType, string oldPin, string newPin);
		[DispId(31)] public virtual extern void GetPinProtection(uint pinType, out bool enablePin);
		[DispId(32)] public virtual extern void SetPinProtection(uint pinType, string pin, bool enablePin);
		[DispId(33)] public virtual extern void SendSms(uint smsRecordIndex);
		[DispId(34)] public virtual extern void DeletedSmsConversation(string displayName);
		[DispId(35)] public virtual extern void DeletedSms(uint smsRecordIndex, string displayName);
		[DispId(36)] public virtual extern void ReadSmsConversation(string displayName);
		[DispId(37)] public virtual extern void ReadSms(uint smsRecordIndex, string displayName);
		[DispId(38)] public virtual extern void SmsEncodedMessageLength(string address, string text, out uint segmentBoundary, out uint segmentCount);
		[DispId(39)] public virtual extern void ManualActivation(string msl, string mdn, string min);
		[DispId(40)] public virtual extern void AutomaticActivation(string msl);
		[DispId(41)] public virtual extern void BeginActivation();
		[DispId(42)] public virtual extern void EndActivation();
		[DispId(43)] public virtual extern void NetworkSelectionStartScan();
		[DispId(44)] public virtual extern void NetworkSelectionSet(bool automatic, string plmn, string name, uint dataClass);
		[DispId(45)] public virtual extern void OmaDmStartSession(uint omaDmSessionType);
		[DispId(46)] public virtual extern void OmaDmCancelSession();
		[DispId(47)] public virtual extern void GetActiveFrequencyBand(out uint radioIf, out uint currentBand, out uint latency);
		[DispId(48)] public virtual extern void GetConnectionData(out ulong time, out ulong sent, out ulong received);
		[DispId(49)] public virtual extern void RefreshPolicies();
		[DispId(50)] public virtual extern void FinalizeProvisioning(string primaryHomeAgentIpAddress, string secondaryHomeAgentIpAddress, string homeAgentSharedSecret, string username, string password);
		[DispId(51)] public virtual extern void SetDns(string moduleName, string primaryDns, string secondaryDns);
		[DispId(52)] public virtual extern void DebugInfoOpen();
		[DispId(53)] public virtual extern void DebugInfoClose();
		[DispId(54)] public virtual extern void DataGetProfile(uint index, out string dataInfo);
		[DispId(55)] public virtual extern void DataSet(string data);
		[DispId(56)] public virtual extern void DataSetActiveProfile(string mislCode, uint index);
		[DispId(57)] public virtual extern void ResetModuleToFactoryDefault(string mislCode);
		[DispId(58)] public virtual extern void ValidateMasterLockCode(string mislCode);
		[DispId(59)] public virtual extern void PrlFileUpdate(string fileName);
		[DispId(60)] public virtual extern void SimPhonebookStartRead();

		/// <summary>
		/// Extern events store no delegate on this class; the runtime sends each add and remove to
		/// the provider named by _IWWANEvents_Event's ComEventInterface attribute. The 21 events
		/// pair one-to-one, by name and delegate type, with the 21 callbacks of _IWWANEvents.
		/// </summary>
		public virtual extern event _IWWANEvents_StateChangedEventHandler StateChanged;
		public virtual extern event _IWWANEvents_SignalStrengthChangedEventHandler SignalStrengthChanged;
		public virtual extern event _IWWANEvents_IsRoamingChangedEventHandler IsRoamingChanged;
		public virtual extern event _IWWANEvents_OperatorNameChangedEventHandler OperatorNameChanged;
		public virtual extern event _IWWANEvents_DataClassChangedEventHandler DataClassChanged;
		public virtual extern event _IWWANEvents_PinPukCompletedEventHandler PinPukCompleted;
		public virtual extern event _IWWANEvents_SmsReceivedEventHandler SmsReceived;
		public virtual extern event _IWWANEvents_IpAddressChangedEventHandler IpAddressChanged;
		/// <summary>
		/// The handler type repeats Event because the callback itself is named ErrorEvent.
		/// </summary>
		public virtual extern event _IWWANEvents_ErrorEventEventHandler ErrorEvent;
		public virtual extern event _IWWANEvents_SmsSendEventEventHandler SmsSendEvent;
		public virtual extern event _IWWANEvents_ActiveFrequencyBandChangedEventHandler ActiveFrequencyBandChanged;
		public virtual extern event _IWWANEvents_ActivationCompletedEventHandler ActivationCompleted;
		public virtual extern event _IWWANEvents_NetworkSelectionScanResultEventHandler NetworkSelectionScanResult;
		public virtual extern event _IWWANEvents_OmaDmSessionCompletedEventHandler OmaDmSessionCompleted;
		public virtual extern event _IWWANEvents_SimPhonebookDataEventHandler SimPhonebookData;
		public virtual extern event _IWWANEvents_ConnectionSettingsChangedEventHandler ConnectionSettingsChanged;
		public virtual extern event _IWWANEvents_SmsAddedEventHandler SmsAdded;
		public virtual extern event _IWWANEvents_SmsDeletedEventHandler SmsDeleted;
		public virtual extern event _IWWANEvents_SmsReadEventHandler SmsRead;
		public virtual extern event _IWWANEvents_SmsConversationDeletedEventHandler SmsConversationDeleted;
		public virtual extern event _IWWANEvents_SmsConversationReadEventHandler SmsConversationRead;
	}

	/// <summary>
	/// Default interface of the WLAN service object. Connect takes the connection mode and the
	/// BSS type as raw numbers.
	/// </summary>
	[ComImport]
	[Guid("D15CEDFA-F380-479F-B247-993491F35C9E")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IWLAN
	{
		/// <summary>
		/// Power and State keep DispIds 1 and 2, as in IWWAN, IWiGig, IWimax and IBluetooth;
		/// IHotSpot puts State at 1, and IGPS has neither.
		/// </summary>
		[DispId(1)] bool Power { get; set; }
		[DispId(2)] uint State { get; }
		[DispId(3)] string DeviceName { get; }
		[DispId(4)] string IpAddress { get; }
		[DispId(5)] string NetworkName { get; }
		[DispId(6)] uint NetworkType { get; }
		[DispId(7)] uint SignalStrength { get; }
		/// <summary>
		/// Both uint arguments go to the service by value with no range check on this side. Any
		/// number, including one the caller's enums do not name, is sent as is.
		/// </summary>
		[DispId(8)] void Connect(uint connectionMode, uint bssType, string profileName);
		[DispId(9)] void Disconnect();
		[DispId(10)] void RefreshPolicies();
	}

	/// <summary>
	/// Shares IWLAN's IID, so a cast to WLAN queries the object for its default interface, and new
	/// WLAN() creates a WLANClass through the CoClass attribute.
	/// </summary>
	[ComImport]
	[Guid("D15CEDFA-F380-479F-B247-993491F35C9E")]
	[CoClass(typeof(WLANClass))]
	public interface WLAN : IWLAN, _IWLANEvents_Event
	{
	}

	/// <summary>
	/// The Guid here is the CLSID used to create the object, and it differs from the interface
	/// IIDs. ComSourceInterfaces takes fully qualified outgoing interface names, each ended by a
	/// null and the list by a second null, so renaming the namespace or _IWLANEvents needs the same
	/// change inside this string.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("prireLor._IWLANEvents\0\0")]
	[Guid("A1479D85-963D-4768-B401-603F265AA70A")]
	[ClassInterface(ClassInterfaceType.None)]
	public class WLANClass : IWLAN, WLAN, _IWLANEvents_Event
	{
		[DispId(1)] public virtual extern bool Power { get; set; }
		[DispId(2)] public virtual extern uint State { get; }
		[DispId(3)] public virtual extern string DeviceName { get; }
		[DispId(4)] public virtual extern string IpAddress { get; }
		[DispId(5)] public virtual extern string NetworkName { get; }
		[DispId(6)] public virtual extern uint NetworkType { get; }
		[DispId(7)] public virtual extern uint SignalStrength { get; }
		/// <summary>
		/// Mirrors IWLAN.Connect in DispId and argument order, so the two uints must stay ahead of
		/// the profile name.
		/// </summary>
		[DispId(8)] public virtual extern void Connect(uint connectionMode, uint bssType, string profileName);
		[DispId(9)] public virtual extern void Disconnect();
		[DispId(10)] public virtual extern void RefreshPolicies();

		/// <summary>
		/// Three extern events, one per _IWLANEvents callback, routed through _IWLANEvents_Event to
		/// its provider.
		/// </summary>
		public virtual extern event _IWLANEvents_StateChangedEventHandler StateChanged;
		public virtual extern event _IWLANEvents_SignalStrengthChangedEventHandler SignalStrengthChanged;
		public virtual extern event _IWLANEvents_IpAddressChangedEventHandler IpAddressChanged;
	}

	/// <summary>
	/// Default interface of the hotspot service object. The authentication and cipher algorithms
	/// travel as raw numbers.
	/// </summary>
	[ComImport]
	[Guid("2724E3B7-3967-4019-9AED-5CEC00BB851C")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IHotSpot
	{
		/// <summary>
		/// IHotSpot has no Power member, so State takes DispId 1 and the first slot after the
		/// IDispatch methods.
		/// </summary>
		[DispId(1)] uint State { get; }
		[DispId(2)] string SharableDevicesString { get; }
		[DispId(3)] string SharedDevice { get; }
		[DispId(4)] string HotSpotInformationString { get; }
		/// <summary>
		/// Takes the five values that GetHostedNetworkDetails returns, in the same order and types,
		/// so a caller can read them, change one and pass them all back.
		/// </summary>
		[DispId(5)] void SetHostedNetworkDetails(string networkName, string networkKey, uint maxClients, uint authAlgorithm, uint cipherAlgorithm);
		/// <summary>
		/// The two string outs come back as BSTRs, which the runtime converts to .NET strings and
		/// frees.
		/// </summary>
		[DispId(6)] void GetHostedNetworkDetails(out string networkName, out string networkKey, out uint maxClients, out uint authAlgorithm, out uint cipherAlgorithm);
		[DispId(7)] void StartHotSpot(string deviceName);
		[DispId(8)] void StopHotSpot();
		[DispId(9)] void RefreshPolicies();
	}

	/// <summary>
	/// Same IID as IHotSpot. Its event interface, _IHotSpotEvents_Event, declares no events.
	/// </summary>
	[ComImport]
	[Guid("2724E3B7-3967-4019-9AED-5CEC00BB851C")]
	[CoClass(typeof(HotSpotClass))]
	public interface HotSpot : IHotSpot, _IHotSpotEvents_Event
	{
	}

	/// <summary>
	/// Declares no events because _IHotSpotEvents_Event has none, yet it still lists that
	/// interface, which the HotSpot coclass interface inherits.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("prireLor._IHotSpotEvents\0\0")]
	[Guid("AFD4CF6D-4657-41B0-8C1F-1E265D4A32B8")]
	[ClassInterface(ClassInterfaceType.None)]
	public class HotSpotClass : IHotSpot, HotSpot, _IHotSpotEvents_Event
	{
		/// <summary>
		/// These implement IHotSpot implicitly, so their DispIds and signatures must match it.
		/// </summary>
		[DispId(1)] public virtual extern uint State { get; }
		[DispId(2)] public virtual extern string SharableDevicesString { get; }
		[DispId(3)] public virtual extern string SharedDevice { get; }
		[DispId(4)] public virtual extern string HotSpotInformationString { get; }
		[DispId(5)] public virtual extern void SetHostedNetworkDetails(string networkName, string networkKey, uint maxClients, uint authAlgorithm, uint cipherAlgorithm);
		[DispId(6)] public virtual extern void GetHostedNetworkDetails(out string networkName, out string networkKey, out uint maxClients, out uint authAlgorithm, out uint cipherAlgorithm);
		[DispId(7)] public virtual extern void StartHotSpot(string deviceName);
		[DispId(8)] public virtual extern void StopHotSpot();
		[DispId(9)] public virtual extern void RefreshPolicies();
	}

	/// <summary>
	/// Power and State come first, then DeviceName, and RefreshPolicies sits at DispId 4 directly
	/// after them.
	/// </summary>
	[ComImport]
	[Guid("0C554528-360B-4119-839C-59F3ECACE23A")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IWiGig
	{
		[DispId(1)] bool Power { get; set; }
		[DispId(2)] uint State { get; }
		[DispId(3)] string DeviceName { get; }
		[DispId(4)] void RefreshPolicies();
	}

	/// <summary>
	/// Same IID as IWiGig; CoClass points new WiGig() at WiGigClass.
	/// </summary>
	[ComImport]
	[Guid("0C554528-360B-4119-839C-59F3ECACE23A")]
	[CoClass(typeof(WiGigClass))]
	public interface WiGig : IWiGig, _IWiGigEvents_Event
	{
	}

	/// <summary>
	/// Follows the WLAN class pattern, with its own CLSID distinct from the IID and one outgoing
	/// interface named in ComSourceInterfaces.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("prireLor._IWiGigEvents\0\0")]
	[Guid("BB297DCE-D417-4636-B5CA-B17E48614040")]
	[ClassInterface(ClassInterfaceType.None)]
	public class WiGigClass : IWiGig, WiGig, _IWiGigEvents_Event
	{
		[DispId(1)] public virtual extern bool Power { get; set; }
		[DispId(2)] public virtual extern uint State { get; }
		[DispId(3)] public virtual extern string DeviceName { get; }
		[DispId(4)] public virtual extern void RefreshPolicies();

		/// <summary>
		/// The one extern event matches the single callback of _IWiGigEvents.
		/// </summary>
		public virtual extern event _IWiGigEvents_StateChangedEventHandler StateChanged;
	}

	/// <summary>
	/// Default interface of the WiMAX service object: its power and state, in the slots the other
	/// radios use for them.
	/// </summary>
	[ComImport]
	[Guid("E10E8F5B-DA1A-49D1-9E6A-11C884299650")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IWimax
	{
		/// <summary>
		/// The only default interface here without RefreshPolicies.
		/// </summary>
		[DispId(1)] bool Power { get; set; }
		[DispId(2)] uint State { get; }
	}

	/// <summary>
	/// Same IID as IWimax; CoClass points new Wimax() at WimaxClass.
	/// </summary>
	[ComImport]
	[Guid("E10E8F5B-DA1A-49D1-9E6A-11C884299650")]
	[CoClass(typeof(WimaxClass))]
	public interface Wimax : IWimax, _IWimaxEvents_Event
	{
	}

	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("prireLor._IWimaxEvents\0\0")]
	[Guid("CACBA73B-E7F5-4BE4-A45E-84AA30E43A89")]
	[ClassInterface(ClassInterfaceType.None)]
	public class WimaxClass : IWimax, Wimax, _IWimaxEvents_Event
	{
		[DispId(1)] public virtual extern bool Power { get; set; }
		[DispId(2)] public virtual extern uint State { get; }
		/// <summary>
		/// A single extern event, routed through _IWimaxEvents_Event to its provider.
		/// </summary>
		public virtual extern event _IWimaxEvents_StateChangedEventHandler StateChanged;
	}

	/// <summary>
	/// Default interface of the Bluetooth service object. Power and state take the slots the other
	/// radios use for them; RefreshPolicies keeps the DispId that BluetoothClass gives it.
	/// </summary>
	[ComImport]
	[Guid("88E0BCCB-137D-4E32-920A-602C408E6144")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IBluetooth
	{
		/// <summary>
		/// Power is read-write and so takes two slots, and State takes one.
		/// </summary>
		[DispId(1)] bool Power { get; set; }
		[DispId(2)] uint State { get; }
		/// <summary>
		/// DispId 6 leaves a gap after 2 that matters only to late-bound Invoke calls. In the
		/// vtable this method still sits directly after the State getter, as the third member
		/// declared.
		/// </summary>
		[DispId(6)] void RefreshPolicies();
	}

	/// <summary>
	/// Same IID as IBluetooth; CoClass points new Bluetooth() at BluetoothClass.
	/// </summary>
	[ComImport]
	[Guid("88E0BCCB-137D-4E32-920A-602C408E6144")]
	[CoClass(typeof(BluetoothClass))]
	public interface Bluetooth : IBluetooth, _IBluetoothEvents_Event
	{
	}

	public partial class BluetoothClass
	{
		/// <summary>
		/// These extern members match IBluetooth's Power and State DispIds, and StateChanged goes
		/// through _IBluetoothEvents_Event to its provider.
		/// </summary>
		[DispId(1)] public virtual extern bool Power { get; set; }
		[DispId(2)] public virtual extern uint State { get; }
		public virtual extern event _IBluetoothEvents_StateChangedEventHandler StateChanged;
	}

	/// <summary>
	/// Default interface of the GPS service object. RefreshPolicies keeps the DispId that GPSClass
	/// gives it.
	/// </summary>
	[ComImport]
	[Guid("392A49CC-A73C-448C-AC41-30D67980E07A")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IGPS
	{
		/// <summary>
		/// A read-only bool. IGPS has no Power or State, so IsPresent takes DispId 1.
		/// </summary>
		[DispId(1)] bool IsPresent { get; }
		[DispId(2)] void RefreshPolicies();
	}

	/// <summary>
	/// Same IID as IGPS. Its event interface, _IGPSEvents_Event, declares no events.
	/// </summary>
	[ComImport]
	[Guid("392A49CC-A73C-448C-AC41-30D67980E07A")]
	[CoClass(typeof(GPSClass))]
	public interface GPS : IGPS, _IGPSEvents_Event
	{
	}

	public partial class GPSClass
	{
		/// <summary>
		/// Matches IGPS.IsPresent in DispId and type.
		/// </summary>
		[DispId(1)] public virtual extern bool IsPresent { get; }
	}
}
