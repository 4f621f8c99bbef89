/*
 * WPF page code-behind that loads its XAML layout, then applies the flow direction held by
 * ResourceHelper.
 */
using System.Windows.Forms;
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile.Helper;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for PowerManagementPopupPage.xaml
    /// </summary>
    public partial class PowerManagementPopupPage : Page
    {
        public PowerManagementPopupPage()
        {
            InitializeComponent();
            // Set after InitializeComponent, so this value overrides any FlowDirection the XAML
            // declares.
            this.FlowDirection = ResourceHelper.FlowDirection;
        }
    }
}
