/*
 * Tracks application-wide SMS counts (total, unread, unsent) and whether messaging and sending are
 * available, for display and binding elsewhere. The single shared instance sets its counts from
 * the Sms totals when it is created, tries to create a speech synthesizer, and subscribes to the
 * Sms events only if Sms reports support at that point. It always listens for Wwan state changes
 * and for WwanPolicies property changes. Each event is passed to ProcessHelper.UiThreadTryInvoke.
 * Added messages bump the counts locally, while read, sent and delete events reread the totals
 * from Sms. Radio state and AllowSMS policy changes recompute IsSupported.
 */
using System;
using System.ComponentModel;
using System.Speech.Synthesis;
using System.Windows;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Devices.ViewModel;

namespace IXVEVO.Mobile.Messaging
{
    public class Messages : ViewModelBase
    {
        #region FIELDS
		public static readonly Messages Instance = new Messages();

		/// <summary>
		/// Stays null when the synthesizer cannot be created, so code that uses it must check for
		/// null.
		/// </summary>
		public SpeechSynthesizer Speech;
		private long unreadCount;
        private long unsentCount;
        private long count;
		private bool _isSupported;
        #endregion

        #region GETTERS/SETTERS
        public long UnreadCount
        {
            get { return unreadCount; }
            set
            {
                if (unreadCount != value)
                {
                    unreadCount = value;
                    OnPropertyChanged("UnreadCount");
                }
            }
        }
        public long UnsentCount
        {
            get { return unsentCount; }
            set
            {
                if (unsentCount != value)
                {
                    unsentCount = value;
                    OnPropertyChanged("UnsentCount");
                }
            }
        }
        public long Count
        {
            get { return count; }
            set
            {
                if (count != value)
                {
                    count = value;
                    OnPropertyChanged("Count");
                }
            }
        }
		private Visibility _isSpeakSupportedVisibility = Visibility.Hidden;
		public Visibility IsSpeakSupportedVisibility
		{
			get { return _isSpeakSupportedVisibility; }
			set
			{
				if (_isSpeakSupportedVisibility != value)
				{
					_isSpeakSupportedVisibility = value;
					OnPropertyChanged("IsSpeakSupportedVisibility");
				}
			}
		}

        public bool IsSupported
        {
            get { return _isSupported; }
            private set
            {
                if (_isSupported != value)
                {
                    _isSupported = value;
                    OnPropertyChanged("IsSupported");
                }
            }
        }
        
        /// <summary>
        /// False only for NoSim and GeneralSimException; other states, including disabled ones,
        /// still count as supported. It is computed on each read and raises no notification, so
        /// MessageViewViewModel raises its own on radio state changes.
        /// </summary>
        public bool IsSendingSupported
        {
            get
            {
                bool supported = true;
                if (Wwan.Instance.State == DeviceState.NoSim
                 || Wwan.Instance.State == DeviceState.GeneralSimException)
                {
                    supported = false;
                }
                return supported;
            }
        }
        
        #endregion

        #region FUNCTIONS
        private Messages()
        {
            // Init writes the backing fields directly, so no change notifications are raised
            // during construction.
            Init();

            // Check if the speech engine is available and create a synthesizer object if so
            try
            {
                // Creating the synthesizer can throw when no speech engine is available; the error
                // is logged and construction continues with Speech left null.
                Speech = new SpeechSynthesizer();
            }
            catch (Exception ex)
            {
                Global.Log.Error("Failed to init speech engine: " + ex.Message);
            }

            // Sms events are subscribed only if Sms reports support at the moment this instance is
            // created.
            if (Sms.Instance.IsSupported)
            {
                Sms.Instance.MessageAdded            += sms_MessageAdded;
                Sms.Instance.MessageRead             += sms_MessageRead;
                Sms.Instance.ConversationRead        += sms_ConversationRead;
                Sms.Instance.MessageSent             += sms_MessageSent;
                Sms.Instance.ConversationDeleted     += sms_ConversationDeleted;
                Sms.Instance.MessageDeleted          += sms_MessageDeleted;
            }

            Wwan.Instance.StateChanged += Wwan_StateChanged;
            WwanPolicies.Instance.PropertyChanged += PolicyChanged;
            
        }

        private void Init()
        {
            UpdateIsSupported();
            if (Sms.Instance.IsSupported)
            {
                count = Sms.Instance.TotalCount;
                unreadCount = Sms.Instance.TotalUnreadCount;
                unsentCount = Sms.Instance.TotalUnsentCount;
            }
        }

        private void sms_MessageAdded(SmsRecord smsRecord)
        {
            ProcessHelper.UiThreadTryInvoke(() => AddMessage(new Message(smsRecord)));
        }

        private void AddMessage(Message message)
        {
			// Every added message raises the total. An Inbox arrival also raises the unread count
			// (for example 2 to 3), because new arrivals are counted as unread without asking the
			// store.
			Count += 1;

			if (message.Folder == Sms.FolderType.Inbox)
			{
				UnreadCount += 1;

                // When the radio reports that messages were moved off the SIM card, an Inbox
                // arrival also triggers the matching UI prompt.
                if (Wwan.Instance.MessagesMovedFromSimCard)
                {
					Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.SmsMovedFromSimCardToComputer);
                }
            }
			else if (message.Folder == Sms.FolderType.Outbox)
			{
				UnsentCount += 1;
			}
		}

        private void sms_MessageRead(long id, string displayName)
        {
            ProcessHelper.UiThreadTryInvoke(() => MarkMessageAsRead(id, displayName));
        }

        private void MarkMessageAsRead(long id, string displayName)
        {
			// Rereading the store total, rather than subtracting one, keeps the count right when
			// the same message is reported read twice.
			UnreadCount = Sms.Instance.TotalUnreadCount;
		}

        private void sms_ConversationRead(string displayname)
        {
            ProcessHelper.UiThreadTryInvoke(() => MarkConversationAsRead(displayname));
        }

        private void MarkConversationAsRead(string displayname)
        {
			UnreadCount = Sms.Instance.TotalUnreadCount;
		}

        private void sms_MessageSent(SmsRecord smsRecord)
        {
            ProcessHelper.UiThreadTryInvoke(() => MessageSent(new Message(smsRecord)));
        }

        private void MessageSent(Message message)
        {
            try
            {
                // Reading the unsent total can throw SMSException; the error is shown to the user
                // instead of being passed on.
                UnsentCount = Sms.Instance.TotalUnsentCount;
            }
            catch(SMSException ex)
            {
                string text = ex.Message;

                if (ex.InnerException != null)
                {
                    // The text becomes "outer : inner" so the user also sees the cause reported by
                    // the inner exception.
                    text += " : " + ex.InnerException.Message;
                }
                MessageNotification.TryShow(text, MessageBoxImage.Error);
            }
        }

        private void sms_ConversationDeleted(string displayname)
        {
            ProcessHelper.UiThreadTryInvoke(() => ConversationDeleted(displayname));
        }
        /// <summary>
        /// Deleting can remove inbox or outbox messages, so the total, unsent and unread counts are
        /// all reread.
        /// </summary>
        private void ConversationDeleted(string displayname)
        {
            Count = Sms.Instance.TotalCount;
            UnsentCount = Sms.Instance.TotalUnsentCount;
            UnreadCount = Sms.Instance.TotalUnreadCount;
        }

        private void sms_MessageDeleted(long id, string displayName)
        {
            ProcessHelper.UiThreadTryInvoke(() => RemoveMessage(id, displayName));
        }
        /// <summary>
        /// A deleted message may have been in any folder, so all three counts are reread instead of
        /// guessing which one changed.
        /// </summary>
        private void RemoveMessage(long id, string displayName)
        {
            Count = Sms.Instance.TotalCount;
            UnsentCount = Sms.Instance.TotalUnsentCount;
            UnreadCount = Sms.Instance.TotalUnreadCount;
        }

        /// <summary>
        /// Checks run in order: Sms support, radio present, non-empty provider name, radio state,
        /// then provider profile. The first failing check makes the result false, and IsSupported
        /// is assigned once at the end, so at most one change notification is raised.
        /// </summary>
        public void UpdateIsSupported()
        {
            bool supported = true;

            if (!Sms.Instance.IsSupported)
            {
                supported = false;
            }

            if (supported)
            {
                if (!Wwan.Instance.IsPresent)
                {
                    supported = false;
                }
                else if (string.IsNullOrEmpty(Wwan.Instance.ProviderName))
                {
                    supported = false;
                }
                else if (!CurrentStateSupportsSms)
                {
                    supported = false;
                }
                else
                {
                    // check for sms disabled NOT for unknown carrier here since that condition probably means a fresh unactivated sim card has been inserted 
                    // so manual refresh of messaging list is done once that radio has got the latest PP.
                    try
                    {
                        // A missing provider profile, the SmsDisabled carrier flag, or any
                        // exception while reading the profile makes messaging unsupported; the
                        // exception message is logged.
                        if (Wwan.Instance.ProviderProfile == null)
                        {
                            supported = false;
                        }
                        else if ((Wwan.Instance.ProviderProfile.CarrierOptions & CarrierOptionsFlags.SmsDisabled) != 0)
                        {
                            supported = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        supported = false;
                        Global.Log.Error(ex.Message);
                    }
                }
            }

            IsSupported = supported;
        }

        private void Wwan_StateChanged(Device device)
        {
            ProcessHelper.UiThreadTryInvoke(() =>
            {
				UpdateIsSupported();
			});
        }

        private void PolicyChanged(object sender, PropertyChangedEventArgs arg)
        {
            // Only the AllowSMS property triggers a recheck; other policy changes are ignored.
            if (arg.PropertyName == "AllowSMS")
            {
                ProcessHelper.UiThreadTryInvoke(() => UpdateIsSupported());
            }
        }

        private bool CurrentStateSupportsSms
        {
            get
            {
                bool result = true;
                // Disabled, missing-SIM, unconfigured, firmware-switching and activation states
                // block SMS; every other state, including any not listed here, counts as
                // supporting it.
                switch (Wwan.Instance.State)
                {
                    case DeviceState.DisabledByBIOS:
                    case DeviceState.DisabledBySimCardAccess:
                    case DeviceState.DisabledByDeviceManager:
                    case DeviceState.InvalidDriver:
                    case DeviceState.NoSim:
                    case DeviceState.NoConfiguration:
                    case DeviceState.FirmwareSwitching:
                    case DeviceState.NotActivated:
                    case DeviceState.Activation:
                    case DeviceState.InternalActivation:
                        result = false;
                        break;
                    default:
                        break;
                }
                return result;
            }
        }
        #endregion
    }
}
