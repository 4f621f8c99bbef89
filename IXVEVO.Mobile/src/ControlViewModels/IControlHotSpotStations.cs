/*
 * Hands a control the full observable collection of hot spot stations.
 */
using System.Collections.ObjectModel;

using IXVEVO.Mobile.HotSpot;

namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlHotSpotStations
	{
		void UpdateHotSpotStations(ObservableCollection<HotSpotStation> hotSpotStations);
	}
}
