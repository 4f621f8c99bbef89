/*
 * Emulates a prepaid data account service in memory and answers each request with an XML string
 * built through XmlHelper. It keeps an expiry date, byte counters, and registration, connection
 * and expiry flags behind one lock. The getters, setters, request methods and the WWAN event
 * handler all take that lock, and because C# locks are reentrant, nested calls on one thread do
 * not block. Setting IsConnected to true subscribes to Wwan.Instance.PropertyChanged so the sent
 * and received counters follow the device; setting it back to false unsubscribes and folds those
 * counts into InitialBytesLeft. Each request except GetCode runs CheckAlertConditions and then
 * writes and clears the queued alert codes, so an alert appears once for each request that finds
 * its condition true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Account
{
    /// <summary>
    /// The constructor and Reset both call Initialize, which returns every setting to its default;
    /// callers then change the state through the public setters between requests.
    /// </summary>
    public class DataPassPeregrineEmulator
    {
        // Members.

        static readonly DateTime _defaultExpirationDate                 = DateTime.MaxValue;
        /// <summary>
        /// With DateTime.MaxValue as the default, DateTime.Now never reaches the expiry date or its
        /// notice threshold, so neither expiry alert fires until a caller sets an earlier date.
        /// </summary>
        static readonly DateTime _defaultExpirationDateNotificationThreshold = DateTime.MaxValue;
        /// <summary>
        /// With the allowance at UInt64.MaxValue and the low-balance threshold at 0, the
        /// LowBalanceRemaining branch cannot be taken by default, because a balance of zero is
        /// caught by the branch before it.
        /// </summary>
        const UInt64             _defaultInitialBytesLeft               = UInt64.MaxValue;
        const UInt64             _defaultBytesLeftNotificationThreshold = 0;
        const UInt64             _defaultBytesSent                      = 0;
        const UInt64             _defaultBytesReceived                  = 0;
        const Boolean            _defaultIsRegistered                   = false;
        const Boolean            _defaultIsConnected                    = false;
        const Boolean            _defaultIsExpired                      = false;

        /// <summary>
        /// Holds the alert codes queued by AddAlert, without duplicates, until AppendPendingAlerts
        /// drains them; Initialize creates the list and Dispose sets it to null.
        /// </summary>
        List<DataPassPeregrine.AlertCode> _pendingAlerts;
        /// <summary>
        /// Records whether WwanPropertyChanged is attached, so the handler is attached or removed
        /// at most once for each change of connection state.
        /// </summary>
        volatile Boolean _subscribedToExternalEvents;
        volatile Boolean _disposed;
        volatile Boolean _isInitialized;

        /// <summary>
        /// Guards all the mutable state below; the lock is reentrant, which lets BytesLeft and the
        /// request methods read the locking properties while already holding it.
        /// </summary>
        object   _lock                               = new object();
        readonly DateTime _creationTime              = DateTime.Now; // Start of test scenario.
        DateTime _expirationDate                     = _defaultExpirationDate;
        DateTime _expirationDateNotificationThreshold= _defaultExpirationDateNotificationThreshold;
        /// <summary>
        /// Allowance before the current connection's traffic; BytesLeft subtracts the live counters
        /// from it, and ResetBandwidthCounters lowers it when a connection ends.
        /// </summary>
        UInt64   _initialBytesLeft                   = _defaultInitialBytesLeft;
        UInt64   _bytesSent                          = _defaultBytesSent;
        UInt64   _bytesReceived                      = _defaultBytesReceived;
        UInt64   _bytesLeftNotificationThreshold     = _defaultBytesLeftNotificationThreshold;
        volatile Boolean _isRegistered               = _defaultIsRegistered;
        volatile Boolean _isConnected                = _defaultIsConnected;
        volatile Boolean _isExpired                  = _defaultIsExpired;

        // Properties.

        public DateTime ExpirationDate
        {
            get
            {
                Global.Log.TraceIn();
                var result = DateTime.MaxValue;
                lock (_lock)
                    result = _expirationDate;
                Global.Log.TraceOut("Returning: {0}", result);
                return result;
            }
            set
            {
                Global.Log.TraceIn("value={0}", value);
                // Writes only when the value differs; unlike IsConnected, this setter has no other
                // side effect.
                lock (_lock)
                    if (value != _expirationDate)
                        _expirationDate = value;
                Global.Log.TraceOut();
            }
        }

        public DateTime ExpirationDateNotificationThreshold
        {
            get
            {
                Global.Log.TraceIn();
                var result = DateTime.MaxValue;
                lock (_lock)
                    result = _expirationDateNotificationThreshold;
                Global.Log.TraceOut("Returning: {0}", result);
                return result;
            }
            set
            {
                Global.Log.TraceIn("value={0}", value);
                lock (_lock)
                    if (_expirationDateNotificationThreshold != value)
                        _expirationDateNotificationThreshold = value;
                Global.Log.TraceOut();
            }
        }

        public UInt64 InitialBytesLeft
        {
            get
            {
                Global.Log.TraceIn();
                var result = _defaultInitialBytesLeft;
                lock (_lock)
                    result = _initialBytesLeft;
                Global.Log.TraceOut("Returning: {0}", result);
                return result;
            }
            set
            {
                Global.Log.TraceIn("value={0}", value);
                lock (_lock)
                    if (_initialBytesLeft != value)
                        _initialBytesLeft = value;
                Global.Log.TraceOut();
            }
        }

        public UInt64 BytesSent
        {
            get
            {
                Global.Log.TraceIn();
                UInt64 result = 0;
                lock (_lock)
                    result = _bytesSent;
                Global.Log.TraceOut("Returning: {0}", result);
                return result;
            }
            set
            {
                Global.Log.TraceIn("value={0}", value);
                lock (_lock)
                    if (_bytesSent != value)
                        _bytesSent = value;
                Global.Log.TraceOut();
            }
        }

        public UInt64 BytesReceived
        {
            get
            {
                Global.Log.TraceIn();
                UInt64 result = 0;
                lock (_lock)
                    result = _bytesReceived;
                Global.Log.TraceOut("Returning: {0}", result);
                return result;
            }
            set
            {
                Global.Log.TraceIn("value={0}", value);
                lock (_lock)
                    if (_bytesReceived != value)
                        _bytesReceived = value;
                Global.Log.TraceOut();
            }
        }

        public UInt64 BytesLeft
        {
            get
            {
                Global.Log.TraceIn();
                UInt64 result = 0;
                // Clamps at zero so the unsigned subtraction cannot wrap: with InitialBytesLeft
                // 1000, BytesSent 300 and BytesReceived 800, BytesTransacted is 1100 and the
                // result is 0, while 200 sent and 300 received leave 500.
                lock (_lock)
                        result = (InitialBytesLeft < BytesTransacted)
                               ? 0
                               : InitialBytesLeft - BytesTransacted
                               ;
                Global.Log.TraceOut("Returning: {0}", result);
                return result;
            }
        }

        public UInt64 BytesTransacted
        {
            get
            {
                Global.Log.TraceIn();
                UInt64 result = 0;
                // Counts only the current connection's traffic, because ResetBandwidthCounters
                // zeroes both counters when a connection ends.
                lock (_lock)
                    result = BytesSent + BytesReceived;
                Global.Log.TraceOut("Returning: {0}", result);
                return result;
            }
        }

        public UInt64 BytesLeftNotificationThreshold
        {
            get
            {
                Global.Log.TraceIn();
                UInt64 result = 0;
                lock (_lock)
                    result = _bytesLeftNotificationThreshold;
                Global.Log.TraceOut("Returning: {0}", result);
                return result;
            }
            set
            {
                Global.Log.TraceIn("value={0}", value);
                lock (_lock)
                    if (_bytesLeftNotificationThreshold != value)
                        _bytesLeftNotificationThreshold = value;
                Global.Log.TraceOut();
            }
        }

        public Boolean IsRegistered
        {
            get
            {
                Global.Log.TraceIn();
                var result = false;
                lock (_lock)
                    result = _isRegistered;
                Global.Log.TraceOut("Returning: {0}", result);
                return result;
            }
            set
            {
                Global.Log.TraceIn("value={0}", value);
                lock (_lock)
                    if (value != _isRegistered)
                    {
                        _isRegistered = value;
                    }
                Global.Log.TraceOut();
            }
        }

        public Boolean IsConnected
        {
            get
            {
                Global.Log.TraceIn();
                var result = false;
                lock (_lock)
                    result = _isConnected;
                Global.Log.TraceOut("Returning: {0}", result);
                return result;
            }
            set
            {
                Global.Log.TraceIn("value={0}", value);
                lock (_lock)
                    if (value != _isConnected)
                    {
                        // Since value differs from _isConnected here, this branch is the change
                        // from false to true and starts following the WWAN counters. The else
                        // branch is the change from true to false: it stops following them and
                        // moves the traffic so far into InitialBytesLeft, so BytesLeft reads the
                        // same before and after the disconnect.
                        if (!_isConnected && value != false)
                        {
                            SubscribeToExternalEvents();
                        }
                        else
                        {
                            UnsubscribeFromExternalEvents();
                            ResetBandwidthCounters();
                        }
                        _isConnected = value;
                        Global.Log.Verbose("IsConnected={0}", _isConnected);
                    }
                Global.Log.TraceOut();
            }
        }

        public Boolean IsExpired
        {
            get
            {
                Global.Log.TraceIn();
                var result = false;
                lock (_lock)
                    result = _isExpired;
                Global.Log.TraceOut("Returning: {0}", result);
                return result;
            }
            set
            {
                Global.Log.TraceIn("value={0}", value);
                // CheckAlertConditions sets this to true; apart from a caller setting it directly,
                // only Initialize sets it back to false.
                lock (_lock)
                    if (value != _isExpired)
                    {
                        _isExpired = value;
                    }
                Global.Log.TraceOut();
            }
        }

        // Interface.

        public DataPassPeregrineEmulator()
        {
            Global.Log.TraceIn();
            // Initialize runs under the lock, and its result is stored in _isInitialized, which
            // Initialize also sets itself.
            lock (_lock)
                _isInitialized = Initialize();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Restores the defaults and drops the pending alerts and the WWAN subscription without
        /// going through the IsConnected setter, so the byte counters are discarded rather than
        /// folded into InitialBytesLeft.
        /// </summary>
        public void Reset()
        {
            lock (_lock)
                Initialize();
        }


        /// <summary>
        /// Builds an alert document for one code. When DataPassPeregrine.GetLocalAlertText has text
        /// for the code, the document holds the code as a decimal UInt32 and that text; otherwise
        /// it holds only a fixed fallback code. Unlike the other request methods, it neither checks
        /// conditions nor drains pending alerts. It returns null when the document or its root
        /// cannot be made, or when an exception is logged.
        /// </summary>
        public String GetCode(DataPassPeregrine.AlertCode alertCode)
        {
            Global.Log.TraceIn("alertCode={0} (0x{1:X8})", alertCode.ToString(), (UInt32)alertCode);
            String result = null;
            lock (_lock)
            {
                try
                {
                    var xmlDoc = XmlHelper.NewDocument(true, null, "alert"); // "GetCode"
                    if (xmlDoc != null)
                    {
                        var root = xmlDoc.DocumentElement;
                        if (root != null)
                        {
                            var localAlertText = DataPassPeregrine.GetLocalAlertText(alertCode);
                            if (localAlertText == null)
                            {
                                XmlHelper.AppendTextNode(root, "code", 232010u.ToString());
                            }
                            else
                            {
                                XmlHelper.AppendTextNode(root, "code", ((UInt32)alertCode).ToString());
                                XmlHelper.AppendTextNode(root, "detailedText", localAlertText);
                            }

                            result = xmlDoc.OuterXml;
                        }
                    }
                }
                catch (Exception e)
                {
                    Global.Log.Warning(e.Message);
                }
            }
            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(result));
            return result;
        }

        /// <summary>
        /// Returns any alerts, then the balance scaled to a unit by StringHelper.ScaledByteQuantity
        /// and formatted with N2 (two decimals, current culture), then the unit name and the expiry
        /// in UTC.
        /// </summary>
        public String GetAccountStatus()
        {
            Global.Log.TraceIn();
            String result = null;
            lock (_lock)
            {
                try
                {
                    var xmlDoc = XmlHelper.NewDocument(true, null, "accountStatusInfo");
                    if (xmlDoc != null)
                    {
                        var root = xmlDoc.DocumentElement;
                        if (root != null)
                        {
                            // Must run before AppendPendingAlerts so that alerts caused by the
                            // current state go out in this same response, drawn from the same
                            // locked state as the balance.
                            CheckAlertConditions();
                            AppendPendingAlerts(root);

                            String quantityUnits;
                            var quantity = StringHelper.ScaledByteQuantity(BytesLeft, out quantityUnits);
                            XmlHelper.AppendTextNode(root, "balanceTotal", quantity.ToString("N2"));
                            XmlHelper.AppendTextNode(root, "unit", quantityUnits);
                            // The s format carries no offset, so Z is appended by hand after the
                            // UTC conversion, giving yyyy-MM-ddTHH:mm:ssZ.
                            var expirationDate = ExpirationDate.ToUniversalTime().ToString("s") + "Z";
                            XmlHelper.AppendTextNode(root, "expDateTime", expirationDate);
                            Global.Log.Verbose("balanceTotal={0}", quantity.ToString("N2"));
                            Global.Log.Verbose("unit={0}", quantityUnits);
                            Global.Log.Verbose("expDateTime={0}", expirationDate);
                        }
                        // The document is returned here even without a root element, whereas
                        // GetCode returns null in that case.
                        result = xmlDoc.OuterXml;
                    }
                }
                catch (Exception e)
                {
                    Global.Log.Warning(e.Message);
                }
            }
            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(result));
            return result;
        }

        /// <summary>
        /// When DataPass.IsValidActionCode rejects the code, ActionCodeNotFound is queued before
        /// the regular checks so it appears in the same response. Apart from alerts, nothing is
        /// appended to the root, so the root stays bare when no alerts are pending.
        /// </summary>
        public String GetAccountUpdate(ActionCode actionCode)
        {
            Global.Log.TraceIn("actionCode={0}", actionCode);
            String result = null;
            lock (_lock)
            {
                try
                {
                    var xmlDoc = XmlHelper.NewDocument(true, null, "accountUpdateResponse"); // "GetAccountUpdate"
                    if (xmlDoc != null)
                    {
                        var root = xmlDoc.DocumentElement;
                        if (root != null)
                        {
                            if (!DataPass.IsValidActionCode(actionCode))
                            {
                                AddAlert(DataPassPeregrine.AlertCode.ActionCodeNotFound);
                            }

                            CheckAlertConditions();
                            AppendPendingAlerts(root);
                        }
                        result = xmlDoc.OuterXml;
                    }
                }
                catch (Exception e)
                {
                    Global.Log.Warning(e.Message);
                }
            }
            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(result));
            return result;
        }

        /// <summary>
        /// Writes IsRegistered as lowercase true or false, because Boolean.ToString yields True or
        /// False.
        /// </summary>
        public String GetDeviceRegistered()
        {
            Global.Log.TraceIn();
            String result = null;
            lock (_lock)
            {
                try
                {
                    var xmlDoc = XmlHelper.NewDocument(true, null, "deviceRegInfo");
                    if (xmlDoc != null)
                    {
                        var root = xmlDoc.DocumentElement;
                        if (root != null)
                        {
                            CheckAlertConditions();
                            AppendPendingAlerts(root);

                            XmlHelper.AppendTextNode(root, "registered", IsRegistered.ToString().ToLowerInvariant());
                        }
                        result = xmlDoc.OuterXml;
                    }
                }
                catch (Exception e)
                {
                    Global.Log.Warning(e.Message);
                }
            }
            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(result));
            return result;
        }

        /// <summary>
        /// After any pending alerts, writes the same literal provisioning values on every call;
        /// none of them depend on the emulator's state.
        /// </summary>
        public String GetFinalizeProvisioning()
        {
            Global.Log.TraceIn();
            String result = null;
            lock (_lock)
            {
                try
                {
                    var xmlDoc = XmlHelper.NewDocument(true, null, "provisionInfo");
                    if (xmlDoc != null)
                    {
                        var root = xmlDoc.DocumentElement;
                        if (root != null)
                        {
                            CheckAlertConditions();
                            AppendPendingAlerts(root);

                            XmlHelper.AppendTextNode(root, "carrier",   "sprint");
                            XmlHelper.AppendTextNode(root, "haPriIP",   "255.255.255.255");
                            XmlHelper.AppendTextNode(root, "haSS",      "<ha-shared-secret>");
                            XmlHelper.AppendTextNode(root, "haSecIP",   "203.0.113.29");
                            XmlHelper.AppendTextNode(root, "nai",       "5550100000@realm.carrier.example");
                            XmlHelper.AppendTextNode(root, "pwd",       "<password>");
                        }

                        result = xmlDoc.OuterXml;
                    }
                }
                catch (Exception e)
                {
                    Global.Log.Warning(e.Message);
                }
            }
            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(result));
            return result;
        }

        /// <summary>
        /// Lists client settings as param elements through AppendParam. A few come from DataPass
        /// defaults and the rest are literals, with the seconds values written as text.
        /// </summary>
        public String GetParameterList()
        {
            Global.Log.TraceIn();
            String result = null;
            lock (_lock)
            {
                try
                {
                    var xmlDoc = XmlHelper.NewDocument(true, null, "parameters"); // "GetParameterList"
                    if (xmlDoc != null)
                    {
                        var root = xmlDoc.DocumentElement;
                        if (root != null)
                        {
                            CheckAlertConditions();
                            AppendPendingAlerts(root);

                            AppendParam(root, "reqRetrySec",       "30");
                            AppendParam(root, "rechargeURL",       DataPass.DefaultRechargeUrl);
                            AppendParam(root, "homePageURL",       "http://www.vendor.example/");
                            AppendParam(root, "signupURL",         "https://datapass.carrier.example/bsp/signupfirst.do?deviceId=%s");
                            AppendParam(root, "dashboardURL",      DataPass.DefaultDashboardUrl);
                            AppendParam(root, "displayFeedback",   "true");
                            AppendParam(root, "pingURL",           DataPass.DefaultPingUrl);
                            AppendParam(root, "reqLowBalSec",      "30");
                            AppendParam(root, "cssPhoneNum",       "1.800.555.0100");
                            AppendParam(root, "ppMgmtApiURL",      "https://datapass.carrier.example/CMService/v1/");
                            AppendParam(root, "reqRateSec",        "60");
                            // A null entry still produces a param element holding only its key,
                            // because AppendParam skips the entry child.
                            AppendParam(root, "softwareUpdateURL", null);
                        }
                        result = xmlDoc.OuterXml;
                    }
                }
                catch (Exception e)
                {
                    Global.Log.Warning(e.Message);
                }
            }
            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(result));
            return result;
        }

        // Implementation:

        void WwanPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Acts only on BytesSent and BytesReceived changes, and only while connected; other
            // property names are ignored. Each event replaces the matching counter with the parsed
            // device value rather than adding to it.
            Global.Log.TraceIn("PropertyName={0}", e.PropertyName);
            String input; // Temporary to hold Wwan (input) bytes

            lock (_lock)
            switch (e.PropertyName)
            {
                case "BytesSent":
                    // IsConnected is read under the lock, so an event that waited while a
                    // disconnect ran sees false and cannot refill the counters that
                    // ResetBandwidthCounters just cleared.
                    if (IsConnected)
                    {
                        input = Wwan.Instance.BytesSent;
                        BytesSent = ParseWwanBytes(input);
                        Global.Log.Verbose("BytesSent={0} (Wwan:{1})", BytesSent, input);
                    }
                    break;

                case "BytesReceived":
                    if (IsConnected)
                    {
                        input = Wwan.Instance.BytesReceived;
                        BytesReceived = ParseWwanBytes(input);
                        Global.Log.Verbose("BytesReceived={0} (Wwan:{1})", BytesReceived, input);
                    }
                    break;
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Converts a number, parsed by StringHelper.ParseDouble and optionally followed by a space
        /// and a unit, into bytes using 1024-based multiples. For example, 1.5 MB gives 1.5 ×
        /// 1048576 = 1572864, and 2 kb gives 2048 because the unit is trimmed and uppercased. Text
        /// without a space, or with an unlisted unit such as B, keeps the number as is; null or
        /// empty text gives 0. The cast drops any fraction, so 0.7 KB (716.8) becomes 716.
        /// </summary>
        static UInt64 ParseWwanBytes(String wwanBytes)
        {
            Global.Log.TraceIn("wwanBytes={0}", StringHelper.NullProxy(wwanBytes));
            UInt64 result = 0;
            if (!String.IsNullOrEmpty(wwanBytes))
            {
                var value       = 0.0;
                String units    = null;
                var spaceIndex  = wwanBytes.IndexOf(" ");
                if (spaceIndex < 0)
                {
                    value       = StringHelper.ParseDouble(wwanBytes);
                }
                else
                {
                    value       = StringHelper.ParseDouble(wwanBytes.Substring(0, spaceIndex));
                    units       = wwanBytes.Substring(spaceIndex+1).Trim().ToUpper();
                }

                if (units != null)
                    switch (units)
                    {
                        case "TB": value *= 1024.0 * 1024.0 * 1024.0 * 1024.0; break;
                        case "GB": value *= 1024.0 * 1024.0 * 1024.0; break;
                        case "MB": value *= 1024.0 * 1024.0; break;
                        case "KB": value *= 1024.0; break;
                    }

                result = (UInt64) value;
            }
            Global.Log.TraceOut("Returning: {0}", result);
            return result;
        }

        /// <summary>
        /// Appends a param element with an entry child holding entry.ToString(), left out when
        /// entry is null, followed by a key child. Returns the new element, or returns null without
        /// touching the tree when parent is null or key is null or empty.
        /// </summary>
        XmlNode AppendParam(XmlNode parent, String key, Object entry)
        {
            Global.Log.TraceIn("parent={0}, name={1}, value={2}", parent, StringHelper.NullProxy(key), entry == null ? StringHelper.NullProxy((String)null) : entry.ToString());
            XmlNode result = null;
            if (parent != null && !String.IsNullOrEmpty(key))
                lock (_lock)
                {
                    result = XmlHelper.AppendNode(parent, "param");
                    if (entry != null)
                        XmlHelper.AppendTextNode(result, "entry", entry.ToString());
                    XmlHelper.AppendTextNode(result, "key", key);
                }
            Global.Log.TraceOut("Returning: {0}", result == null ? StringHelper.NullProxy((String)null) : result.OuterXml);
            return result;
        }

        /// <summary>
        /// Under a new alerts element, writes one alert element per queued code, each holding the
        /// code as a decimal UInt32. Adds nothing and returns null when the queue is empty;
        /// exceptions are logged rather than thrown.
        /// </summary>
        XmlNode AppendPendingAlerts(XmlNode parent)
        {
            Global.Log.TraceIn("parent={0}", parent);
            XmlNode result = null;
            lock (_lock)
                try
                {
                    if (_pendingAlerts != null && _pendingAlerts.Count > 0)
                    {
                        result = XmlHelper.AppendNode(parent, "alerts");
                        if (result != null)
                        {
                            foreach (var alert in _pendingAlerts)
                            {
                                var alertNode = XmlHelper.AppendNode(result, "alert");
                                if (alertNode != null)
                                    XmlHelper.AppendTextNode(alertNode, "code", ((UInt32)alert).ToString());
                                Global.Log.Verbose("Alert {0} ({1})", alert, (UInt32)alert);
                            }
                            // The queue is cleared only once the alerts element was created and
                            // every code written; if AppendNode returns null, the codes stay
                            // queued for the next request.
                            _pendingAlerts.Clear();
                        }
                    }
                }
                catch (Exception e)
                {
                    Global.Log.Warning(e.Message);
                }
            Global.Log.TraceOut("Returning: {0}", result == null ? StringHelper.NullProxy((String)null) : result.OuterXml);
            return result;
        }

        /// <summary>
        /// Skips codes already queued, so AccountZeroBalance raised by both the expiry test and the
        /// balance test is reported once. It takes no lock itself; every caller here holds _lock,
        /// and the list must already exist, which Initialize ensures.
        /// </summary>
        void AddAlert(DataPassPeregrine.AlertCode alertCode)
        {
            if (!_pendingAlerts.Contains(alertCode))
                _pendingAlerts.Add(alertCode);
        }

        /// <summary>
        /// Compares DateTime.Now with the expiry settings, then BytesLeft with its threshold; each
        /// comparison queues at most one alert, and zero balance wins over the warning. For
        /// example, with 100 bytes left and a threshold of 500, LowBalanceRemaining is queued; with
        /// 0 left, AccountZeroBalance is queued and IsExpired becomes true instead.
        /// </summary>
        void CheckAlertConditions()
        {
            var now = DateTime.Now;
            // Reaching the expiry date counts as a zero balance and marks the account expired; the
            // expiring warning is raised only from the threshold up to the expiry date.
            if (now >= ExpirationDate)
            {
                AddAlert(DataPassPeregrine.AlertCode.AccountZeroBalance);
                IsExpired = true;
            }
            else if (now >= ExpirationDateNotificationThreshold)
            {
                AddAlert(DataPassPeregrine.AlertCode.AccountExpiring);
            }

            if (BytesLeft == 0)
            {
                AddAlert(DataPassPeregrine.AlertCode.AccountZeroBalance);
                IsExpired = true;
            }
            else if (BytesLeft <= BytesLeftNotificationThreshold)
                AddAlert(DataPassPeregrine.AlertCode.LowBalanceRemaining);
        }

        /// <summary>
        /// Checking the flag under the lock keeps the handler from being attached twice, which
        /// would process each WWAN change twice.
        /// </summary>
        void SubscribeToExternalEvents()
        {
            Global.Log.TraceIn();
            lock (_lock)
                if (!_subscribedToExternalEvents)
                {
                    Global.Log.Verbose("Subscribing to WWAN property changes");
                    Wwan.Instance.PropertyChanged += WwanPropertyChanged;
                    _subscribedToExternalEvents    = true;
                }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Removes the handler only if it is attached, keeping the flag in step with the actual
        /// subscription.
        /// </summary>
        void UnsubscribeFromExternalEvents()
        {
            Global.Log.TraceIn();
            lock (_lock)
                if (_subscribedToExternalEvents)
                {
                    Global.Log.Verbose("Unsubscribing from WWAN property changes");
                    Wwan.Instance.PropertyChanged   -= WwanPropertyChanged;
                    _subscribedToExternalEvents      = false;
                }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Moves the ended connection's traffic out of the allowance and zeroes both counters. For
        /// example, InitialBytesLeft 5000 with 1200 sent and 800 received becomes 3000; if the
        /// traffic exceeds the allowance, it becomes 0 instead of wrapping.
        /// </summary>
        void ResetBandwidthCounters()
        {
            Global.Log.TraceIn();
            lock (_lock)
            {
                if (InitialBytesLeft >= BytesTransacted)
                    InitialBytesLeft -= BytesTransacted;
                else
                    InitialBytesLeft = 0;
                BytesSent = BytesReceived = 0;
            }
            Global.Log.TraceOut();
        }

        // Dispose

        ~DataPassPeregrineEmulator()
        {
            // The finalizer is the only caller of the private Dispose.
            Global.Log.TraceIn();
            Dispose();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Guarded by _disposed, so a second call does nothing; it detaches the WWAN handler and
        /// releases the alert queue, leaving _pendingAlerts null.
        /// </summary>
        void Dispose()
        {
            Global.Log.TraceIn();
            lock (_lock)
                if (!_disposed)
                {
                    UnsubscribeFromExternalEvents();
                    _pendingAlerts.Clear();
                    _pendingAlerts = null;
                    _disposed      = true;
                }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Resets the fields directly rather than through the setters, so no logging, subscription
        /// change or counter folding runs. Any existing subscription is removed first, and the
        /// alert queue is created once and emptied on later calls. It expects the caller to hold
        /// _lock, as the constructor and Reset do, and always returns true.
        /// </summary>
        Boolean Initialize()
        {
            if (_pendingAlerts == null)
                _pendingAlerts = new List<DataPassPeregrine.AlertCode>();
            _pendingAlerts.Clear();

            if (_subscribedToExternalEvents)
                UnsubscribeFromExternalEvents();

            _expirationDate                         =   _defaultExpirationDate;
            _expirationDateNotificationThreshold    =   _defaultExpirationDateNotificationThreshold;
            _initialBytesLeft                       =   _defaultInitialBytesLeft;
            _bytesLeftNotificationThreshold         =   _defaultBytesLeftNotificationThreshold;
            _bytesSent                              =   _defaultBytesSent;
            _bytesReceived                          =   _defaultBytesReceived;
            _isRegistered                           =   _defaultIsRegistered;
            _isConnected                            =   _defaultIsConnected;
            _isExpired                              =   _defaultIsExpired;

            return _isInitialized = true;
        }
    }
}
