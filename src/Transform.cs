/*
 * Binds one item's placement and size from JSON onto nullable properties. Any key missing from the
 * payload stays null instead of defaulting to zero, so it can be told apart from a real 0. Crop
 * fields and boundsAlignment are whole numbers held as long, alignment is an int, and sizes,
 * position, rotation and scale are doubles. No field is checked against another, and each property
 * only stores what it is given.
 */
using Newtonsoft.Json;

public class Transform
{
    private long? cropBottom;
    /// <summary>
    /// Declared long while alignment is int, so an integer too large for int fails deserialization
    /// only on alignment.
    /// </summary>
    private long? boundsAlignment;
    private double? boundsHeight;
    private string boundsType;
    private double? boundsWidth;
    private int? alignment;
    private long? cropLeft;
    private long? cropRight;
    private long? cropTop;
    private double? height;
    /// <summary>
    /// Doubles accept JSON integers as well as fractions, so a value of 100 binds as 100.0.
    /// </summary>
    private double? positionX;
    private double? positionY;
    private double? rotation;
    /// <summary>
    /// A missing scale is null here, so code that multiplies by ScaleX must supply its own value,
    /// for example ScaleX ?? 1.
    /// </summary>
    private double? scaleX;
    private double? scaleY;
    private double? sourceHeight;
    private double? sourceWidth;
    private double? width;

    [JsonProperty("alignment")]
    public int? Alignment
    {
        get { return alignment; }
        set { alignment = value; }
    }

    [JsonProperty("boundsAlignment")]
    public long? BoundsAlignment
    {
        get { return boundsAlignment; }
        set { boundsAlignment = value; }
    }

    [JsonProperty("boundsHeight")]
    public double? BoundsHeight
    {
        get { return boundsHeight; }
        set { boundsHeight = value; }
    }

    [JsonProperty("boundsType")]
    public string BoundsType
    {
        get { return boundsType; }
        set { boundsType = value; }
    }

    [JsonProperty("boundsWidth")]
    public double? BoundsWidth
    {
        get { return boundsWidth; }
        set { boundsWidth = value; }
    }

    [JsonProperty("cropBottom")]
    public long? CropBottom
    {
        get { return cropBottom; }
        set { cropBottom = value; }
    }

    [JsonProperty("cropLeft")]
    public long? CropLeft
    {
        get { return cropLeft; }
        set { cropLeft = value; }
    }

    [JsonProperty("cropRight")]
    public long? CropRight
    {
        get { return cropRight; }
        set { cropRight = value; }
    }

    [JsonProperty("cropTop")]
    public long? CropTop
    {
        get { return cropTop; }
        set { cropTop = value; }
    }

    [JsonProperty("height")]
    public double? Height
    {
        get { return height; }
        set { height = value; }
    }

    [JsonProperty("positionX")]
    public double? PositionX
    {
        get { return positionX; }
        set { positionX = value; }
    }

    [JsonProperty("positionY")]
    public double? PositionY
    {
        get { return positionY; }
        set { positionY = value; }
    }

    [JsonProperty("rotation")]
    public double? Rotation
    {
        get { return rotation; }
        set { rotation = value; }
    }

    [JsonProperty("scaleX")]
    public double? ScaleX
    {
        get { return scaleX; }
        set { scaleX = value; }
    }

    [JsonProperty("scaleY")]
    public double? ScaleY
    {
        get { return scaleY; }
        set { scaleY = value; }
    }

    [JsonProperty("sourceHeight")]
    public double? SourceHeight
    {
        get { return sourceHeight; }
        set { sourceHeight = value; }
    }

    [JsonProperty("sourceWidth")]
    public double? SourceWidth
    {
        get { return sourceWidth; }
        set { sourceWidth = value; }
    }

    [JsonProperty("width")]
    public double? Width
    {
        get { return width; }
        set { width = value; }
    }
}
