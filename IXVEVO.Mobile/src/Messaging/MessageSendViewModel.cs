/*
 * Models the SMS draft being composed and reuses Message's record for Address and Text. Each
 * change to either one recomputes, through the Wwan device, the encoded character count, the
 * segment boundary and the number of message parts, then raises notifications for the properties
 * derived from them. IsSendEnabled gates sending on non-empty input, sending support, the
 * carrier's ASCII rule and each recipient's address type. CharacterCountText formats the count
 * and, as a side effect, sets Warning. Send hands the text to the Sms store for all recipients and
 * then clears it.
 */
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;
using System;
using System.Linq;

namespace IXVEVO.Mobile.Messaging
{
    public class MessageSendViewModel : Message
    {
        /// <summary>
        /// These three values are filled by Wwan.SmsEncodedMessageLength in UpdateEncodingCount and
        /// kept until the next change to Address or Text.
        /// </summary>
        private uint characterCount;
        private uint segmentBoundary;
        private uint messages;

        public Boolean IsSendEnabled
        {
            get
            {
                // The checks run in order and the first one that fails decides the result.
                // ProviderProfile may be null, and then no ASCII rule applies. Recipient checks
                // are reached only when Address and Text are non-empty, sending is supported and
                // the ASCII rule is met.
                bool canSend = true;

                if (String.IsNullOrEmpty(this.Address) || String.IsNullOrEmpty(this.Text))
                {
                    canSend = false;
                }
                else if (!Messages.Instance.IsSendingSupported)
                {
                    canSend = false;
                }
                else if(Devices.Wwan.Instance.ProviderProfile != null && (Devices.Wwan.Instance.ProviderProfile.CarrierOptions & ProviderProfiles.CarrierOptionsFlags.SmsAsciiOnly) != 0 && !Is7BitAscii(this.Text))
                {
                    /* If this carrier requires 7bit ASCII and the current message has non-ASCII characters, 
                     * the Send messages button should be disabled */
                    canSend = false;
                }
                else
                {
                    // Each piece between separators is trimmed and empty pieces are skipped, so
                    // blank entries do not block sending, but one Unknown address does.
                    String[] addresses = this.Address.Split(Sms.AddressSeparators);
                    foreach (String address in addresses)
                    {
                        String formattedAddress = address.Trim();
                        if (String.IsNullOrEmpty(formattedAddress) == false)
                        {
                            Sms.AddressType type = Sms.Instance.GetAddressType(formattedAddress);

                            /* Check address validity */
                            if (type == Sms.AddressType.Unknown)
                            {
                                canSend = false;
                                break;
                            }
                            else if (type == Sms.AddressType.Email)
                            {
                                /* Emails are not supported on all devices, and a message to an email
                                 * address cannot be split into more than one part.
                                 */
                                if (!Devices.Wwan.Instance.IsEmailSupported || MessageCount > 1)
                                {
                                    canSend = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                return canSend;
            }
        }

        public override String DisplayName
        {
            get
            {
                return base.DisplayName;
            }
            set
            {
                if (base.DisplayName != value)
                {
                    base.DisplayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        public String SendToTooltip
        {
            get
            {
                String tooltip = null;

                if (!String.IsNullOrEmpty(this.Address))
                {
                    tooltip = IXVEVO.Mobile.Resource.Properties.Strings.SendToTooltip + this.Address;
                }

                return tooltip;
            }
        }

        /// <summary>
        /// Overridden so that, unlike the plain Message property, a change recomputes the counts
        /// and raises notifications for the send state, count text and tooltip.
        /// </summary>
        public override String Address
        {
            get
            {
                return base.Address;
            }
            set
            {
                if (base.Address != value)
                {
                    base.Address = value;
                    // Recomputed before the notifications so that handlers reading IsSendEnabled
                    // or CharacterCountText see the counts for the new value.
                    UpdateEncodingCount();

                    OnPropertyChanged("Address");
                    OnPropertyChanged("IsSendEnabled");
                    OnPropertyChanged("CharacterCountText");
                    OnPropertyChanged("SendToTooltip");
                }
            }
        }

        public override String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                if (base.Text != value)
                {
                    base.Text = value;
                    UpdateEncodingCount();

                    OnPropertyChanged("Text");
                    OnPropertyChanged("IsSendEnabled");
                    OnPropertyChanged("CharacterCountText");
                }
            }
        }

        public MessageSendViewModel()
        {
            // Computes counts for the empty draft so CharacterCountText has values before anything
            // is typed.
            UpdateEncodingCount();
        } // end MessageSendViewModel()

        private void UpdateEncodingCount()
        {
            String longestEmailAddress = String.Empty;

            Boolean multipleRecipients;
            Boolean hasEmail;

            EvaluateAddress(out multipleRecipients, out hasEmail, out longestEmailAddress);

            // Only the longest email address is passed in, and an empty string is passed when
            // there is none.
            Devices.Wwan.Instance.SmsEncodedMessageLength(longestEmailAddress, this.Text, out this.characterCount, out this.segmentBoundary, out this.messages);
        } // end UpdateEncodingCount()

        /// <summary>
        /// Splits Address on Sms.AddressSeparators. More than one piece sets multipleRecipients
        /// even if a piece is blank, and any piece containing '@' counts as email. For email pieces
        /// of 9 and 12 trimmed characters, the 12-character one is returned; on a tie the first one
        /// stays.
        /// </summary>
        private void EvaluateAddress(out bool multipleRecipients, out bool hasEmail, out string longestEmailAddress)
        {
            longestEmailAddress = String.Empty;
            multipleRecipients = false;
            hasEmail = false;

            if (!String.IsNullOrEmpty(this.Address))
            {
                String[] addresses = this.Address.Split(Sms.AddressSeparators);
                if (addresses.Length > 1)
                {
                    multipleRecipients = true;
                }

                foreach (String address in addresses)
                {
                    if (address.IndexOf('@') != -1)
                    {
                        hasEmail = true;

                        String currentEmailAddress = address.Trim();
                        if (longestEmailAddress.Length < currentEmailAddress.Length)
                        {
                            longestEmailAddress = currentEmailAddress;
                        }
                    }
                }
            }
        } // end EvaluateAddress

        /// <summary>
        /// Empty or null text counts as zero parts; otherwise the count cached by the last
        /// UpdateEncodingCount is used.
        /// </summary>
        public uint MessageCount
        {
            get
            {
                uint messages = 0;

                if (String.IsNullOrEmpty(this.Text))
                {
                    messages = 0;
                }
                else
                {
                    messages = this.messages;
                }

                return messages;
            }
        } // end MessageCount

        private String _warning = String.Empty;
        public String Warning
        {
            get
            {
                return _warning;
            }
            set
            {
                if (_warning != value)
                {
                    _warning = value;
                    OnPropertyChanged("Warning");
                }
            }
        }

        public String CharacterCountText
        {
            get
            {
                String characterCountText = null;

                String emailAddress = String.Empty;

                Boolean multipleRecipients;
                Boolean hasEmail;

                EvaluateAddress(out multipleRecipients, out hasEmail, out emailAddress);

                String warning = String.Empty;

                // Zero and one part both use the single-message format, while two or more parts
                // add the part count.
                if (messages <= 1)
                {
                    characterCountText = String.Format(Strings.SmsMessageCountSingle, this.characterCount, this.segmentBoundary);
                }
                else
                {
                    characterCountText = String.Format(Strings.SmsMessageCountMultiMessage, this.characterCount, this.segmentBoundary, this.messages);
                }

                // A device without email support takes precedence over the multi-part email
                // warning, and the ASCII warning below overrides both because it is assigned last.
                if(hasEmail)
                {
                    if(!Devices.Wwan.Instance.IsEmailSupported)
                    {
                        warning = Strings.SmsMessageEmailNotSupported;
                    }
                    else if (messages > 1)
                    {
                        warning = Strings.SmsMessageMultiPartNotSupportedForEmail;
                    }
                }
                if (Devices.Wwan.Instance.ProviderProfile != null && (Devices.Wwan.Instance.ProviderProfile.CarrierOptions & ProviderProfiles.CarrierOptionsFlags.SmsAsciiOnly) != 0 && !Is7BitAscii(Text))
                {
                    warning = Strings.SmsAsciiOnly;
                }

                // Warning is refreshed only as a side effect of reading this property, not when
                // Address or Text change directly.
                Warning = warning;

                return characterCountText;
            }
        }

        Boolean Is7BitAscii(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return true;
            }

            // Accepts only characters below 0x7F, so 0x7F itself also fails; "héllo" fails because
            // é lies above that range.
            return value.All(c => c < 0x7f);
        }

        public void Send()
        {
            Sms.Instance.SendMessageToMultipleRecipients(this.Address, this.Text);
            // Clearing through the property recomputes the counts and raises the change
            // notifications, while Address is kept for the next message.
            this.Text = String.Empty;
        }

    } // end class MessageSendViewModel
} // end namespace IXVEVO.Mobile.Messaging
