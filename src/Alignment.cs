using System.ComponentModel;

/// <summary>
/// Align type options for alignment controls.
/// </summary>
public enum Alignment
{
    /// <summary>
    /// Align to Top Left
    /// </summary>
    [Description("Top Left")]
    TopLeft = 5,

    /// <summary>
    /// Align to Top Center
    /// </summary>
    [Description("Top Center")]
    TopCenter = 4,

    /// <summary>
    /// Align to Top Right
    /// </summary>
    [Description("Top Right")]
    TopRight = 6,

    /// <summary>
    /// Align to Center Left
    /// </summary>
    [Description("Center Left")]
    CenterLeft = 1,

    /// <summary>
    /// Align to Center
    /// </summary>
    [Description("Center")]
    Center = 0,

    /// <summary>
    /// Align to Center Right
    /// </summary>
    [Description("Center Right")]
    CenterRight = 2,

    /// <summary>
    /// Align to Bottom Left
    /// </summary>
    [Description("Bottom Left")]
    BottomLeft = 9,

    /// <summary>
    /// Align to Bottom Center
    /// </summary>
    [Description("Bottom Center")]
    BottomCenter = 8,

    /// <summary>
    /// Align to Bottom Right
    /// </summary>
    [Description("Bottom Right")]
    BottomRight = 10
}
