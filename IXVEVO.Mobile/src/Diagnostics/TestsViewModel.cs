/*
 * Drives the diagnostics run as a small state machine (Stopped, Running, Cancelling) and keeps the
 * run, cancel and details buttons in step with it and with the LAN, WLAN and WWAN device states.
 * StartTests and StopTests request transitions; UpdateState applies each one through
 * ProcessHelper.UiThreadBeginInvoke and then starts a background thread that, for Running only,
 * executes the tests in order. The run halts after the first failed test or once cancellation is
 * seen, and always finishes by requesting Stopped.
 */
namespace IXVEVO.Mobile.Diagnostics
{
    using IXVEVO.Mobile.Devices;
    using IXVEVO.Mobile.Helper;
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public class TestsViewModel
    {
        /// <summary>
        /// Built on first read of TestList; order matters because the run stops at the first
        /// failure.
        /// </summary>
        private List<Test> _testList;
        private RunState _state = RunState.Stopped;

        public TestsViewModel()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            // Buttons must exist before UpdateRunStates, which calls into all three.
            this.RunTestsButton = new RunTestsButtonViewModel();
            this.CancelTestsButton = new CancelTestsButtonViewModel();
            this.DetailsTestsButton = new DetailsTestsButtonViewModel();
            this.UpdateRunStates();
            // Current device states are pushed once here; the StateChanged subscriptions below
            // handle later changes.
            this.RunTestsButton.UpdateLanState(Lan.Instance.State);
            this.RunTestsButton.UpdateWlanState(Wlan.Instance.State);
            this.RunTestsButton.UpdateWwanState(Wwan.Instance.State);
            this.RunTestsButton.ButtonClick += new Action(this.RunTestsButtonClicked);
            this.CancelTestsButton.ButtonClick += new Action(this.CancelTestsButtonClicked);
            this.DetailsTestsButton.ButtonClick += new Action(this.DetailsTestsButtonClicked);
            Lan.Instance.StateChanged += new Device.StateChangedHandler(this.UpdateLanState);
            Wlan.Instance.StateChanged += new Device.StateChangedHandler(this.UpdateWlanState);
            Wwan.Instance.StateChanged += new Device.StateChangedHandler(this.UpdateWwanState);
        }

        private void RunTestsButtonClicked()
        {
            this.StartTests();
        }

        private void CancelTestsButtonClicked()
        {
            this.StopTests();
        }

        private void DetailsTestsButtonClicked()
        {
        }

        private void UpdateWwanState(Device device)
        {
            this.RunTestsButton.UpdateWwanState(device.State);
        }

        private void UpdateWlanState(Device device)
        {
            this.RunTestsButton.UpdateWlanState(device.State);
        }

        private void UpdateLanState(Device device)
        {
            this.RunTestsButton.UpdateLanState(device.State);
        }

        public RunTestsButtonViewModel RunTestsButton { get; private set; }

        public CancelTestsButtonViewModel CancelTestsButton { get; private set; }

        public DetailsTestsButtonViewModel DetailsTestsButton { get; private set; }

        public List<Test> TestList
        {
            get
            {
                if (this._testList == null)
                {
                    this.BuildTestList();
                }
                return this._testList;
            }
        }

        public void StartTests()
        {
            // Only a stopped run can start; a click while Running or Cancelling is ignored.
            if (this._state == RunState.Stopped)
            {
                this.UpdateState(RunState.Running);
            }
        }

        public void StopTests()
        {
            // Cancelling only changes the state; the test in progress finishes before the loop
            // notices it.
            if (this._state == RunState.Running)
            {
                this.UpdateState(RunState.Cancelling);
            }
        }

        private void UpdateProperties()
        {
            RunState state = this._state;
            if (state == RunState.Running)
            {
                // Entering Running resets every test to NotRun so states from a previous run are
                // cleared before the buttons update.
                foreach (Test test in this._testList)
                {
                    test.State = Test.TestState.NotRun;
                }
            }
            this.UpdateRunStates();
        }

        private void UpdateRunStates()
        {
            this.RunTestsButton.UpdateRunState(this._state);
            this.CancelTestsButton.UpdateRunStates(this._state);
            this.DetailsTestsButton.UpdateRunState(this._state);
        }

        private void UpdateState(RunState newState)
        {
            // State, properties and buttons are changed inside the UI-thread callback; the worker
            // thread is started from there only after the new state is in place.
            ProcessHelper.UiThreadBeginInvoke(new ThreadStart(delegate {
                Global.Log.Information("New state: " + newState);
                this._state = newState;
                this.UpdateProperties();
                // A new background thread is started for every transition, e.g. Stopped to Running
                // to Cancelling to Stopped starts three, but only the Running one does work.
                new Thread(new ThreadStart(this.ProcessState)) { IsBackground = true }.Start();
            }));
        }

        private void ProcessRunningState()
        {
            try
            {
                try
                {
                    foreach (Test test in this._testList)
                    {
                        test.Run();
                        // Checked after each test: cancelling or a failed test ends the run, so
                        // later tests keep the NotRun state.
                        if ((this._state == RunState.Cancelling) || (test.State == Test.TestState.Failed))
                        {
                            break;
                        }
                    }
                }
                catch (Exception exception)
                {
                    Global.Log.Error(exception.Message);
                }
            }
            finally
            {
                // Requested on every exit, including after an exception, so the view model always
                // returns to Stopped.
                this.UpdateState(RunState.Stopped);
            }
        }

        private void ProcessState()
        {
            Global.Log.Information("Process state: " + this._state);
            // Cancelling and Stopped need no work here; their effect is already applied by
            // UpdateState.
            switch (this._state)
            {
                case RunState.Running:
                    this.ProcessRunningState();
                    break;
            }
        }

        private void BuildTestList()
        {
            if (this._testList == null)
            {
                this._testList = new List<Test>();
                this._testList.Add(new SystemTest());
                this._testList.Add(new AdapterTest());
                // SIM tests are included only when the WWAN technology is GSM.
                if (Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
                {
                    this._testList.Add(new SimPresentTest());
                    this._testList.Add(new SimReadTest());
                }
                this._testList.Add(new SignalStrengthTest());
                this._testList.Add(new LocalIPAddressTest());
                this._testList.Add(new WebsiteDomainPingTest());
            }
        }
    }
}
