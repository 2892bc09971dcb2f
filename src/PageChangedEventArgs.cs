namespace Founder.Year_2021_Rep.CustomControl
{
    public delegate void PageChangedRouteEventHandler(object sender, PageChangedEventArgs e);
}
