/*
 * Gathers log entries into a bounded observable list for display, with running error and event
 * counts. Entries come from two routes: the WriteLine override for every level, and the global
 * app-error event filtered by the inherited level. Both routes go through AddLogItem, which
 * changes the list and the counts only on the application dispatcher thread. Count changes raise
 * PropertyChanged for bindings.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;

using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;

using IXVEVO.Mobile.Shared;

namespace CybeVex
{
    /// <summary>
    /// One displayed log row. Every property except Value is set only in the constructor.
    /// </summary>
    public struct LogItem
    {
        public LogItem(string assembly, DateTime timeStamp, Level level, int threadId, string caller, string value)
            : this()
        {
            this.Assembly = assembly;
            this.TimeStamp = timeStamp;
            this.Level = level;
            this.ThreadId = threadId;
            this.Caller = caller;
            this.Value = value;
        }
        public string Assembly { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public Level Level { get; private set; }
        public int ThreadId { get; private set; }
        public string TimeStampText
            {
            // Year/month/day with a 24-hour time and milliseconds.
            get { return this.TimeStamp.ToString("yyyy/MM/dd HH:mm:ss.fff"); }
            }
        public string Caller { get; private set; }
        public string LevelText
            {
            get { return this.Level.ToString(); }
            }
        public string Value { get; set; }
    }

	public class LogListenerWindow : LogListener, INotifyPropertyChanged
    {
        /// <summary>
        /// Bound directly by LogWindow. It is changed only on the UI thread, through AddLogItem.
        /// </summary>
        public ObservableCollection<LogItem> LogItemList;

        /// <summary>
        /// Once the count equals this limit, the oldest entry is removed before each add, so 500
        /// entries stay at 500.
        /// </summary>
        public uint MaxLogCount = 500;

        private int _errorCount;
        private int _eventCount;

        #region Dispatcher needed to fire events safely
        /// <summary>
        /// Holds the dispatcher of the constructing thread. OnPropertyChanged compares against it
        /// to decide whether to raise the event directly.
        /// </summary>
        private Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
        #endregion

        public LogListenerWindow()
        {
            this.LogItemList = new ObservableCollection<LogItem>();
            // The default filter applies only to CaldeRixLogEventHandler. WriteLine adds every
            // level.
            level = Level.Error;
            IXVEVO.Mobile.Global.LogAppError += CaldeRixLogEventHandler;
        }
        /// <summary>
        /// Unsubscribes from the global event and ignores any exception.
        /// </summary>
        ~LogListenerWindow()
        {
            try
            {
                IXVEVO.Mobile.Global.LogAppError -= CaldeRixLogEventHandler;
            }
            catch 
            {
            }
        }

        public int ErrorCount
        {
	        get 
	        { 
		         return _errorCount;
	        }
	        // Raises PropertyChanged only when the value actually changes.
	        set
	        {
		        if (value != _errorCount)
                {
			        _errorCount = value;
			        OnPropertyChanged("ErrorCount");
		        }
	         }
        }
        public int EventCount
        {
	        get 
	        { 
		         return _eventCount;
	        }
	        set
	        {
		        if (value != _eventCount)
		        {
			        _eventCount = value;
			        OnPropertyChanged("EventCount");
		        }
	         }
        }

        /// <summary>
        /// Keeps only entries at or above the chosen level. They are labelled with a fixed assembly
        /// name, and exceptions are swallowed.
        /// </summary>
        void CaldeRixLogEventHandler(Level level, DateTime timeStamp, int threadId, string caller, string value)
        {
            if (level >= this.level)
            {
                 try
                {
                     AddLogItem("HP.Mobile", level, timeStamp, threadId, caller, value);
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// On the UI thread the entry is added at once; otherwise the same steps are queued with
        /// BeginInvoke. Only entries whose level equals Error raise ErrorCount, while every entry
        /// raises EventCount.
        /// </summary>
        private void AddLogItem(string assembly, Level level, DateTime timeStamp, int threadId, string caller, string value)
        {
            if ( System.Windows.Application.Current.Dispatcher.CheckAccess() )
                {
                // no need to serialize
                if ( this.LogItemList.Count == this.MaxLogCount )
                    {
                    this.LogItemList.RemoveAt(0);
                    }
                this.LogItemList.Add(new LogItem(assembly, timeStamp, level, threadId, caller, value));
                if (level == Level.Error)
                {
                    ErrorCount ++;
                }
                EventCount ++;
                }
            else
                {
                // serialize it
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    (ThreadStart)(() =>
                        {
                        if ( this.LogItemList.Count == this.MaxLogCount )
                            {
                            this.LogItemList.RemoveAt(0);
                            }
                        this.LogItemList.Add(new LogItem(assembly, timeStamp, level, threadId, caller, value));
                        if (level == Level.Error)
                        {
                            ErrorCount++;
                        }
                        EventCount++;
                        }));
                }
            }


        /// <summary>
        /// Unfiltered: every level reaching this override is added, labelled with the name of the
        /// assembly containing this class.
        /// </summary>
        public override void WriteLine(Level level, DateTime timeStamp, int threadId, string caller, string value)
        {
            try
            {
                AddLogItem(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, level, timeStamp, threadId, caller, value);
            }
            catch
            {
            }
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only in DEBUG
        /// builds. It throws for a name that is not a property of this object.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                throw new ArgumentException("Invalid property name: " + propertyName);
            }
        }

        /// <summary>
        /// Raised directly when on the captured dispatcher's thread, otherwise posted to the
        /// application dispatcher.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
           if (this.PropertyChanged != null)
           {
              if ( dispatcher == Dispatcher.CurrentDispatcher )
                 {
                 this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                 }
              else
              {
                 Application.Current.Dispatcher.BeginInvoke((ThreadStart)(() =>
                 {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                 }));
              }
           }
        }
        #endregion INotifyPropertyChanged Members


    }
}
