/*
 * Steps a sprite renderer through an ordered list of blood sprites, one step per MoreBlood call,
 * and shows the first sprite on enable.
 */
using UnityEngine;

public class BloodSprite : MonoBehaviour
{
    public Sprite[] sprites;
    public SpriteRenderer renderer;

    private int _bloodAmount;

    // Use this for initialization
    void OnEnable () {
        renderer.sprite = sprites[0];
    }

    public void MoreBlood() {
        // The index stops at the last sprite.
        _bloodAmount = _bloodAmount < sprites.Length-1?_bloodAmount+1:sprites.Length-1;
        renderer.sprite = sprites[_bloodAmount];
    }
}
