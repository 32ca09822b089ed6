/*
 * Plain data pairing a texture with a long user id.
 */
using UnityEngine;

public class VKFriedImage 
{
    public Texture2D Img;
    public long VKUserId;
}
