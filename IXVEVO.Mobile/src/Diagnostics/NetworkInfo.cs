/*
 * Builds the network rows of the diagnostics information page from the WWAN device singleton,
 * once, at construction. Nothing refills the collection, so later device changes do not show. When
 * the device cannot be queried, Data stays an empty collection. GSM devices get two more rows, APN
 * and PLMN.
 */
using System.Collections.ObjectModel;

using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    /// <summary>
    /// The mobile broadband network as the WWAN device reports it; no rows when the device cannot
    /// be queried. The APN and PLMN rows are for GSM only.
    /// </summary>
    public class NetworkInfo
    {
        private ObservableCollection<NameValuePair> data;

        public string CategoryName
        {
            get { return Strings.DiagnosticsNetwork; }
        }

        public NetworkInfo()
        {
            data = new ObservableCollection<NameValuePair>();

            // This check gates every read from Wwan.Instance below, so a device that cannot be
            // queried gives zero rows, not a partial list.
            if (WwanHelper.CanQueryDevice(Wwan.Instance))
            {
                data.Add(new NameValuePair(Strings.InformationNetworkMobileOperatorName, Wwan.Instance.OperatorName));
                data.Add(new NameValuePair(Strings.InformationNetworkMobileProviderName, Wwan.Instance.ProviderName));
                data.Add(new NameValuePair(Strings.InformationNetworkNetworkType, Wwan.Instance.DataClass));
                data.Add(new NameValuePair(Strings.InformationNetworkConnectionStatus, Wwan.Instance.StateDescription));
                if (Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
                {
                    ProviderProfiles.ProviderProfile profile = Wwan.Instance.ProviderProfile;
                    // A GSM device with no provider profile still gets an APN row, with the
                    // not-available text instead of a read through null.
                    data.Add(new NameValuePair(Strings.InformationNetworkAPNName, profile != null ? profile.Apn : Strings.InformationNotAvailable));
                    data.Add(new NameValuePair(Strings.InformationNetworkPLMN, Wwan.Instance.GsmPlmn));
                }
            }
        }

        public ObservableCollection<NameValuePair> Data
        {
            get
            {
                return data;
            }
        }
    }
}
