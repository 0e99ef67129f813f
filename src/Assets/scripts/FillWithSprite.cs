/*
 * Holds sprite, material and sorting settings as inspector fields, with no behaviour of its own.
 */
using UnityEngine;
[ExecuteInEditMode]
public class  FillWithSprite : MonoBehaviour {
  public Sprite sprite;
  public Sprite endSprite;
  public Material mat;
  public int selectedLayer = 0;
  public int orderInLayer = 0;
}
