/*
 * Keeps a singleton Lan device's State and IpAddress in step with an EthernetHelper that raises
 * operational-status and IPv4-address events. The constructor creates the helper, subscribes to
 * its events and to the LAN policy object, and takes a first reading. A below-normal background
 * thread then starts the helper, applies policies, and re-reads state on the UI thread with
 * initial status notifications turned on. Helper events may arrive on other threads, so each
 * handler moves onto the UI thread before changing State. The raw address is kept in
 * internalIpAddress and copied to the public IpAddress only while State is Connected.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using prireLor;
using Resource = IXVEVO.Mobile.Resource;
using Sys = System;
using HelperHP = IXVEVO.Mobile.Helper;
using Microsoft.Win32;
using System.Windows.Threading;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    ///  Concrete class representing LAN device.  Responsible for monitoring the LAN and keeping the UI updated.
    /// </summary>
    public class Lan : Device, IConnection, IDisposable
    {
        /// <summary>
        /// Created during type initialization, so the constructor's helper creation and thread
        /// start run no later than the first access to Instance.
        /// </summary>
        public static readonly Lan Instance = new Lan();
        public override DeviceType Type { get { return DeviceType.Lan; } }

        /// <summary>
        /// Starts empty and is reset to empty whenever State is not Connected.
        /// </summary>
        private string ipAddress = string.Empty;
        public string IpAddress
        {
            get { return ipAddress; }
            // PropertyChanged fires only on a real change, so repeated UpdateProperties calls with
            // the same address raise nothing.
            protected set { if (ipAddress != value) { ipAddress = value; OnPropertyChanged("IpAddress"); } }
        }

        HelperHP.EthernetHelper lan;

        /// <summary>
        /// Last address read from the helper or reported by its event; it is kept even while
        /// disconnected, and UpdateProperties decides whether it is exposed.
        /// </summary>
        private string internalIpAddress = string.Empty;

        public override string Name
        {
            get { return Resource.Properties.Strings.DeviceNameLan; }
        }

        public override string ShortName
        {
            get { return Resource.Properties.Strings.ShortDeviceNameLan; }
        }
        /// <summary>
        ///  Handles OpMode, StateChanged, and Connect events.
        ///  Listens for hardware status change events.
        /// </summary>
		private Lan()
        {
            Global.Log.TraceIn();

            try
            {
                lan = new HelperHP.EthernetHelper();
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                // If HandleBadDeviceError rethrows, the exception leaves the constructor;
                // otherwise an unhandled code is logged through ShowError and the device is marked
                // NotPresent.
                if (!DeviceException.HandleBadDeviceError(ex))
                {
                    DeviceException.ShowError(this, ex);
                }
                this.State = DeviceState.NotPresent;
            }

            // With no helper, no events are wired and no thread is started, so State stays
            // NotPresent.
            if (lan != null)
            {
                lan.EthernetOperationalStatusChanged += LanStateChangeEvent;
                lan.EthernetIpAddressChanged += LanIpChangeEvent;

                // Passes the helper's current static flag back in, so this first reading leaves
                // ShowInitialStatusNotification unchanged; only the delayed thread sets it to
                // true.
                InitializeInternalProperties(HelperHP.EthernetHelper.ShowInitialStatusNotification);
            }
            // Subscribed even when the helper failed; RefreshPolicies then does nothing because
            // lan is null.
            IXVEVO.Mobile.Policies.LanPolicies.Instance.PropertyChanged += PolicyChanged;

            if (lan != null)
            {
                Thread delayedInit = new Thread(DelayedInitializationThread);
                delayedInit.Priority = ThreadPriority.BelowNormal;
                // A background thread does not keep the process alive, so shutdown never waits for
                // a slow Start.
                delayedInit.IsBackground = true;
                delayedInit.Start();
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Detaches both handlers before stopping the helper so no further event reaches this
        /// object; any failure is logged only at verbose level.
        /// </summary>
        public void Dispose()
        {
            if (lan != null)
            {
                try
                {
                   lan.EthernetIpAddressChanged -= LanIpChangeEvent;
                   lan.EthernetOperationalStatusChanged -= LanStateChangeEvent;
                   lan.Stop();
                }
                catch (Exception ex)
                {
                    Global.Log.Verbose(ex.Message);
                }
            }
        }

        public bool RefreshPolicies()
        {
            // Stays true when lan is null or the call succeeds; only a non-fatal exception makes
            // it false, since fatal ones are rethrown by HandleBadDeviceError before the
            // assignment.
            bool result = true;

            if (lan != null)
            {
                try
                {
                    lan.RefreshPolicies();
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                    result = false;
                }
            }

            return result;
        }


        /// <summary>
        /// HandleChangedCallbacks
        /// </summary>
        public void RefreshLanStatus()
        {
            lan.HandleChangedCallbacks();
        }

        /// <summary>
        ///  Initialize the LAN Device and any stuff that seems to be failing.
        /// </summary>
        private void DelayedInitializationThread()
        {
            Global.Log.TraceIn();

            try
            {
                lan.Start();  // Not sure why this isnt in the constructor.
                // Runs after Start, on this background thread.
                RefreshPolicies();
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (!DeviceException.HandleBadDeviceError(ex))
                {
                    DeviceException.ShowError(this, ex);
                }
            }

            // The final reading is posted to the UI thread even if Start failed, and passing true
            // turns on the helper's initial status notifications.
            HelperHP.ProcessHelper.UiThreadTryInvoke(new ThreadStart(() =>
            {
                InitializeInternalProperties(true);
            }
            ));

            Global.Log.TraceOut();
        }

        /// <summary>
        ///  Updates this object's internal state to the state reported by LAN Device Service.
        /// </summary>
        private void InitializeInternalProperties(bool bUpdateStatus)
        {
            Global.Log.TraceIn();
            if (lan != null)
            {
                try
                {
                    // Copies the helper's state directly; if reading it fails, the device ends up
                    // Unknown.
                    this.State = lan.State;

                    HelperHP.EthernetHelper.ShowInitialStatusNotification = bUpdateStatus;
                    Global.Log.Verbose("EthernetHelper.ShowInitialStatusNotification : {0}", HelperHP.EthernetHelper.ShowInitialStatusNotification);
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    if (!DeviceException.HandleBadDeviceError(ex))
                    {
                        DeviceException.ShowError(this, ex);
                    }
                    this.State = DeviceState.Unknown;
                }

                try
                {
                    // Cleared first so a device that is not connected never keeps an old address.
                    internalIpAddress = string.Empty;
                    if (this.State == DeviceState.Connected)
                    {
                        internalIpAddress = lan.IpAddress;
                    }
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                    // On failure the exception text is stored as the address, so a Connected
                    // device then shows that text in IpAddress.
                    internalIpAddress = ex.Message;
                }
            }

            // Runs even when lan is null, which clears IpAddress unless State is already
            // Connected.
            UpdateProperties();

            Global.Log.TraceOut();
        }

        private void UpdateProperties()
        {
            // Reads State once so both branches work from the same value.
            DeviceState ds = this.State;

            // For example, if an address event arrives while Disconnected, internalIpAddress is
            // updated but IpAddress stays empty; when a state event later reports Connected, this
            // branch copies the saved address out.
            if (ds == DeviceState.Connected)
            {
                IpAddress = internalIpAddress;
            }
            else
            {
                IpAddress = string.Empty;
            }
        }

        private void LanStateChangeEvent(object sender, HelperHP.NetworkEventArgs e)
        {
            // The helper's numeric operational status is cast straight to DeviceState, so the two
            // numberings must match.
            InternalStateChanged(e.netDevice.OperationalStatus);
        }

        private void LanIpChangeEvent(object sender, HelperHP.NetworkEventArgs e)
        {
            InternalIpAddressChanged(e.netDevice.IpV4Address);
        }

        /// <summary>
        ///  Called when device state changes.
        ///  
        ///  This method may be called within a separate thread.
        /// </summary>
        private void InternalStateChanged(uint newState)
        {
            Global.Log.TraceIn();  /* Trace */
            Global.Log.Information("Device: {0}, State changed: {1}", Name, (DeviceState)newState);

            // Process on the UI thread
            HelperHP.ProcessHelper.UiThreadTryInvoke(new ThreadStart(() =>
            {
                // Set inside the UI-thread delegate so State's listeners and the IpAddress update
                // run on the UI thread; newState is captured by the closure.
                State = (DeviceState)newState;
                UpdateProperties();
            }
            ));
            
            Global.Log.TraceOut(); /* Trace */
        }

        protected void InternalIpAddressChanged(string ipAddress)
        {
            Global.Log.TraceIn();
            Global.Log.Information("IP Address changed: {0}", ipAddress);

            // Process on the UI thread
            HelperHP.ProcessHelper.UiThreadTryInvoke(new ThreadStart(() =>
            {
                // Stored even when not connected; UpdateProperties exposes it only once State is
                // Connected.
                internalIpAddress = ipAddress;
                UpdateProperties();
            }
            ));
            
            Global.Log.TraceOut();
        }

        private void PolicyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs arg)
        {
            // Only the AllowLAN property triggers a refresh and other policy changes are ignored;
            // this runs on whatever thread raised PropertyChanged.
            switch (arg.PropertyName)
            {
                case "AllowLAN":
                    RefreshPolicies();
                    break;
            }
        }
    } /* Lan */
} /* HP.Mobile.Devices */
