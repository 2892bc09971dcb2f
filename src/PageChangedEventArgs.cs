namespace Founder.Year_2021_Rep.CustomControl
{
    using System.Windows;

    public delegate void PageChangedRouteEventHandler(object sender, PageChangedEventArgs e);

    /// <summary>
    /// Routed event data for a page change that has happened.
    /// </summary>
    public class PageChangedEventArgs : RoutedEventArgs
    {
    }
}
