/*
 * Returns the world-space width and height of a Renderer's bounding box, dropping depth.
 */
using UnityEngine;

public class SizeUtils  {

  public static Vector2 GetSpriteSize(Transform sprite) {
    Vector3 size = sprite.GetComponent<Renderer>().bounds.size;

    return new Vector2(size.x, size.y);
  }
}
