namespace Founder.Year_2021_Rep.CustomControl
{
    public delegate void PageChangingRouteEventHandler(object sender, PageChangingEventArgs e);
}
