// Each event provider's Dispose calls Finalize, so Finalize is a plain method here: C# lets no
// code call a destructor. The garbage collector therefore never runs it; only Dispose does.
#pragma warning disable 0465

using System.Runtime.InteropServices;

namespace prireLor
{
	/// <summary>
	/// Finalize unadvises every sink still listed, with its cookie, and releases the connection
	/// point. Both fields are cleared together, as in remove, so a later add runs Init again. The
	/// event providers below do the same with their own sink helpers.
	/// </summary>
	internal sealed partial class _IWWANEvents_EventProvider
	{
		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_IWWANEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}
	}

	/// <summary>
	/// The other part writes each event's accessors as add_ and remove_ methods. The explicit
	/// events here join them to the events of the _Event interface, which is how the service
	/// object's events reach the provider. The LAN, Bluetooth, WiGig and WiMAX providers below do
	/// the same.
	/// </summary>
	internal sealed partial class _IWLANEvents_EventProvider
	{
		event _IWLANEvents_StateChangedEventHandler _IWLANEvents_Event.StateChanged
		{
			add { add_StateChanged(value); }
			remove { remove_StateChanged(value); }
		}

		event _IWLANEvents_SignalStrengthChangedEventHandler _IWLANEvents_Event.SignalStrengthChanged
		{
			add { add_SignalStrengthChanged(value); }
			remove { remove_SignalStrengthChanged(value); }
		}

		event _IWLANEvents_IpAddressChangedEventHandler _IWLANEvents_Event.IpAddressChanged
		{
			add { add_IpAddressChanged(value); }
			remove { remove_IpAddressChanged(value); }
		}

		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_IWLANEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}
	}

	internal sealed partial class _ILANEvents_EventProvider
	{
		event _ILANEvents_StateChangedEventHandler _ILANEvents_Event.StateChanged
		{
			add { add_StateChanged(value); }
			remove { remove_StateChanged(value); }
		}

		event _ILANEvents_IpAddressChangedEventHandler _ILANEvents_Event.IpAddressChanged
		{
			add { add_IpAddressChanged(value); }
			remove { remove_IpAddressChanged(value); }
		}

		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_ILANEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}
	}

	internal sealed partial class _IBluetoothEvents_EventProvider
	{
		event _IBluetoothEvents_StateChangedEventHandler _IBluetoothEvents_Event.StateChanged
		{
			add { add_StateChanged(value); }
			remove { remove_StateChanged(value); }
		}

		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_IBluetoothEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}
	}

	internal sealed partial class _IWiGigEvents_EventProvider
	{
		event _IWiGigEvents_StateChangedEventHandler _IWiGigEvents_Event.StateChanged
		{
			add { add_StateChanged(value); }
			remove { remove_StateChanged(value); }
		}

		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_IWiGigEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}
	}

	internal sealed partial class _IWimaxEvents_EventProvider
	{
		event _IWimaxEvents_StateChangedEventHandler _IWimaxEvents_Event.StateChanged
		{
			add { add_StateChanged(value); }
			remove { remove_StateChanged(value); }
		}

		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_IWimaxEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}
	}

	internal sealed partial class _IGPSEvents_EventProvider
	{
		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_IGPSEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}
	}

	internal sealed partial class _IHotSpotEvents_EventProvider
	{
		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_IHotSpotEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}
	}
}
