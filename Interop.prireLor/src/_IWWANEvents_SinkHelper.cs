/*
 * Relays each callback of the _IWWANEvents interface to the delegate stored in the matching public
 * field, calling it only when that field is non-null, so a callback with no handler attached
 * returns without doing anything. Arguments reach the handler unchanged and in the same order.
 * Besides those delegate fields, the only state is m_dwCookie. Because every field is public, code
 * outside the class attaches and detaches handlers by assigning these fields directly.
 */
namespace prireLor
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None stops COM from getting an automatically generated class interface,
    /// so COM clients reach this object only through the interfaces it implements. FHidden marks
    /// the type as hidden in type library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IWWANEvents_SinkHelper : _IWWANEvents
    {
        /// <summary>
        /// Each delegate field serves exactly one interface method of the same name. Null means
        /// nothing is attached. A combined multicast delegate stored here calls all of its handlers
        /// in order, and an exception from one handler stops the later ones and propagates back to
        /// whoever raised the callback.
        /// </summary>
        public _IWWANEvents_StateChangedEventHandler m_StateChangedDelegate;
        public _IWWANEvents_SignalStrengthChangedEventHandler m_SignalStrengthChangedDelegate;
        public _IWWANEvents_IsRoamingChangedEventHandler m_IsRoamingChangedDelegate;
        public _IWWANEvents_OperatorNameChangedEventHandler m_OperatorNameChangedDelegate;
        public _IWWANEvents_DataClassChangedEventHandler m_DataClassChangedDelegate;
        public _IWWANEvents_PinPukCompletedEventHandler m_PinPukCompletedDelegate;
        public _IWWANEvents_SmsReceivedEventHandler m_SmsReceivedDelegate;
        public _IWWANEvents_IpAddressChangedEventHandler m_IpAddressChangedDelegate;
        public _IWWANEvents_ErrorEventEventHandler m_ErrorEventDelegate;
        public _IWWANEvents_SmsSendEventEventHandler m_SmsSendEventDelegate;
        public _IWWANEvents_ActiveFrequencyBandChangedEventHandler m_ActiveFrequencyBandChangedDelegate;
        public _IWWANEvents_ActivationCompletedEventHandler m_ActivationCompletedDelegate;
        public _IWWANEvents_NetworkSelectionScanResultEventHandler m_NetworkSelectionScanResultDelegate;
        public _IWWANEvents_OmaDmSessionCompletedEventHandler m_OmaDmSessionCompletedDelegate;
        public _IWWANEvents_SimPhonebookDataEventHandler m_SimPhonebookDataDelegate;
        public _IWWANEvents_ConnectionSettingsChangedEventHandler m_ConnectionSettingsChangedDelegate;
        public _IWWANEvents_SmsAddedEventHandler m_SmsAddedDelegate;
        public _IWWANEvents_SmsDeletedEventHandler m_SmsDeletedDelegate;
        public _IWWANEvents_SmsReadEventHandler m_SmsReadDelegate;
        public _IWWANEvents_SmsConversationDeletedEventHandler m_SmsConversationDeletedDelegate;
        public _IWWANEvents_SmsConversationReadEventHandler m_SmsConversationReadDelegate;
        /// <summary>
        /// Starts at zero. This class only initializes it and never reads it, so whatever meaning
        /// it carries is given by the code that assigns it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The constructor is internal, so only code in the same assembly can create a sink. The
        /// explicit assignments match the runtime defaults, so a new sink forwards nothing until a
        /// delegate field is set.
        /// </summary>
        internal _IWWANEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_StateChangedDelegate = null;
            this.m_SignalStrengthChangedDelegate = null;
            this.m_IsRoamingChangedDelegate = null;
            this.m_OperatorNameChangedDelegate = null;
            this.m_DataClassChangedDelegate = null;
            this.m_PinPukCompletedDelegate = null;
            this.m_SmsReceivedDelegate = null;
            this.m_IpAddressChangedDelegate = null;
            this.m_ErrorEventDelegate = null;
            this.m_SmsSendEventDelegate = null;
            this.m_ActiveFrequencyBandChangedDelegate = null;
            this.m_ActivationCompletedDelegate = null;
            this.m_NetworkSelectionScanResultDelegate = null;
            this.m_OmaDmSessionCompletedDelegate = null;
            this.m_SimPhonebookDataDelegate = null;
            this.m_ConnectionSettingsChangedDelegate = null;
            this.m_SmsAddedDelegate = null;
            this.m_SmsDeletedDelegate = null;
            this.m_SmsReadDelegate = null;
            this.m_SmsConversationDeletedDelegate = null;
            this.m_SmsConversationReadDelegate = null;
        }

        /// <summary>
        /// Every forwarding method follows this pattern: test the field, then invoke it. With no
        /// handler attached, the call is a silent no-op and no error reaches the caller.
        /// </summary>
        public void StateChanged(uint a)
        {
            if (this.m_StateChangedDelegate != null)
            {
                this.m_StateChangedDelegate.Invoke(a);
            }
        }

        public void SignalStrengthChanged(uint a)
        {
            if (this.m_SignalStrengthChangedDelegate != null)
            {
                this.m_SignalStrengthChangedDelegate.Invoke(a);
            }
        }

        public void IsRoamingChanged(bool a)
        {
            if (this.m_IsRoamingChangedDelegate != null)
            {
                this.m_IsRoamingChangedDelegate.Invoke(a);
            }
        }

        public void OperatorNameChanged(string a)
        {
            if (this.m_OperatorNameChangedDelegate != null)
            {
                this.m_OperatorNameChangedDelegate.Invoke(a);
            }
        }

        public void DataClassChanged(uint a)
        {
            if (this.m_DataClassChangedDelegate != null)
            {
                this.m_DataClassChangedDelegate.Invoke(a);
            }
        }

        /// <summary>
        /// Both values are passed through positionally. Swapping a and b here would silently change
        /// what the handler receives, because the two parameters have the same type.
        /// </summary>
        public void PinPukCompleted(uint a, uint b)
        {
            if (this.m_PinPukCompletedDelegate != null)
            {
                this.m_PinPukCompletedDelegate.Invoke(a, b);
            }
        }

        public void SmsReceived(uint a)
        {
            if (this.m_SmsReceivedDelegate != null)
            {
                this.m_SmsReceivedDelegate.Invoke(a);
            }
        }

        public void IpAddressChanged(string a)
        {
            if (this.m_IpAddressChangedDelegate != null)
            {
                this.m_IpAddressChangedDelegate.Invoke(a);
            }
        }

        public void ErrorEvent(uint a)
        {
            if (this.m_ErrorEventDelegate != null)
            {
                this.m_ErrorEventDelegate.Invoke(a);
            }
        }

        public void SmsSendEvent(uint a)
        {
            if (this.m_SmsSendEventDelegate != null)
            {
                this.m_SmsSendEventDelegate.Invoke(a);
            }
        }

        /// <summary>
        /// The three uint values are forwarded in order. The compiler would not catch a reordering,
        /// because the parameters share one type.
        /// </summary>
        public void ActiveFrequencyBandChanged(uint a, uint b, uint c)
        {
            if (this.m_ActiveFrequencyBandChangedDelegate != null)
            {
                this.m_ActiveFrequencyBandChangedDelegate.Invoke(a, b, c);
            }
        }

        public void ActivationCompleted(uint a)
        {
            if (this.m_ActivationCompletedDelegate != null)
            {
                this.m_ActivationCompletedDelegate.Invoke(a);
            }
        }

        /// <summary>
        /// This callback and SmsDeleted and SmsRead pair a uint with a string. The string is passed
        /// on without a null check, so each handler must accept whatever the caller supplies,
        /// including null.
        /// </summary>
        public void NetworkSelectionScanResult(uint a, string b)
        {
            if (this.m_NetworkSelectionScanResultDelegate != null)
            {
                this.m_NetworkSelectionScanResultDelegate.Invoke(a, b);
            }
        }

        public void OmaDmSessionCompleted(uint a)
        {
            if (this.m_OmaDmSessionCompletedDelegate != null)
            {
                this.m_OmaDmSessionCompletedDelegate.Invoke(a);
            }
        }

        /// <summary>
        /// The string is handed over as received. Any parsing or validation of its contents is up
        /// to the attached handler.
        /// </summary>
        public void SimPhonebookData(string a)
        {
            if (this.m_SimPhonebookDataDelegate != null)
            {
                this.m_SimPhonebookDataDelegate.Invoke(a);
            }
        }

        public void ConnectionSettingsChanged(string a)
        {
            if (this.m_ConnectionSettingsChangedDelegate != null)
            {
                this.m_ConnectionSettingsChangedDelegate.Invoke(a);
            }
        }

        public void SmsAdded(uint a)
        {
            if (this.m_SmsAddedDelegate != null)
            {
                this.m_SmsAddedDelegate.Invoke(a);
            }
        }

        /// <summary>
        /// The uint and the string go to the handler exactly as received, in the same order.
        /// </summary>
        public void SmsDeleted(uint a, string b)
        {
            if (this.m_SmsDeletedDelegate != null)
            {
                this.m_SmsDeletedDelegate.Invoke(a, b);
            }
        }

        public void SmsRead(uint a, string b)
        {
            if (this.m_SmsReadDelegate != null)
            {
                this.m_SmsReadDelegate.Invoke(a, b);
            }
        }

        public void SmsConversationDeleted(string a)
        {
            if (this.m_SmsConversationDeletedDelegate != null)
            {
                this.m_SmsConversationDeletedDelegate.Invoke(a);
            }
        }

        /// <summary>
        /// This is the last forwarding method and it behaves like the others: if no delegate is
        /// attached, the callback is dropped. Adding a new event to the interface needs both a new
        /// delegate field and a method in this same null-checked form.
        /// </summary>
        public void SmsConversationRead(string a)
        {
            if (this.m_SmsConversationReadDelegate != null)
            {
                this.m_SmsConversationReadDelegate.Invoke(a);
            }
        }
    }
}
