/*
 * Exposes one stored SMS record to the UI and reads and writes its fields directly, so every
 * change lands in the same Data.SmsRecord. In this class, Status is the only value cached
 * separately and the only one that raises change notifications, together with its derived IsRead,
 * IsPartial and IsFail flags. Timestamps are formatted in local time in short and long forms.
 * Delete and Speak pass the message on to the Sms store and to the shared speech synthesizer.
 */
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using System;

namespace IXVEVO.Mobile.Messaging
{
    public class Message : ViewModelBase
    {
        protected Data.SmsRecord smsRecord;
        private Sms.Status status;

        public long Id
        {
            get { return this.smsRecord.recordindex; }
            set { this.smsRecord.recordindex = value; }
        }

        public DateTime ServerTimeStamp
        {
            // Reads Value, so the record's server time must be set; the same holds for the client
            // time, the folder and, in the record constructor, the status.
            get { return this.smsRecord.datetimeserver.Value; }
        }

        public DateTime ClientTimeStamp
        {
            get { return this.smsRecord.datetimeclient.Value; }
        }

        public virtual String Text
        {
            get { return this.smsRecord.messagetext; }
            set { this.smsRecord.messagetext = value; }
        }

        public Sms.FolderType Folder
        {
            get { return (Sms.FolderType)this.smsRecord.folder.Value; }
            set
            {
                // Writes only an actual change; setting the folder raises no notification.
                if (this.smsRecord.folder != (long)value)
                {
                    this.smsRecord.folder = (long)value;
                }
            }
        }

        public virtual String Address
        {
            get { return this.smsRecord.address; }
            set { this.smsRecord.address = value; }
        }

        public virtual String DisplayName
        {
            get { return this.smsRecord.displayname; }
            set { this.smsRecord.displayname = value; }
        }

        public Sms.Status Status
        {
            get { return this.status; }
            set
            {
                if (this.status != value)
                {
                    this.status = value;
                    // Keeps the record in step with the cached value, then notifies the three flag
                    // properties because each one is computed from Status.
                    this.smsRecord.status = (long)this.status;

                    OnPropertyChanged("Status");
                    OnPropertyChanged("IsRead");
                    OnPropertyChanged("IsPartial");
                    OnPropertyChanged("IsFail");
                }
            }
        }

        public Boolean IsRead
        {
            // Status is tested as a set of flags, so a status holding both Read and Fail makes
            // IsRead and IsFail both true.
            get { return (this.Status & Sms.Status.Read) == Sms.Status.Read; }
        }

        public Boolean IsPartial
        {
            get { return (this.Status & Sms.Status.Partial) == Sms.Status.Partial; }
        }

        public Boolean IsFail
        {
            get { return (this.Status & Sms.Status.Fail) == Sms.Status.Fail; }
        }

        public Message(Data.SmsRecord smsRecord)
        {
            this.smsRecord = smsRecord;

            this.status = (Sms.Status)this.smsRecord.status.Value;
        } // end Message

        /// <summary>
        /// Starts from an empty record and leaves the status at its default value; drafts in
        /// MessageSendViewModel are built this way.
        /// </summary>
        public Message()
        {
            this.smsRecord = new Data.SmsRecord();
        }

        public String ShortClientTimeStamp
        {
            get
            {
                DateTime clientTime = this.smsRecord.datetimeclient.Value.ToLocalTime();
                // Times later than midnight today show only the time, and older times only the
                // date; a message at exactly midnight counts as older. A message from 09:15 today
                // shows its time, and one from yesterday shows its date.
                if (clientTime > DateTime.Today)
                {
                    return clientTime.ToShortTimeString();
                }

                return clientTime.ToShortDateString();
            }
        }

        public String ShortServerTimeStamp
        {
            get
            {
                DateTime serverTime = this.smsRecord.datetimeserver.Value.ToLocalTime();
                if (serverTime > DateTime.Today)
                {
                    return serverTime.ToShortTimeString();
                }

                return serverTime.ToShortDateString();
            }
        }

        public String LongClientTimeStamp
        {
            get
            {
                DateTime clientTime = this.smsRecord.datetimeclient.Value.ToLocalTime();

                return clientTime.ToShortDateString() + " " + clientTime.ToLongTimeString();
            }
        }

        public String LongServerTimeStamp
        {
            get
            {
                DateTime serverTime = this.smsRecord.datetimeserver.Value.ToLocalTime();

                return serverTime.ToShortDateString() + " " + serverTime.ToLongTimeString();
            }
        }

        public Boolean Delete()
        {
            return Sms.Instance.DeleteMessage(this.Id);
        }

        public void Speak()
        {
            if (Messages.Instance.Speech != null)
            {
                try
                {
                    // Cancelling first stops any message still being read aloud, so only the
                    // latest request is heard.
                    Messages.Instance.Speech.SpeakAsyncCancelAll();
                    Messages.Instance.Speech.SpeakAsync(this.Text);
                }
                catch (Exception ex)
                {
                    // Exceptions from the synthesizer are logged here instead of reaching the
                    // caller.
                    Global.Log.Error("Speak failed: " + ex.Message);
                }
            }
        }
    } // end class Message
} // end namespace IXVEVO.Mobile.Messaging
