public partial class ApiClient : IRequestClient
{
    /// <summary>
    /// Left-side alignments keep the offset and right-side ones negate it, so an offset of 5 gives
    /// 5 for TopLeft and -5 for BottomRight.
    /// </summary>
    private static double HorizontalOffset(Alignment alignment, double offset)
    {
        switch (alignment)
        {
            case Alignment.CenterLeft:
            case Alignment.TopLeft:
            case Alignment.BottomLeft:
                return offset;
            case Alignment.CenterRight:
            case Alignment.TopRight:
            case Alignment.BottomRight:
                return -offset;
            // Center-column alignments and any unlisted value get no horizontal shift.
            default:
                return 0d;
        }
    }

    /// <summary>
    /// Top alignments keep the offset and bottom ones negate it.
    /// </summary>
    private static double VerticalOffset(Alignment alignment, double offset)
    {
        switch (alignment)
        {
            case Alignment.TopCenter:
            case Alignment.TopLeft:
            case Alignment.TopRight:
                return offset;
            case Alignment.BottomCenter:
            case Alignment.BottomLeft:
            case Alignment.BottomRight:
                return -offset;
            // Middle-row alignments and unlisted values yield zero.
            default:
                return 0d;
        }
    }
}
