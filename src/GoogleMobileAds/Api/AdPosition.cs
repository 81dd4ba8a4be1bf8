/*
 * Lists the screen anchor positions for an ad, numbered from Top = 0 in declaration order.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top = 0,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    };
}
