/*
 * Bridges COM connection-point events from several native network and location objects to .NET
 * delegates. Each event provider takes the object that raises events as an
 * IConnectionPointContainer and looks up its connection point lazily, on the first subscription.
 * For every added handler it creates a sink helper, registers it with Advise, and keeps it in a
 * list together with the cookie that Advise returned. When the COM object raises an event, it
 * calls the helper's interface method, which forwards the arguments to the single delegate stored
 * in that helper. Removing a handler unregisters the first matching helper with Unadvise and
 * releases the connection point once the last helper is gone, so the next subscription starts over
 * with Init.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using prireLor;

namespace prireLor
{
	/// <summary>
	/// COM-visible sink that the Bluetooth connection point calls back into. Each instance serves
	/// exactly one subscription and holds one delegate plus the cookie that identifies its
	/// registration.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IBluetoothEvents_SinkHelper : _IBluetoothEvents
	{
		/// <summary>
		/// Handler that StateChanged calls. It is set by add_StateChanged after Advise has already
		/// returned, so a callback arriving in between sees null and is dropped.
		/// </summary>
		public _IBluetoothEvents_StateChangedEventHandler m_StateChangedDelegate;

		/// <summary>
		/// Registration cookie from IConnectionPoint.Advise, which remove_StateChanged passes to
		/// Unadvise. It stays 0 until Advise succeeds.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Invoked by the COM source. It forwards eventState unchanged to the stored handler and
		/// does nothing when no handler is set, so a registered helper without a delegate is
		/// harmless.
		/// </summary>
		public void StateChanged(uint eventState)
		{
			if (m_StateChangedDelegate != null)
			{
				m_StateChangedDelegate(eventState);
			}
		}

		/// <summary>
		/// Internal constructor, so only the providers in this assembly create sinks. The fields
		/// start out empty and are filled in by the add method after Advise.
		/// </summary>
		internal _IBluetoothEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_StateChangedDelegate = null;
		}
	}
	internal sealed partial class _IBluetoothEvents_EventProvider : _IBluetoothEvents_Event, IDisposable
	{
		/// <summary>
		/// The event-raising COM object, cast once in the constructor. Init uses it only to find
		/// the connection point.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer = null;

		/// <summary>
		/// Every sink helper currently registered through this provider, in subscription order. It
		/// is null before the first Init and again after the last helper is removed, which is why
		/// remove checks it for null.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers = null;

		/// <summary>
		/// Null means "not initialized". The add methods test this field to decide whether Init
		/// must run first.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint = null;

		/// <summary>
		/// Looks up the connection point for the event interface and creates an empty helper list.
		/// It runs on the first add and again after a full teardown by remove.
		/// </summary>
		private void Init()
		{
			IConnectionPoint pCP = null;
			// Interface ID of the outgoing event interface, built from its 16-byte form.
			// FindConnectionPoint matches the connection point against this value.
			Guid _Guid = new Guid(new byte[] { 0x45, 0x88, 0x57, 0x10, 0xbe, 0xa7, 0x80, 0x48, 0xa1, 0x7f, 0xb8, 0xf5, 0x75, 0xb3, 0x52, 0x5 });
			// If the container does not support this interface, FindConnectionPoint reports the
			// failure through COM interop, and the field assignment below does not happen.
			m_ConnectionPointContainer.FindConnectionPoint(ref _Guid, out pCP);
			m_ConnectionPoint = (IConnectionPoint)pCP;
			// The list is replaced, not cleared, so helpers from any earlier session are not kept
			// here.
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Subscribes a handler by registering a new, separate sink with the connection point.
		/// Adding the same delegate twice creates two registrations, and the handler then runs
		/// twice per event.
		/// </summary>
		public void add_StateChanged(_IBluetoothEvents_StateChangedEventHandler eventHandler)
		{
			// Locks the provider instance so that add and remove do not interleave while the
			// connection point and the list are changed. The finally block always releases the
			// lock, even if Advise throws.
			System.Threading.Monitor.Enter(this);
			try
			{
				// Lazy initialization under the lock, so two concurrent first subscriptions cannot
				// both run Init.
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				// One helper per handler. The event source keeps a reference to it until Unadvise.
				_IBluetoothEvents_SinkHelper _IBluetoothEvents_SinkHelper = new _IBluetoothEvents_SinkHelper();
				int pdwCookie = 0;
				// Advise hands the sink to the COM source and returns the cookie. If it throws,
				// the helper is neither configured nor added to the list.
				m_ConnectionPoint.Advise(_IBluetoothEvents_SinkHelper, out pdwCookie);
				_IBluetoothEvents_SinkHelper.m_dwCookie = pdwCookie;
				// Only the StateChanged slot is filled. This helper ignores every other event
				// method.
				_IBluetoothEvents_SinkHelper.m_StateChangedDelegate = eventHandler;
				// Recording the helper is what later lets remove find it and call Unadvise with
				// its cookie.
				m_aEventSinkHelpers.Add(_IBluetoothEvents_SinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Unsubscribes the first helper whose delegate equals eventHandler. Delegate equality
		/// compares target and method, so a new delegate over the same method and object still
		/// matches. An unknown handler, or any call before the first add, does nothing.
		/// </summary>
		public void remove_StateChanged(_IBluetoothEvents_StateChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// Null means nothing was ever added or everything has already been removed.
				if (m_aEventSinkHelpers != null)
				{
					// count is taken before RemoveAt and is not updated afterwards. The loop never
					// goes on past a removal, because break follows it immediately.
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IBluetoothEvents_SinkHelper _IBluetoothEvents_SinkHelper = (_IBluetoothEvents_SinkHelper)m_aEventSinkHelpers[i];
						// Helpers created by other add methods of the same provider have a null
						// delegate in this slot, so they are skipped rather than compared.
						if (_IBluetoothEvents_SinkHelper.m_StateChangedDelegate != null && _IBluetoothEvents_SinkHelper.m_StateChangedDelegate.Equals(eventHandler))
						{
							// The helper is dropped from the list before Unadvise runs, so if
							// Unadvise throws, the list no longer holds this helper.
							m_aEventSinkHelpers.RemoveAt(i);
							// Unadvise with the stored cookie ends the callbacks to this sink.
							m_ConnectionPoint.Unadvise(_IBluetoothEvents_SinkHelper.m_dwCookie);
							// count is the list size before the removal, so this branch runs only
							// when the removed helper was the only one. For example, with count 1
							// the list is now empty; with count 3 two helpers remain and the
							// connection point stays.
							if (count <= 1)
							{
								// Releases the runtime callable wrapper for the connection point.
								// Setting the fields to null makes the next add call Init again.
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// Only one registration is removed per call, even when several helpers
							// hold equal delegates.
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Stores the event source. The cast throws InvalidCastException if the object does not
		/// implement IConnectionPointContainer. No COM calls happen here.
		/// </summary>
		public _IBluetoothEvents_EventProvider(object pContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
		}

		/// <summary>
		/// Calls Finalize directly, then tells the GC not to run the finalizer again for this
		/// instance.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			System.GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Sink for the WLAN event interface. It exposes three event methods, but each instance has
	/// only the one delegate that its creating add method set.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IWLANEvents_SinkHelper : _IWLANEvents
	{
		/// <summary>
		/// Set only by add_StateChanged. Helpers created for the other two events keep this null.
		/// </summary>
		public _IWLANEvents_StateChangedEventHandler m_StateChangedDelegate;

		/// <summary>
		/// Set only by add_SignalStrengthChanged. The value passed in is the raw uint from the
		/// source.
		/// </summary>
		public _IWLANEvents_SignalStrengthChangedEventHandler m_SignalStrengthChangedDelegate;

		/// <summary>
		/// Set only by add_IpAddressChanged. It receives the address as a string, exactly as
		/// marshaled from COM.
		/// </summary>
		public _IWLANEvents_IpAddressChangedEventHandler m_IpAddressChangedDelegate;

		/// <summary>
		/// Cookie from Advise, used by any of the three remove methods that matches this helper.
		/// </summary>
		public int m_dwCookie;

		public void StateChanged(uint eventState)
		{
			if (m_StateChangedDelegate != null)
			{
				m_StateChangedDelegate(eventState);
			}
		}

		public void SignalStrengthChanged(uint eventState)
		{
			if (m_SignalStrengthChangedDelegate != null)
			{
				m_SignalStrengthChangedDelegate(eventState);
			}
		}

		/// <summary>
		/// Forwards the string unchanged, including null if the source passes none.
		/// </summary>
		public void IpAddressChanged(string eventIpAddress)
		{
			if (m_IpAddressChangedDelegate != null)
			{
				m_IpAddressChangedDelegate(eventIpAddress);
			}
		}

		/// <summary>
		/// All three delegate slots start null, so events not yet hooked up on this helper are
		/// ignored.
		/// </summary>
		internal _IWLANEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_StateChangedDelegate = null;
			m_SignalStrengthChangedDelegate = null;
			m_IpAddressChangedDelegate = null;
		}
	}
	internal sealed partial class _IWLANEvents_EventProvider : _IWLANEvents_Event, IDisposable
	{
		/// <summary>
		/// All three event kinds share this container, one connection point, and one helper list.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer = null;

		private System.Collections.ArrayList m_aEventSinkHelpers = null;

		private IConnectionPoint m_ConnectionPoint = null;

		/// <summary>
		/// Same lazy setup as the other providers, with this interface's own ID. All three add
		/// methods share the result.
		/// </summary>
		private void Init()
		{
			IConnectionPoint pCP = null;
			Guid _Guid = new Guid(new byte[] { 0x69, 0xfe, 0xfb, 0x68, 0xaa, 0xd3, 0x49, 0x45, 0x9e, 0x48, 0xff, 0x77, 0xc9, 0x17, 0x59, 0x6c });
			m_ConnectionPointContainer.FindConnectionPoint(ref _Guid, out pCP);
			m_ConnectionPoint = (IConnectionPoint)pCP;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Each event kind gets its own helper registration, even when handlers for several kinds
		/// are added on the same provider.
		/// </summary>
		public void add_StateChanged(_IWLANEvents_StateChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IWLANEvents_SinkHelper _IWLANEvents_SinkHelper = new _IWLANEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_IWLANEvents_SinkHelper, out pdwCookie);
				_IWLANEvents_SinkHelper.m_dwCookie = pdwCookie;
				// Filling only this slot is what lets remove_StateChanged tell its helpers apart
				// from those of the other two events in the shared list.
				_IWLANEvents_SinkHelper.m_StateChangedDelegate = eventHandler;
				m_aEventSinkHelpers.Add(_IWLANEvents_SinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// The shared list may hold helpers for all three events; only those with a matching
		/// StateChanged delegate are candidates.
		/// </summary>
		public void remove_StateChanged(_IWLANEvents_StateChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IWLANEvents_SinkHelper _IWLANEvents_SinkHelper = (_IWLANEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (_IWLANEvents_SinkHelper.m_StateChangedDelegate != null && _IWLANEvents_SinkHelper.m_StateChangedDelegate.Equals(eventHandler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(_IWLANEvents_SinkHelper.m_dwCookie);
							// Because the list is shared, the connection point is released only
							// when the last helper of any kind goes. For example, with one
							// StateChanged and one IpAddressChanged helper, count is 2 and the
							// connection point survives.
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Same flow as add_StateChanged, registering a separate sink that carries only the
		/// signal-strength handler.
		/// </summary>
		public void add_SignalStrengthChanged(_IWLANEvents_SignalStrengthChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IWLANEvents_SinkHelper _IWLANEvents_SinkHelper = new _IWLANEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_IWLANEvents_SinkHelper, out pdwCookie);
				_IWLANEvents_SinkHelper.m_dwCookie = pdwCookie;
				_IWLANEvents_SinkHelper.m_SignalStrengthChangedDelegate = eventHandler;
				m_aEventSinkHelpers.Add(_IWLANEvents_SinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches on m_SignalStrengthChangedDelegate and otherwise follows the same removal and
		/// teardown rules as remove_StateChanged.
		/// </summary>
		public void remove_SignalStrengthChanged(_IWLANEvents_SignalStrengthChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IWLANEvents_SinkHelper _IWLANEvents_SinkHelper = (_IWLANEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (_IWLANEvents_SinkHelper.m_SignalStrengthChangedDelegate != null && _IWLANEvents_SinkHelper.m_SignalStrengthChangedDelegate.Equals(eventHandler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(_IWLANEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Same flow as the other add methods. The helper created here forwards only
		/// IpAddressChanged calls.
		/// </summary>
		public void add_IpAddressChanged(_IWLANEvents_IpAddressChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IWLANEvents_SinkHelper _IWLANEvents_SinkHelper = new _IWLANEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_IWLANEvents_SinkHelper, out pdwCookie);
				_IWLANEvents_SinkHelper.m_dwCookie = pdwCookie;
				_IWLANEvents_SinkHelper.m_IpAddressChangedDelegate = eventHandler;
				m_aEventSinkHelpers.Add(_IWLANEvents_SinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first helper with an equal IP-address delegate, then tears down the
		/// connection point if that helper was the last of any kind.
		/// </summary>
		public void remove_IpAddressChanged(_IWLANEvents_IpAddressChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IWLANEvents_SinkHelper _IWLANEvents_SinkHelper = (_IWLANEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (_IWLANEvents_SinkHelper.m_IpAddressChangedDelegate != null && _IWLANEvents_SinkHelper.m_IpAddressChangedDelegate.Equals(eventHandler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(_IWLANEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Like the other providers, it only stores the source here. Connection happens on the
		/// first add.
		/// </summary>
		public _IWLANEvents_EventProvider(object pContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
		}

		/// <summary>
		/// Same disposal sequence as the other providers.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			System.GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// GPS sink with no event methods or delegates in this class, only the cookie field.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IGPSEvents_SinkHelper : _IGPSEvents
	{
		/// <summary>
		/// Cookie slot kept for symmetry with the other sinks and set when the sink is registered.
		/// </summary>
		public int m_dwCookie;

		internal _IGPSEvents_SinkHelper()
		{
			m_dwCookie = 0;
		}
	}
	internal sealed partial class _IGPSEvents_EventProvider : _IGPSEvents_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer = null;

		private System.Collections.ArrayList m_aEventSinkHelpers = null;

		private IConnectionPoint m_ConnectionPoint = null;

		/// <summary>
		/// Looks up the GPS event connection point and creates the helper list. Its setup matches
		/// the other providers' Init methods.
		/// </summary>
		private void Init()
		{
			IConnectionPoint pCP = null;
			Guid _Guid = new Guid(new byte[] { 0xc8, 7, 0xda, 9, 0xab, 0x8e, 0xdf, 0x47, 0x86, 0x68, 0x22, 0xe9, 0xca, 0x65, 0xf9, 0x7e });
			m_ConnectionPointContainer.FindConnectionPoint(ref _Guid, out pCP);
			m_ConnectionPoint = (IConnectionPoint)pCP;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Stores the GPS event source. The cast fails immediately if the object does not implement
		/// IConnectionPointContainer.
		/// </summary>
		public _IGPSEvents_EventProvider(object pContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
		}

		/// <summary>
		/// Same Finalize and SuppressFinalize sequence as the other providers.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			System.GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Hot-spot sink that, like the GPS sink, carries only a cookie in this class.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IHotSpotEvents_SinkHelper : _IHotSpotEvents
	{
		public int m_dwCookie;

		internal _IHotSpotEvents_SinkHelper()
		{
			m_dwCookie = 0;
		}
	}
	internal sealed partial class _IHotSpotEvents_EventProvider : _IHotSpotEvents_Event, IDisposable
	{
		/// <summary>
		/// Container for the hot-spot event source, set in the constructor.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer = null;

		private System.Collections.ArrayList m_aEventSinkHelpers = null;

		private IConnectionPoint m_ConnectionPoint = null;

		/// <summary>
		/// Hot-spot counterpart of the other Init methods, using its own interface ID.
		/// </summary>
		private void Init()
		{
			IConnectionPoint pCP = null;
			Guid _Guid = new Guid(new byte[] { 0xbd, 0x7b, 0xe9, 0x29, 0xb7, 0x29, 0xc, 0x48, 0xb8, 0xa7, 0xd0, 0x42, 0xf8, 0x3e, 0x8d, 0x26 });
			m_ConnectionPointContainer.FindConnectionPoint(ref _Guid, out pCP);
			m_ConnectionPoint = (IConnectionPoint)pCP;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Stores the source. No connection point is looked up until Init runs.
		/// </summary>
		public _IHotSpotEvents_EventProvider(object pContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
		}

		/// <summary>
		/// Same disposal sequence as the other providers.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			System.GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// LAN sink with two event methods. Each instance forwards only the event whose delegate its
	/// add method set.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _ILANEvents_SinkHelper : _ILANEvents
	{
		public _ILANEvents_StateChangedEventHandler m_StateChangedDelegate;

		public _ILANEvents_IpAddressChangedEventHandler m_IpAddressChangedDelegate;

		public int m_dwCookie;

		/// <summary>
		/// Forwards the state value unchanged, or ignores it when this helper was created for
		/// IP-address events.
		/// </summary>
		public void StateChanged(uint eventState)
		{
			if (m_StateChangedDelegate != null)
			{
				m_StateChangedDelegate(eventState);
			}
		}

		public void IpAddressChanged(string eventIpAddress)
		{
			if (m_IpAddressChangedDelegate != null)
			{
				m_IpAddressChangedDelegate(eventIpAddress);
			}
		}

		internal _ILANEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_StateChangedDelegate = null;
			m_IpAddressChangedDelegate = null;
		}
	}
	internal sealed partial class _ILANEvents_EventProvider : _ILANEvents_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer = null;

		private System.Collections.ArrayList m_aEventSinkHelpers = null;

		private IConnectionPoint m_ConnectionPoint = null;

		/// <summary>
		/// LAN counterpart of Init, run lazily by either add method.
		/// </summary>
		private void Init()
		{
			IConnectionPoint pCP = null;
			Guid _Guid = new Guid(new byte[] { 0x33, 0x98, 0xd7, 5, 0xc8, 0x6b, 0x25, 0x43, 0x99, 0xb, 0xa3, 0xc, 0x46, 0xef, 0x1b, 0xd0 });
			m_ConnectionPointContainer.FindConnectionPoint(ref _Guid, out pCP);
			m_ConnectionPoint = (IConnectionPoint)pCP;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Registers a separate sink for one state handler and records its cookie.
		/// </summary>
		public void add_StateChanged(_ILANEvents_StateChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_ILANEvents_SinkHelper _ILANEvents_SinkHelper = new _ILANEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_ILANEvents_SinkHelper, out pdwCookie);
				_ILANEvents_SinkHelper.m_dwCookie = pdwCookie;
				_ILANEvents_SinkHelper.m_StateChangedDelegate = eventHandler;
				m_aEventSinkHelpers.Add(_ILANEvents_SinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Releases the connection point only if the removed helper was the last one in the shared
		/// list.
		/// </summary>
		public void remove_StateChanged(_ILANEvents_StateChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_ILANEvents_SinkHelper _ILANEvents_SinkHelper = (_ILANEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (_ILANEvents_SinkHelper.m_StateChangedDelegate != null && _ILANEvents_SinkHelper.m_StateChangedDelegate.Equals(eventHandler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(_ILANEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Registers a separate sink that carries only the IP-address handler.
		/// </summary>
		public void add_IpAddressChanged(_ILANEvents_IpAddressChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_ILANEvents_SinkHelper _ILANEvents_SinkHelper = new _ILANEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_ILANEvents_SinkHelper, out pdwCookie);
				_ILANEvents_SinkHelper.m_dwCookie = pdwCookie;
				_ILANEvents_SinkHelper.m_IpAddressChangedDelegate = eventHandler;
				m_aEventSinkHelpers.Add(_ILANEvents_SinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches on the IP-address delegate. Helpers created by add_StateChanged are skipped
		/// here.
		/// </summary>
		public void remove_IpAddressChanged(_ILANEvents_IpAddressChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_ILANEvents_SinkHelper _ILANEvents_SinkHelper = (_ILANEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (_ILANEvents_SinkHelper.m_IpAddressChangedDelegate != null && _ILANEvents_SinkHelper.m_IpAddressChangedDelegate.Equals(eventHandler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(_ILANEvents_SinkHelper.m_dwCookie);
							// count is the pre-removal size, so a value of 1 means the list is now
							// empty.
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Stores the LAN event source for later use by Init.
		/// </summary>
		public _ILANEvents_EventProvider(object pContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
		}

		/// <summary>
		/// Same disposal sequence as the other providers.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			System.GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// WiGig sink with a single state event and one delegate.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IWiGigEvents_SinkHelper : _IWiGigEvents
	{
		public _IWiGigEvents_StateChangedEventHandler m_StateChangedDelegate;

		public int m_dwCookie;

		/// <summary>
		/// Forwards eventState to the handler, if one is set.
		/// </summary>
		public void StateChanged(uint eventState)
		{
			if (m_StateChangedDelegate != null)
			{
				m_StateChangedDelegate(eventState);
			}
		}

		internal _IWiGigEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_StateChangedDelegate = null;
		}
	}
	internal sealed partial class _IWiGigEvents_EventProvider : _IWiGigEvents_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer = null;

		private System.Collections.ArrayList m_aEventSinkHelpers = null;

		private IConnectionPoint m_ConnectionPoint = null;

		/// <summary>
		/// WiGig counterpart of Init, with its own interface ID.
		/// </summary>
		private void Init()
		{
			IConnectionPoint pCP = null;
			Guid _Guid = new Guid(new byte[] { 0xb3, 0xa1, 0xd2, 0xb3, 0x5c, 0x99, 0xb6, 0x49, 0xa8, 0x9b, 0x4d, 0xe5, 0xa2, 0xde, 0x59, 0x4d });
			m_ConnectionPointContainer.FindConnectionPoint(ref _Guid, out pCP);
			m_ConnectionPoint = (IConnectionPoint)pCP;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Registers one sink per call, so adding a handler n times gives n registrations.
		/// </summary>
		public void add_StateChanged(_IWiGigEvents_StateChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IWiGigEvents_SinkHelper _IWiGigEvents_SinkHelper = new _IWiGigEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_IWiGigEvents_SinkHelper, out pdwCookie);
				_IWiGigEvents_SinkHelper.m_dwCookie = pdwCookie;
				_IWiGigEvents_SinkHelper.m_StateChangedDelegate = eventHandler;
				m_aEventSinkHelpers.Add(_IWiGigEvents_SinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes one registration per call; repeated adds need the same number of removes.
		/// </summary>
		public void remove_StateChanged(_IWiGigEvents_StateChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IWiGigEvents_SinkHelper _IWiGigEvents_SinkHelper = (_IWiGigEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (_IWiGigEvents_SinkHelper.m_StateChangedDelegate != null && _IWiGigEvents_SinkHelper.m_StateChangedDelegate.Equals(eventHandler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(_IWiGigEvents_SinkHelper.m_dwCookie);
							// Full teardown happens once the only remaining helper has been
							// removed.
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Stores the WiGig event source without contacting it.
		/// </summary>
		public _IWiGigEvents_EventProvider(object pContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
		}

		/// <summary>
		/// Same disposal sequence as the other providers.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			System.GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// WiMAX sink with a single state event and one delegate.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IWimaxEvents_SinkHelper : _IWimaxEvents
	{
		public _IWimaxEvents_StateChangedEventHandler m_StateChangedDelegate;

		public int m_dwCookie;

		/// <summary>
		/// Forwards eventState to the handler and ignores the call when none is set.
		/// </summary>
		public void StateChanged(uint eventState)
		{
			if (m_StateChangedDelegate != null)
			{
				m_StateChangedDelegate(eventState);
			}
		}

		internal _IWimaxEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_StateChangedDelegate = null;
		}
	}
	internal sealed partial class _IWimaxEvents_EventProvider : _IWimaxEvents_Event, IDisposable
	{
		/// <summary>
		/// Same single-event provider pattern as the Bluetooth and WiGig providers.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer = null;

		private System.Collections.ArrayList m_aEventSinkHelpers = null;

		private IConnectionPoint m_ConnectionPoint = null;

		/// <summary>
		/// WiMAX counterpart of Init, using its own interface ID.
		/// </summary>
		private void Init()
		{
			IConnectionPoint pCP = null;
			Guid _Guid = new Guid(new byte[] { 0x68, 0x53, 0x15, 0x20, 0xfe, 0x2c, 0xa1, 0x40, 0x9b, 0xa1, 0x93, 0xf4, 0xc, 0x4f, 0x1e, 0x5d });
			m_ConnectionPointContainer.FindConnectionPoint(ref _Guid, out pCP);
			m_ConnectionPoint = (IConnectionPoint)pCP;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Initializes on demand, then advises a new sink and records its cookie before adding it
		/// to the list.
		/// </summary>
		public void add_StateChanged(_IWimaxEvents_StateChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IWimaxEvents_SinkHelper _IWimaxEvents_SinkHelper = new _IWimaxEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_IWimaxEvents_SinkHelper, out pdwCookie);
				_IWimaxEvents_SinkHelper.m_dwCookie = pdwCookie;
				_IWimaxEvents_SinkHelper.m_StateChangedDelegate = eventHandler;
				m_aEventSinkHelpers.Add(_IWimaxEvents_SinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first matching helper under the lock and unadvises it.
		/// </summary>
		public void remove_StateChanged(_IWimaxEvents_StateChangedEventHandler eventHandler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IWimaxEvents_SinkHelper _IWimaxEvents_SinkHelper = (_IWimaxEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (_IWimaxEvents_SinkHelper.m_StateChangedDelegate != null && _IWimaxEvents_SinkHelper.m_StateChangedDelegate.Equals(eventHandler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(_IWimaxEvents_SinkHelper.m_dwCookie);
							// Releases the connection point only when the removed helper was the
							// last one.
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Stores the WiMAX event source.
		/// </summary>
		public _IWimaxEvents_EventProvider(object pContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
		}

		/// <summary>
		/// Same disposal sequence as the other providers.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			System.GC.SuppressFinalize(this);
		}
	}
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("prireLor._IBluetoothEvents\0\0")]
	[Guid("2A8DDB1F-EE72-4FB7-A2F8-7B1530D94850")]
	[ClassInterface(ClassInterfaceType.None)]
	public partial class BluetoothClass : IBluetooth, Bluetooth, _IBluetoothEvents_Event
	{
		/// <summary>
		/// Has no managed body. Because the class is a ComImport coclass, the runtime routes this
		/// call through COM to the Bluetooth object, using dispatch ID 6.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern void RefreshPolicies();
	}
	[ComImport]
	[ComSourceInterfaces("prireLor._IGPSEvents\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("C1369024-5C63-4633-A1F9-7D29EB7D77A3")]
	[ClassInterface(ClassInterfaceType.None)]
	public partial class GPSClass : IGPS, GPS, _IGPSEvents_Event
	{
		/// <summary>
		/// Also has no managed body. The runtime routes the call to the GPS COM object under
		/// dispatch ID 2.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern void RefreshPolicies();
	}
}
