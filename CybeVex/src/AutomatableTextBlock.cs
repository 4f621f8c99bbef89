using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace CybeVex
{
    /// <summary>
    /// A <see cref="TextBlock"/> that supports automation.
    /// </summary>
    /// <remarks>
    /// In .NET 4.0, TextBlock did not provide any automation support. An app could claim 
    /// an element was a control by setting AutomationProperties.IsContentElement to true, 
    /// but even with this the element would not be exposed as a control.
    /// 
    /// In .NET 4.5, TextBlock will happily provide automation support if the element 
    /// has a name (or other support for automation, but most commonly name).
    /// 
    /// This class provides automatable behavior independent of the underlying framework.
    /// Setting IsControlElement to true as in this example would make the element visible 
    /// to automation regardless of which version of .NET is used, as long as Name is set 
    /// through XAML or code.
    /// </remarks>
    public class AutomatableTextBlock : TextBlock
    {
        // declare a custom automation peer
        private class AutomatableTextBlockAutomationPeer : TextBlockAutomationPeer
        {
            public AutomatableTextBlockAutomationPeer(TextBlock owner)
                : base(owner)
            { }

            // return true always
            protected override bool IsControlElementCore()
            {
                // Always reporting a control element keeps the text block in the automation
                // control view, whatever the base TextBlock peer would decide.
                return true;
            }
        }


        // create a custom automation peer
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // WPF obtains the element's peer through this override, so returning the custom peer
            // is what applies the control-element rule above.
            return new AutomatableTextBlockAutomationPeer(this);
        }
    }
}
