namespace Founder.Year_2021_Rep.CustomControl
{
    using System.Windows;

    public delegate void PageChangingRouteEventHandler(object sender, PageChangingEventArgs e);

    /// <summary>
    /// Routed event data for a page change that is about to happen.
    /// </summary>
    public class PageChangingEventArgs : RoutedEventArgs
    {
    }
}
