/*
 * Holds an image source for binding; subclasses set Source, which raises a change notification
 * only when a different reference is assigned.
 */
using System.Windows.Media;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class ImageViewModel : ControlViewModel
    {
        private ImageSource _source;
        public ImageSource Source
        {
            get { return _source; }
            protected set
            {
                if (_source != value)
                {
                    _source = value;
                    this.OnPropertyChanged("Source");
                }
            }
        }
    }
}
