namespace CybeVex.Dialogs
{
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Interaction logic for WebBrowserWindow.xaml
/// </summary>
public partial class WebBrowserWindow
{
    /// <summary>
    /// The URL to load
    /// </summary>
    public Uri WebUrl;

    public WebBrowserWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// After the window has been loaded, navigate to the desired website and suppress JavaScript errors.
    /// </summary>
    /// <param name="sender">Window sends event</param>
    /// <param name="e">Event arguments</param>
    private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
    {
        // With no URL set, nothing is navigated and the browser stays blank.
        if (WebUrl != null)
        {
            HideScriptErrors(webBrowserMain, true);
            webBrowserMain.Navigate(WebUrl);
        }
    }

    /// <summary>
    ///  Hides JavaScript errors by setting the 'Silent' property of the WebBrowser's private COM object.
    /// </summary>
    private void HideScriptErrors(WebBrowser browser, bool hide)
    {
        // The WPF WebBrowser has no public Silent setting, so reflection reaches its private
        // ActiveX field. If the field is missing or not yet created, nothing changes and script
        // errors still show.
        FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
        if (fiComWebBrowser != null)
        {
            object objComWebBrowser = fiComWebBrowser.GetValue(browser);
            if (objComWebBrowser != null)
            {
                objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { hide });
            }
        }
    }
}
}
