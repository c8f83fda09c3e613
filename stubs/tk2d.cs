// Stand-in for 2D Toolkit (tk2d): text meshes, sprites and the tk2d camera. Nothing is drawn; a
// text mesh shows the text of its last Commit, a sprite keeps its id, colour and scale.
// Built with the game (src/Game.csproj), since tk2dCamera holds the game's tk2dCameraResolutionOverride.
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;

    /// <summary>The text as last committed: what the screen shows.</summary>
    public string CommittedText { get; private set; } = string.Empty;

    public void Commit() => CommittedText = text;
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
    public int spriteId;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;

    /// <summary>The sprite names of this sprite's collection, in id order (set by the host).</summary>
    public string[] spriteNames = new string[0];

    /// <summary>The id of the named sprite, or 0 when the collection has no such name.</summary>
    public int GetSpriteIdByName(string name) => Math.Max(0, Array.IndexOf(spriteNames, name));
}

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
    public tk2dCameraResolutionOverride[] resolutionOverride;
}
