using System;
using Newtonsoft.Json;

/// <summary>
/// Event argument object for event triggers raised with the previous and current scene items.
/// </summary>
[Serializable]
public class MessageReceivedEventArgs : EventArgs
{
    /// <summary>
    /// Both stay null after the parameterless constructor until the serializer or a caller assigns
    /// them.
    /// </summary>
    private SessionState _oldScene;
    private SessionState _scene;

    /// <summary>
    /// The previous scene.
    /// </summary>
    [JsonProperty("oldScene")]
    public SessionState OldScene
    {
        get => _oldScene;
        set => _oldScene = value;
    }

    /// <summary>
    /// The current scene.
    /// </summary>
    [JsonProperty("scene")]
    public SessionState Scene
    {
        get => _scene;
        set => _scene = value;
    }

    /// <summary>
    /// Empty constructor. Needed by Serializer to properly deserialize the object.
    /// </summary>
    public MessageReceivedEventArgs()
    {
    }

    /// <summary>
    /// Default initialization constructor for an object containing the previous and current scene data.
    /// </summary>
    /// <param name="oldScene">The previous scene.</param>
    /// <param name="scene">The current scene.</param>
    public MessageReceivedEventArgs(SessionState oldScene, SessionState scene)
    {
        // Neither argument is checked, so handlers must allow a null previous or current scene.
        OldScene = oldScene;
        Scene = scene;
    }
}
