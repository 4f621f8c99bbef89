/*
 * Bridges a COM event source to .NET events. Each handler added to any of the events gets its own
 * sink helper object, which is registered with the source's connection point through Advise; the
 * helper stores the returned cookie and the handler delegate. The connection point is looked up
 * lazily on the first add, from the container given to the constructor. All helpers share one
 * list, and every accessor locks on the provider. Removing a handler unadvises the first helper
 * holding an equal delegate for that event. Once the last helper of any event is gone, the
 * connection point is released, and a later add starts again from the container.
 */
namespace prireLor
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    internal sealed partial class _IWWANEvents_EventProvider : _IWWANEvents_Event, IDisposable
    {
        /// <summary>
        /// Set only by the constructor. Init queries it for the connection point on the first add,
        /// and again on the first add after every handler has been removed and the connection point
        /// released.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds one sink helper for each subscribed handler, across all event kinds, in the order
        /// they were added. Init creates it together with the connection point, and the last remove
        /// clears both together. That pairing is why add tests only m_ConnectionPoint while remove
        /// tests only this list.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Every Advise and Unadvise goes through this connection point. It is handed back with
        /// Marshal.ReleaseComObject when the final helper is removed, and set to null so that the
        /// next add runs Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Always called under the lock, from an add accessor that found no connection point. It
        /// fetches the connection point for one fixed interface ID and starts a fresh, empty helper
        /// list. Any earlier list was already dropped by the last remove, so no live helper is
        /// discarded here.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pConnectionPoint = null;
            // Interface ID of the outgoing event interface requested from the container. In COM,
            // Advise queries each sink passed to it for this same interface, so the sink helpers
            // must support it.
            Guid tmpGuid = new Guid(0xBE955464, 0xAC46, 0x4BA9, 0xB7, 0x0E, 0x90, 0xBB, 0x13, 0x4C, 0x25, 0x95);
            // The ComTypes declaration returns void, so a failing HRESULT is raised as an
            // exception here. The add that called Init then fails before any helper exists, and
            // both fields stay null.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out pConnectionPoint);
            m_ConnectionPoint = pConnectionPoint;
            // Assigned only after the lookup has succeeded and been stored. A failed lookup
            // therefore leaves the list null as well, and the next add retries Init.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each add creates a separate COM subscription. A handler added twice is advised twice,
        /// holds two cookies, and needs two removes.
        /// </summary>
        public event _IWWANEvents_StateChangedEventHandler StateChanged
        {
            add
            {
                // The provider instance is the lock for every accessor of every event. Init,
                // Advise, list updates and the final release therefore never interleave between
                // threads using this provider.
                lock (this)
                {
                    // Lazy setup: the first subscription, or the first one after everything was
                    // removed, finds the connection point and creates the list.
                    if (m_ConnectionPoint == null)
                        Init();

                    // A new helper for each handler rather than one shared sink. Each helper owns
                    // its own cookie, which lets remove unadvise one handler without disturbing
                    // any other.
                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // If Advise throws, the exception leaves the lock before the helper is added.
                    // The list therefore holds only helpers that received a cookie.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    // Unadvise accepts only this cookie, and remove reads it back from this field.
                    // Without it, the subscription could not be ended.
                    tmpSinkHelper.m_dwCookie = cookie;
                    // Only this event's slot is filled here. The remove accessors of the other
                    // events test their own slots, so they never match this helper through this
                    // field.
                    tmpSinkHelper.m_StateChangedDelegate = value;
                    // Appended last, so the list keeps subscription order and remove finds the
                    // oldest matching subscription first.
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    // A null list means nothing is subscribed, either because nothing was ever
                    // added or because everything has been removed. Removing in that state does
                    // nothing and raises no error.
                    if (m_aEventSinkHelpers != null)
                    {
                        // The count covers the helpers of every event, not just this one. Example:
                        // with StateChanged handler A and SmsReceived handler B subscribed, cnt is
                        // 2. Removing A leaves B's helper in place and keeps the connection point
                        // open.
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Delegate equality compares target and method, so a new delegate
                            // built from the same instance method matches the one that was added.
                            // The null test passes over helpers whose slot for this event was
                            // never filled.
                            if ((tmpSinkHelper.m_StateChangedDelegate != null) && tmpSinkHelper.m_StateChangedDelegate.Equals(value))
                            {
                                // The helper leaves the list before Unadvise runs. If Unadvise
                                // throws, the helper is already gone and no later remove will
                                // match it.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // cnt was read before RemoveAt, so a value of 1 means the helper
                                // just removed was the last one of any event. Example: only A
                                // subscribed, so cnt is 1. After A is unadvised, the connection
                                // point is released and both fields are reset, and the next add
                                // runs Init again.
                                if (cnt == 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Stops at the first match, so each remove drops only one
                                // subscription of a handler that was added several times. Stopping
                                // also keeps the loop from indexing past the shortened list, since
                                // cnt still holds the old count.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same scheme as StateChanged, but the handler goes into the helper's
        /// signal-strength slot and only that slot is compared on remove.
        /// </summary>
        public event _IWWANEvents_SignalStrengthChangedEventHandler SignalStrengthChanged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    // Even if the same delegate is already subscribed to another event, a fresh
                    // helper is made here, and it receives its own cookie from Advise.
                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_SignalStrengthChangedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    // Finding no match, whether the handler was never added or belongs to another
                    // event, leaves the list and the connection point as they were.
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if ((tmpSinkHelper.m_SignalStrengthChangedDelegate != null) && tmpSinkHelper.m_SignalStrengthChangedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Here too cnt counts every event's helpers. For example, while
                                // one ErrorEvent handler remains, removing the only
                                // signal-strength handler sees cnt 2 and keeps the connection
                                // point.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Subscribes roaming-change handlers through the same shared connection point and helper
        /// list as every other event.
        /// </summary>
        public event _IWWANEvents_IsRoamingChangedEventHandler IsRoamingChanged
        {
            add
            {
                lock (this)
                {
                    // Whichever event is subscribed first pays for Init; later adds to any event
                    // reuse the connection point found then.
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_IsRoamingChangedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only the roaming slot is compared, so an equal delegate stored in
                            // another event's slot of another helper is ignored.
                            if ((tmpSinkHelper.m_IsRoamingChangedDelegate != null) && tmpSinkHelper.m_IsRoamingChangedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // The release happens only when this removal empties the list
                                // entirely, not when the last roaming handler goes.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Operator-name handlers are advised one helper at a time, exactly like the events above.
        /// </summary>
        public event _IWWANEvents_OperatorNameChangedEventHandler OperatorNameChanged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // Advise runs before the delegate is stored on the helper. Both steps happen
                    // under the lock, so no accessor of this provider sees the helper half set up.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_OperatorNameChangedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        // The count is snapshotted once. The loop reads no element after RemoveAt
                        // because it breaks right away.
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if ((tmpSinkHelper.m_OperatorNameChangedDelegate != null) && tmpSinkHelper.m_OperatorNameChangedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // After this block m_ConnectionPoint is null, so a remove with no
                                // subscriptions stays a no-op until an add calls Init again.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Data-class handlers use their own helper slot. Otherwise subscription and removal match
        /// the shared pattern.
        /// </summary>
        public event _IWWANEvents_DataClassChangedEventHandler DataClassChanged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // The out cookie starts at 0 and is overwritten by Advise. If Advise throws,
                    // that 0 is never stored anywhere.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_DataClassChangedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // A null value passed to remove never matches, because a helper's slot
                            // must be non-null before Equals is tried.
                            if ((tmpSinkHelper.m_DataClassChangedDelegate != null) && tmpSinkHelper.m_DataClassChangedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Example: StateChanged A and DataClassChanged D are subscribed.
                                // Removing D sees cnt 2 and keeps the connection point; removing A
                                // next sees cnt 1 and releases it.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// PIN and PUK completion handlers use the same one-helper-per-handler scheme.
        /// </summary>
        public event _IWWANEvents_PinPukCompletedEventHandler PinPukCompleted
        {
            add
            {
                lock (this)
                {
                    // Init may run from this accessor even after other events were used earlier,
                    // if those have all been removed since.
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_PinPukCompletedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Matching is by equality, not by reference identity, so the delegate
                            // given to remove need not be the same object that was added.
                            if ((tmpSinkHelper.m_PinPukCompletedDelegate != null) && tmpSinkHelper.m_PinPukCompletedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // The release and the nulling happen under the same lock, so a
                                // concurrent add waits and then finds a null connection point and
                                // calls Init.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Incoming-message handlers follow the shared pattern and use the helper's
        /// received-message slot.
        /// </summary>
        public event _IWWANEvents_SmsReceivedEventHandler SmsReceived
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // The helper object is what the source will call back through this connection,
                    // one connection per handler.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_SmsReceivedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    // Guards against a remove arriving before any add or after the last remove;
                    // the loop below assumes a list exists.
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if ((tmpSinkHelper.m_SmsReceivedDelegate != null) && tmpSinkHelper.m_SmsReceivedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Releasing the connection point here is tied to the shared list
                                // becoming empty, not to this event having no handlers left.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Address-change handlers are subscribed and removed with the same helper scheme.
        /// </summary>
        public event _IWWANEvents_IpAddressChangedEventHandler IpAddressChanged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // Each call to this accessor opens one more connection on the source, even for
                    // a handler that is already connected.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_IpAddressChangedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Helpers created for other events are skipped by the null test before
                            // any delegate comparison happens.
                            if ((tmpSinkHelper.m_IpAddressChangedDelegate != null) && tmpSinkHelper.m_IpAddressChangedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // After the release the helper list is set to null, not cleared in
                                // place, so the list test above also reads as a no-subscription
                                // check.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Error notifications use the same scheme, through the helper's error slot.
        /// </summary>
        public event _IWWANEvents_ErrorEventEventHandler ErrorEvent
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // Adding several error handlers creates several connections; each one is ended
                    // separately by its own remove.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_ErrorEventDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // The first helper in subscription order whose error slot equals the
                            // value is the one removed.
                            if ((tmpSinkHelper.m_ErrorEventDelegate != null) && tmpSinkHelper.m_ErrorEventDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Example: two error handlers E1 and E2 and nothing else. Removing
                                // E1 sees cnt 2 and keeps the connection point; removing E2 sees
                                // cnt 1 and releases it.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Handlers for message-send notifications follow the shared subscription pattern.
        /// </summary>
        public event _IWWANEvents_SmsSendEventEventHandler SmsSendEvent
        {
            add
            {
                lock (this)
                {
                    // The null test and Init both run inside the lock, so two threads adding at
                    // once cannot both create a connection point.
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_SmsSendEventDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only the send-notification slot is compared here, even though the
                            // helper type has slots for every event.
                            if ((tmpSinkHelper.m_SmsSendEventDelegate != null) && tmpSinkHelper.m_SmsSendEventDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Resetting both fields together keeps the pairing that add and
                                // remove rely on, where a null list and a null connection point
                                // always go together.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Frequency-band change handlers are subscribed through the same connection point as all
        /// the other events.
        /// </summary>
        public event _IWWANEvents_ActiveFrequencyBandChangedEventHandler ActiveFrequencyBandChanged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // The cookie returned here is what the later remove passes to Unadvise to end
                    // exactly this connection.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_ActiveFrequencyBandChangedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // An equal delegate added twice occupies two helpers, and this loop
                            // removes the earlier one first.
                            if ((tmpSinkHelper.m_ActiveFrequencyBandChangedDelegate != null) && tmpSinkHelper.m_ActiveFrequencyBandChangedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // When other helpers remain, only this subscription is ended and
                                // the connection point stays in use.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Activation completion handlers follow the shared one-helper-per-handler pattern.
        /// </summary>
        public event _IWWANEvents_ActivationCompletedEventHandler ActivationCompleted
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // If the source refuses the connection, Advise throws and the helper list is
                    // left exactly as it was.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_ActivationCompletedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // The comparison runs against the activation slot only, and helpers
                            // belonging to other events are passed over.
                            if ((tmpSinkHelper.m_ActivationCompletedDelegate != null) && tmpSinkHelper.m_ActivationCompletedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Only the removal that empties the shared list releases the
                                // connection point; every earlier removal just unadvises its own
                                // cookie.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Network-selection scan results are delivered to handlers registered with this same
        /// scheme.
        /// </summary>
        public event _IWWANEvents_NetworkSelectionScanResultEventHandler NetworkSelectionScanResult
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // One connection per handler means the source calls each scan-result handler
                    // through a separate helper.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_NetworkSelectionScanResultDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // A handler subscribed both here and to another event is found here
                            // only through its scan-result slot.
                            if ((tmpSinkHelper.m_NetworkSelectionScanResultDelegate != null) && tmpSinkHelper.m_NetworkSelectionScanResultDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Tracing one scan handler S alone: cnt is 1, S is unadvised, the
                                // connection point is released, and both fields return to null.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Device-management session completion handlers use the shared subscription scheme.
        /// </summary>
        public event _IWWANEvents_OmaDmSessionCompletedEventHandler OmaDmSessionCompleted
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // Each subscription here counts toward the shared total that decides when the
                    // connection point is released.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_OmaDmSessionCompletedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Matching uses delegate equality on this event's slot, so removing a
                            // handler that was never added changes nothing.
                            if ((tmpSinkHelper.m_OmaDmSessionCompletedDelegate != null) && tmpSinkHelper.m_OmaDmSessionCompletedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Unadvise has already run for this helper before the final
                                // release, so its connection is closed either way.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Phonebook data handlers follow the same add and remove pattern as the other events.
        /// </summary>
        public event _IWWANEvents_SimPhonebookDataEventHandler SimPhonebookData
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // This accessor advises one new helper whatever handlers are already present,
                    // including equal ones.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_SimPhonebookDataDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only the phonebook slot is compared, so only a helper that was
                            // created for this event can match.
                            if ((tmpSinkHelper.m_SimPhonebookDataDelegate != null) && tmpSinkHelper.m_SimPhonebookDataDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // The connection point is released only when no helper of any kind
                                // remains after this removal.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Connection-settings change handlers are registered through the shared connection point
        /// and helper list.
        /// </summary>
        public event _IWWANEvents_ConnectionSettingsChangedEventHandler ConnectionSettingsChanged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // The helper is advised before it is added to the list, so a failed Advise
                    // leaves no orphan entry behind.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_ConnectionSettingsChangedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Helpers whose settings slot is null belong to other events and are
                            // skipped.
                            if ((tmpSinkHelper.m_ConnectionSettingsChangedDelegate != null) && tmpSinkHelper.m_ConnectionSettingsChangedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Example: with settings handler T and SmsAdded handler M
                                // subscribed, removing T sees cnt 2 and leaves M's connection and
                                // the connection point intact.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Handlers for newly added messages follow the same one-helper-per-handler pattern.
        /// </summary>
        public event _IWWANEvents_SmsAddedEventHandler SmsAdded
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // Every add, however many handlers are already attached, opens a separate
                    // connection with its own cookie.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_SmsAddedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // The added-message slot is the only one compared, so equal delegates
                            // stored under other events never match here.
                            if ((tmpSinkHelper.m_SmsAddedDelegate != null) && tmpSinkHelper.m_SmsAddedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // A cnt of 1 here means this helper was the provider's last
                                // subscription, so the connection point is given back.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Handlers for deleted messages use the same subscription scheme.
        /// </summary>
        public event _IWWANEvents_SmsDeletedEventHandler SmsDeleted
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // The lock is held across Advise, so other accessors of this provider wait
                    // until the call to the source returns.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_SmsDeletedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // The first equal delegate in subscription order is the one whose
                            // connection gets ended.
                            if ((tmpSinkHelper.m_SmsDeletedDelegate != null) && tmpSinkHelper.m_SmsDeletedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Once released, the connection point is fetched again by Init on
                                // the next add to any event.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Handlers for read-message notifications follow the shared pattern.
        /// </summary>
        public event _IWWANEvents_SmsReadEventHandler SmsRead
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // Adding the same handler here twice yields two helpers and two cookies, and
                    // both are kept in the list.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_SmsReadDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only the read slot is tested, so one remove ends just the earliest
                            // matching read subscription.
                            if ((tmpSinkHelper.m_SmsReadDelegate != null) && tmpSinkHelper.m_SmsReadDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // When this was the final helper, releasing the connection point
                                // leaves the provider as it was before its first add.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Conversation deletion handlers are registered with the same one-helper-per-handler
        /// scheme.
        /// </summary>
        public event _IWWANEvents_SmsConversationDeletedEventHandler SmsConversationDeleted
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // Advise connects this helper to the same connection point that every other
                    // event's helpers use.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_SmsConversationDeletedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // The conversation-deleted slot is compared on its own; helpers
                            // created for other events never match.
                            if ((tmpSinkHelper.m_SmsConversationDeletedDelegate != null) && tmpSinkHelper.m_SmsConversationDeletedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Other helpers still present keep the connection point alive, and
                                // only this subscription is ended.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Conversation read handlers, the last event here, follow the same subscription scheme.
        /// </summary>
        public event _IWWANEvents_SmsConversationReadEventHandler SmsConversationRead
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    _IWWANEvents_SinkHelper tmpSinkHelper = new _IWWANEvents_SinkHelper();
                    int cookie = 0;
                    // As with every event, the cookie from this call is stored on the helper and
                    // is the only way to end the connection later.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                    tmpSinkHelper.m_dwCookie = cookie;
                    tmpSinkHelper.m_SmsConversationReadDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < cnt; index++)
                        {
                            _IWWANEvents_SinkHelper tmpSinkHelper = (_IWWANEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // A remove for a delegate that was never added here finds nothing and
                            // leaves everything unchanged.
                            if ((tmpSinkHelper.m_SmsConversationReadDelegate != null) && tmpSinkHelper.m_SmsConversationReadDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Example: SmsConversationRead handler R as the sole subscription
                                // gives cnt 1, so R is unadvised and the connection point is
                                // released.
                                if (cnt == 1)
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
            }
        }

        /// <summary>
        /// Only stores the container; no COM call is made until the first handler is added. The
        /// cast throws if the object does not expose IConnectionPointContainer. A null container
        /// passes the cast, but the first add then fails inside Init.
        /// </summary>
        public _IWWANEvents_EventProvider(Object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        /// <summary>
        /// Runs the class's Finalize method directly and then removes the object from finalization,
        /// so that cleanup does not run a second time when the object is collected.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            // Reached only if Finalize returns normally; if it throws, the object stays registered
            // for finalization.
            GC.SuppressFinalize(this);
        }
    }
}
