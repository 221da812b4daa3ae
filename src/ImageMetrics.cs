/// <summary>
/// A scene item's size, position, scale, rotation, crop and bounds.
/// </summary>
public class ImageMetrics
{
    public int Alignment { get; set; }

    public long BoundsAlignment { get; set; }

    public double BoundsHeight { get; set; }

    public string BoundsType { get; set; }

    public double BoundsWidth { get; set; }

    public long CropBottom { get; set; }

    public long CropLeft { get; set; }

    public long CropRight { get; set; }

    public long CropTop { get; set; }

    public double Width { get; set; }

    public double Height { get; set; }

    public double PositionX { get; set; }

    public double PositionY { get; set; }

    public double Rotation { get; set; }

    public double ScaleX { get; set; }

    public double ScaleY { get; set; }

    public double SourceHeight { get; set; }

    public double SourceWidth { get; set; }
}
